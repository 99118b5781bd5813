using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;
using UnityEngine;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Controls scanner tutorial
    /// </summary>
    public class ScanTutorialController : MonoBehaviour
    {
        #region Serialized Variables
        [SerializeField]
        private GameObject _tutorialPanel;
        #endregion

        #region Private Variables
        private PlayerDataController _playerDataController;
        private PlayerData _playerData;
        #endregion

        #region Unity Functions
        private void Start()
        {
            _playerDataController = Singleton<PlayerDataController>.Instance;
            _playerData = _playerDataController.PlayerData;
            StartScanTutorial();
        }

        #endregion
        #region Public Functions
        /// <summary>
        /// Sets player data and skips scan tutorial
        /// </summary>
        public void CompleteScanTutorialOnClick()
        {
            // Saves only on the first completion, which avoids writing the file again.
            if(_playerData.isScannerTutorialComplete)
            {
                return;
            }
            _playerData.isScannerTutorialComplete = true;
            _playerDataController.SavePlayerData();
        }


        #endregion
        #region Internal Functions
        /// <summary>
        /// Starts tutorial if it's needed
        /// </summary>
        private void StartScanTutorial()
        {
            if(IsScanTutorialCompleted())
            {
                return;
            }
            // The panel is shown only until the scanner tutorial is marked complete.
            ShowTutorialPanel();
        }

        /// <summary>
        /// Checks player data to confirm tutorial skip
        /// </summary>
        /// <returns></returns>
        private bool IsScanTutorialCompleted()
        {
            return _playerData.isScannerTutorialComplete;
        }

        /// <summary>
        /// Enables tutorial panel in the scene
        /// </summary>
        private void ShowTutorialPanel()
        {
            _tutorialPanel.SetActive(true);
        }
        #endregion
    }
}
