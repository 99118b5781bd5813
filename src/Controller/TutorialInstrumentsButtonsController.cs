/*
 * Lets the player pick a musical instrument during the tutorial. One glow image per instrument,
 * indexed by the MusicalInstrumentsEnum value, marks the current choice. Start lights the glow of
 * the instrument saved in GameOptions and applies that instrument. Each button press applies and
 * saves the pressed instrument and moves the glow to it; a press on the button that is already
 * glowing advances the tutorial.
 */
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controller
{
    public class TutorialInstrumentsButtonsController : MonoBehaviour
    {
        #region Fields.

        [SerializeField]
        private Image[] _instrumentsGlowButtonsImages;

        [SerializeField]
        private TutorialController _tutorialController;

        private MusicalInstrumentsController _musicalInstrumentsController;

        private GameOptions _gameOptions;

        /// <summary>
        /// Index of the glowing image. It starts at 3, so the array needs at least four images.
        /// </summary>
        private int _currentChosenInstrument = 3;

        #endregion Fields.

        private void Start()
        {
            // Runs before _currentChosenInstrument is updated, so it turns off image 3 whatever
            // instrument is saved.
            DeactivateInsrumentGlow();
            _gameOptions = Singleton<GameOptions>.Instance;
            _musicalInstrumentsController = FindObjectOfType<MusicalInstrumentsController>();

            _instrumentsGlowButtonsImages[(int)_gameOptions.currentMusicalInstrument].enabled = true;
            _currentChosenInstrument = (int)_gameOptions.currentMusicalInstrument;
            _musicalInstrumentsController.SetChoosedMusicalInstrument(_gameOptions.currentMusicalInstrument);
        }

        #region Setup Musical Instrument.

        public void SetMusicalInstrumentOnclick(int musicalInstrument)
        {
            _musicalInstrumentsController.SetChoosedMusicalInstrument((MusicalInstrumentsEnum)musicalInstrument);
            Singleton<GameOptions>.Instance.currentMusicalInstrument = (MusicalInstrumentsEnum)musicalInstrument;

            // A glowing button is the current choice, so pressing it again confirms the choice.
            // Example: with instrument 1 chosen, pressing 2 moves the glow from 1 to 2; pressing 2
            // again advances the tutorial.
            if (_instrumentsGlowButtonsImages[musicalInstrument].enabled)
            {
                _tutorialController.NextTutorialStepOnClick();
                return;
            }
            else
            {
                _instrumentsGlowButtonsImages[musicalInstrument].enabled = true;
                _instrumentsGlowButtonsImages[_currentChosenInstrument].enabled = false;
                _currentChosenInstrument = musicalInstrument;
            }
        }

        #region Help Methods.

        private void DeactivateInsrumentGlow()
        {
            _instrumentsGlowButtonsImages[_currentChosenInstrument].enabled = false;
        }

        #endregion Help Methods.

        #endregion Setup Musical Instrument.
    }
}
