/*
 * Drives whole game sessions through GameRun and checks where a launch leads, what is saved
 * between sessions and what the menu buttons do. A GameRun takes script commands such as "wait 1",
 * "press Play" or "tap x", returns the text printed while they ran, and can describe what is on
 * screen through Screen(). Assertions match printed tags such as "[scene]", "[ad]", "[sound]" and
 * "[url]", element names on the screen, and the state of singletons. Each run sits in a using
 * block so it is disposed when the test ends.
 */
using System.IO;
using Assets.Scripts.Controller;
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Assets.Scripts.Tests
{
    public class LaunchAndMenuTests
    {
        [Fact]
        public void FirstLaunchGoesToTheTutorial()
        {
            // With no arguments the run behaves as a first launch, so the first scene printed is
            // the tutorial rather than the menu.
            using (var game = new GameRun())
            {
                Assert.Contains("[scene] TutorialScene", game.Run("wait 1"));
            }
        }

        [Fact]
        public void LaterLaunchGoesToTheMenuWithItsBanner()
        {
            // Passing true makes the run start past the tutorial. The menu must load with its
            // bottom banner and without the tutorial hint.
            using (var game = new GameRun(true))
            {
                string printed = game.Run("wait 1");
                Assert.Contains("[scene] MenuScene", printed);
                Assert.Contains("[ad] show bottom banner", printed);
                Assert.DoesNotContain("TutorialHintText", game.Screen());
            }
        }

        [Fact]
        public void PlayerDataWrittenInOneRunIsReadInTheNext()
        {
            using (var first = new GameRun(true))
            {
                // Music is switched off from the pause menu during a game. The second run is given
                // false and the first run's Folder, so the music choice and the tutorial flag it
                // sees must come from what the first run saved.
                first.PlayGame();
                first.Run("press Pause", "press Music");
                // The second run is nested inside the first one's using block, so it starts before
                // the first run is disposed.
                using (var second = new GameRun(false, first.Folder))
                {
                    second.Run("wait 1");
                    Assert.False(Singleton<PlayerDataController>.Instance.PlayerData.isMusicOn);
                    Assert.True(Singleton<PlayerDataController>.Instance.PlayerData.isSolitaireTutorialComplete);
                }
            }
        }

        [Fact]
        public void ASingletonFoundBeforeItsAwakeKeepsItsObject()
        {
            // This test builds its own scene instead of using a GameRun, and it starts from
            // Player.Reset.
            Player.Reset();
            SceneController sceneController = null;
            // Scene 0 creates the reader before the SceneController. The reader's Awake therefore
            // asks for the singleton before the controller's own Awake has run.
            SceneManager.RegisterScene(0, "EarlyRead", () =>
            {
                new GameObject("Reader").AddComponent<EarlyReader>();
                sceneController = new GameObject("SceneController").AddComponent<SceneController>();
            });
            SceneManager.LoadScene(0);
            // After two frames the controller must still exist and must still be the singleton, so
            // the early lookup cannot have left a second instance in charge. Assert.True on a
            // Unity object fails once that object has been destroyed.
            Player.Frames(2);
            Assert.True(sceneController);
            Assert.Same(sceneController, Singleton<SceneController>.Instance);
        }

        /// <summary>Reads a singleton in its Awake, before the singleton's own Awake has run.</summary>
        private class EarlyReader : MonoBehaviour
        {
            /// <summary>
            /// This fails the test if the lookup returns null at this early point.
            /// </summary>
            private void Awake() { Assert.NotNull(Singleton<SceneController>.Instance); }
        }

        [Fact]
        public void ArrivingAfterTheTutorialMarksItCompleteAndTheBlockPanelHidesTheHint()
        {
            using (var game = new GameRun())
            {
                // Skipping the tutorial lands on the menu with the hint showing, and the saved
                // PlayerData file already has the tutorial marked complete. Pressing BlockPanel
                // then removes the hint.
                game.Run("wait 1", "press Skip", "wait 1");
                Assert.Contains("TutorialHintText", game.Screen());
                Assert.True(BinaryOperations.DeserializedData<PlayerData>(Path.Combine(game.Folder, "PlayerData")).isSolitaireTutorialComplete);
                game.Run("press BlockPanel");
                Assert.DoesNotContain("TutorialHintText", game.Screen());
            }
        }

        [Fact]
        public void PlayOpensTheGameAndHidesTheBanner()
        {
            using (var game = new GameRun(true))
            {
                game.Run("wait 1");
                // Only the output printed for the press and the second after it is checked, so
                // lines printed while the menu was starting do not count.
                string printed = game.Run("press Play", "wait 1");
                Assert.Contains("[sound] UIAudio plays Button click", printed);
                Assert.Contains("[ad] hide bottom banner", printed);
                Assert.Contains("[scene] CoreScene", printed);
            }
        }

        [Fact]
        public void ScanShowsTheDisclaimerWhileLoadingThenTheScanner()
        {
            using (var game = new GameRun(true))
            {
                // The disclaimer is checked right after the press, before the one-second wait in
                // which the scan scene loads.
                game.Run("wait 1", "press Scan");
                Assert.Contains("ScanDisclaimerText", game.Screen());
                Assert.Contains("[scene] ScanScene", game.Run("wait 1"));
            }
        }

        [Fact]
        public void LoadingAnotherSceneHidesTheDisclaimer()
        {
            using (var game = new GameRun(true))
            {
                // The screen is read right after pressing Play, while that other scene is loading,
                // and the disclaimer must not be on it.
                game.Run("wait 1", "press Play");
                Assert.DoesNotContain("ScanDisclaimerText", game.Screen());
            }
        }

        [Fact]
        public void WebsiteAndRestartTutorial()
        {
            using (var game = new GameRun(true))
            {
                game.Run("wait 1");
                // Only the scheme at the start of the opened address is checked.
                Assert.Contains("[url] https://", game.Run("press Website"));
                // RestartTutorial reopens the tutorial even though this run started past it.
                Assert.Contains("[scene] TutorialScene", game.Run("press RestartTutorial", "wait 1"));
            }
        }

        [Fact]
        public void MenuInstrumentMovesTheGlowAndReachesTheNotes()
        {
            using (var game = new GameRun(true))
            {
                game.Run("wait 1");
                // Choosing Flute in the menu plays a preview, moves the glow from Piano to Flute
                // and sets GameOptions. The choice must carry into the game, where a tap on the
                // sounding card plays Flute within half a second.
                Assert.Contains("[sound] UIAudio plays Flute preview", game.Run("press Flute"));
                string screen = game.Screen();
                Assert.Contains("FluteGlow", screen);
                Assert.DoesNotContain("PianoGlow", screen);
                Assert.Equal(MusicalInstrumentsEnum.Flute, Singleton<GameOptions>.Instance.currentMusicalInstrument);
                game.PlayGame();
                Assert.Contains("[sound] CardAudio plays Flute", game.Run("tap " + GameRun.Point(GameRun.SoundingCard()), "wait 0.5"));
            }
        }

        [Fact]
        public void GameOptionsInstrumentIsHeardInTheRunningGame()
        {
            using (var game = new GameRun(true))
            {
                game.PlayGame();
                // The instrument is changed from the pause menu during a game, and after Resume
                // the next card tap must use it.
                game.Run("press Pause", "press Violin");
                Assert.Contains("ViolinGlow", game.Screen());
                Assert.Equal(MusicalInstrumentsEnum.Violin, Singleton<GameOptions>.Instance.currentMusicalInstrument);
                game.Run("press Resume");
                Assert.Contains("[sound] CardAudio plays Violin", game.Run("tap " + GameRun.Point(GameRun.SoundingCard()), "wait 0.5"));
            }
        }
    }
}
