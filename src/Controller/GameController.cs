/*
 * Drives the game flow from outside the play field: it starts or restarts a game through the
 * command controller, leaves to the menu scene, and handles winning. Pausing goes through the
 * shared GameFieldController.IsPaused flag, which DeckController checks before passing cards.
 * WinGame is reached from FoundationController in normal games and EndGame in tutorial mode.
 */
using Assets.Scripts.Extensions;
using Assets.Scripts.Manager;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using UnityEngine;

namespace Assets.Scripts.Controller {
    public class GameController : MonoBehaviour {
        [SerializeField] private HintContonroller _hintContonroller;
        [SerializeField] private GameFieldController _gameFieldController;
        [SerializeField] private ComandController _comandController;
        [SerializeField] private Animator _animator;

        private MusicalInstrumentsController _musicalInstrumentsController;
        private GameOptions _gameOptions;

        private void Start() {
            _musicalInstrumentsController = FindObjectOfType<MusicalInstrumentsController>();
            _gameOptions = Singleton<GameOptions>.Instance;
        }

        // проверяем, пройдено ли обучение - если нет, то начанок игры будет обучением 
        public void CheckGame() {
            // When the tutorial is not yet complete nothing is changed here, so isNormalGame keeps
            // its current value.
            if (Singleton<PlayerDataController>.Instance.PlayerData.isSolitaireTutorialComplete) {
                _gameOptions.isNormalGame = true;
                _animator.SetTrigger("StartGame");
            }
        }

        public void StartGame() {
            _musicalInstrumentsController.StopPlaying();

            // Commands are built once, before the first deck preparation command is issued.
            _comandController.InitializationComands();
            _comandController.SetComand((int) ComandEnum.StartGameComand);
            _musicalInstrumentsController.SetChoosedMusicalInstrument(_gameOptions.currentMusicalInstrument);
        }

        public void RestartGame() {
            // The interstitial ad is handled before the new game starts.
            Singleton<AdManager>.Instance.HandleInterstitialAd();
            StartGame();
        }

        public void ExitGame() {
            _musicalInstrumentsController.StopPlaying();
            // Leaving always resets to normal mode, so a tutorial flag does not carry over to the
            // next game.
            _gameOptions.isNormalGame = true;
            Singleton<AdManager>.Instance.HandleInterstitialAd();
            Singleton<SceneController>.Instance.LoadScene((int) ScenesEnum.MenuScene);
        }

        public void WinGame() {
            // Auto hints are turned off and the field paused before the win animation starts.
            _hintContonroller.DisableAutoHint();
            PauseGame();
            _animator.SetTrigger("WinGame");
        }

        public void EndGame() {
            ExitGame();
        }

        public void PauseGame() {
            _gameFieldController.IsPaused = true;
        }

        public void UnPauseGame() {
            _gameFieldController.IsPaused = false;
        }
    }
}
