/*
 * Handles the pause and auto-fill panel buttons. Showing either panel disables the auto hint and
 * pauses the game field; hiding the pause panel unpauses and restarts hints. Accepting auto-fill
 * hides the panel through the animator and, after 0.8 seconds, sends the auto-fill command while
 * the field stays paused; declining unpauses and restarts hints.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Enums;


namespace Assets.Scripts.UI
{
    public class GameControllerUI : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private ComandController _comandController;
        [SerializeField] private GameFieldController _gameFieldController;
        [SerializeField] private GameObject _pausePanel;
        [SerializeField] private HintContonroller _hintContonroller;

        private const float _delay = 0.8f;
        /// <summary>
        /// Created once, so every auto-fill start reuses the same wait object.
        /// </summary>
        private WaitForSeconds _autoFilingDelay = new WaitForSeconds(_delay);


        public void ShowPausePanelOnClick()
        {
            _hintContonroller.DisableAutoHint();
            _gameFieldController.IsPaused = true;
            _pausePanel.SetActive(true);
        }

        public void HidePausePanelOnClick()
        {
            _gameFieldController.IsPaused = false;
            _pausePanel.SetActive(false);
            _hintContonroller.StartHint();
        }

        public void ShowAutoFillingPanel()
        {
            _hintContonroller.DisableAutoHint();
            _gameFieldController.IsPaused = true;
            _animator.SetTrigger("ShowAutoFillingPanel");
        }

        public void StartAutoFillingOnClick()
        {
            _animator.SetTrigger("HideAutoFillingPanel");
            StartCoroutine(AutoFillingDelay());
        }

        public void HideAutoFillingPanelOnClick()
        {
            _animator.SetTrigger("HideAutoFillingPanel");
            _gameFieldController.IsPaused = false;
            _hintContonroller.StartHint();
        }

        private IEnumerator AutoFillingDelay()
        {
            yield return _autoFilingDelay;
            // The command is passed as its enum ordinal.
            _comandController.SetComand((int)ComandEnum.AutoFillComand);
        }
    }
}
