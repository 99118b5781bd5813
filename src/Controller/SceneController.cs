/*
 * Remembers which scene the player is headed to and always routes there through the loading scene.
 * LoadScene stores the target in LoadingScene and opens the loading scene, whose controller then
 * loads the target in the background. LoadingScene starts as the menu.
 */
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Enums;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Controls scene loading
    /// </summary>
    public class SceneController : Singleton<SceneController>
    {
        protected override void Awake()
        {
            base.Awake();
            LoadingScene = ScenesEnum.MenuScene;
        }
        #region Public Variables
        public ScenesEnum LoadingScene { get; private set; }
        #endregion
        #region Public Functions
        /// <summary>
        /// Loads scene with ID from ScenceEnum
        /// </summary>
        /// <param name="sceneID"></param>
        public void LoadScene(int sceneID)
        {
            // Any other id, the loading scene's included, falls back to the menu.
            switch (sceneID)
            {
                case (int)ScenesEnum.MenuScene:
                    LoadingScene = ScenesEnum.MenuScene;
                    break;
                case (int)ScenesEnum.CoreScene:
                    LoadingScene = ScenesEnum.CoreScene;
                    break;
                case (int)ScenesEnum.ScanScene:
                    LoadingScene = ScenesEnum.ScanScene;
                    break;
                case (int)ScenesEnum.TutorialScene:
                    LoadingScene = ScenesEnum.TutorialScene;
                    break;
                default: 

                    LoadingScene = ScenesEnum.MenuScene;

                    break;
            }
            // Example: LoadScene((int)ScenesEnum.CoreScene) stores CoreScene and opens the loading
            // scene by its build index.
            SceneManager.LoadScene((int)ScenesEnum.LoadingScene);
        }

        #endregion
    }
}
