/*
 * Runs the main menu. Start fetches the ad manager, the game options and the player data, shows
 * the banner ad and closes out the tutorial if it is still pending. Scene buttons hide the banner
 * before passing the scene id to SceneController, which always goes through the loading scene.
 */
using Assets.Scripts.Extensions;
using Assets.Scripts.Manager;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Controls main solitaire's menu
    /// </summary>
    public class MenuController : MonoBehaviour
    {
        #region Serialized Variables
        [SerializeField]
        private Animator _animator;
        #endregion

        #region Private Variables
        private PlayerData _playerData;
        private GameOptions _gameOptions;
        private AdManager _adManager;
        #endregion

        #region Constant Variables
        private const string _siteURL = "https://solitaire-studio.example";
        #endregion

        #region Unity Functions

        private void Start()
        {
            _adManager = Singleton<AdManager>.Instance;

            _gameOptions = Singleton<GameOptions>.Instance;
            _playerData = Singleton<PlayerDataController>.Instance.PlayerData;

            _adManager.ShowBannerAd();
            // Reaching the menu with the tutorial unfinished marks it complete, plays the
            // animator's last tutorial step and saves the player data at once.
            EndTutorial();

        }

       
        #endregion

        #region Public Functions

        /// <summary>
        /// Loads scene by id of scene in SceneEnum
        /// </summary>
        /// <param name="sceneID"> ID of scene from unity scene's list</param>
        public void LoadSceneOnClick(int sceneID)
        {
           _adManager.HideBannerAd();
            Singleton<SceneController>.Instance.LoadScene(sceneID);
        }


        /// <summary>
        /// Sets need player data to restart Solitaire's tutorial and loads tutorial scene
        /// </summary>
        public void RestartTutorialOnClick()
        {
            // Both flags are cleared so that LoadingSceneController sends the player to the
            // tutorial. The change is kept in memory only, because nothing here saves it.
            _gameOptions.isNormalGame = false;
            _playerData.isSolitaireTutorialComplete = false;
            _adManager.HideBannerAd();
            Singleton<SceneController>.Instance.LoadScene((int)ScenesEnum.TutorialScene);
        }

        public void OpenWebSite()
        {
            Application.OpenURL(_siteURL);
        }


        public void BlockPanelOnClick()
        {
            // Hides the tutorial panel through the animator and stops every coroutine started on
            // this component.
            _animator.SetTrigger("HideTutorial");
            StopAllCoroutines();
        }
        #endregion

        #region Internal Functions
        private void EndTutorial()
        {
            if (!_playerData.isSolitaireTutorialComplete)
            {
                _playerData.isSolitaireTutorialComplete = true;
                _animator.SetTrigger("LastTutorialStep");
                Singleton<PlayerDataController>.Instance.SavePlayerData();
            }
        }


        #endregion
    }
}
