/*
 * Starts the game: Main picks a persistent data folder and hands it to Boot, then passes standard
 * input to Player.Run. Boot registers a builder for each scene under its enum value as build
 * index, creates the folder, sets it as Application.persistentDataPath and only then loads the
 * loading scene. GameRun calls Boot directly with a folder of its own.
 */
using System;
using System.IO;
using Assets.Scripts.Model.Enums;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Scenes
{
    /// <summary>
    /// The start: registers the scene builders by build index, sets the persistent data folder,
    /// loads the loading scene and hands the typed commands on stdin to the player.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The environment variable wins when set; otherwise the folder is ".solitaire" inside
            // the user's home folder.
            string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ??
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".solitaire");
            Boot(persistentDataPath);
            Player.Run(Console.In);
        }

        public static void Boot(string persistentDataPath)
        {
            SceneManager.RegisterScene((int)ScenesEnum.LoadingScene, ScenesEnum.LoadingScene.ToString(), LoadingSceneBuilder.Build);
            SceneManager.RegisterScene((int)ScenesEnum.MenuScene, ScenesEnum.MenuScene.ToString(), MenuSceneBuilder.Build);
            SceneManager.RegisterScene((int)ScenesEnum.CoreScene, ScenesEnum.CoreScene.ToString(), CoreSceneBuilder.Build);
            SceneManager.RegisterScene((int)ScenesEnum.ScanScene, ScenesEnum.ScanScene.ToString(), ScanSceneBuilder.Build);
            SceneManager.RegisterScene((int)ScenesEnum.TutorialScene, ScenesEnum.TutorialScene.ToString(), TutorialSceneBuilder.Build);
            // CreateDirectory does nothing if the folder already exists, so booting twice with one
            // folder works.
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
            // Comes last, after every scene is registered and the data path is set.
            SceneManager.LoadScene((int)ScenesEnum.LoadingScene);
        }
    }
}
