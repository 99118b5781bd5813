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
            // Menu is the default target until LoadScene picks another.
            LoadingScene = Model.Enums.ScenesEnum.MenuScene;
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
            // The build indexes must match: 1 menu, 2 core, 3 scan, 4 tutorial. Any other id falls
            // back to the menu.
            switch (sceneID)
            {
                case 1:
                    LoadingScene = ScenesEnum.MenuScene;
                    break;
                case 2:
                    LoadingScene = ScenesEnum.CoreScene;
                    break;
                case 3:
                    LoadingScene = ScenesEnum.ScanScene;
                    break;
                case 4:
                    LoadingScene = ScenesEnum.TutorialScene;
                    break;
                default: 

                    LoadingScene = ScenesEnum.MenuScene;

                    break;
            }
            // Always goes through the loading scene, which then reads LoadingScene asynchronously.
            SceneManager.LoadScene((int)ScenesEnum.LoadingScene);
        }

        #endregion
    }
}
