/*
 * Keeps the instrument selection buttons in step with the shared GameOptions. Start lights the
 * glow image at the index of the stored instrument. Each click stores the chosen instrument, hands
 * it to the scene's MusicalInstrumentsController and moves the glow from the previous button to
 * the new one. The glow array must be ordered like MusicalInstrumentsEnum, because its int values
 * index it directly.
 */
using Assets.Scripts.Model.Data;
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Cvontrols music instrumnt selectiion system
    /// </summary>
    public class InstrumentSelectController : MonoBehaviour
    {
        #region Serialized Variables
        [SerializeField]
        private Image[] _instrumentsGlowButtonsImages;
        #endregion

        #region Private Variables
        private MusicalInstrumentsController _musicalInstrumentsController;
        private GameOptions _gameOptions;

        /// <summary>
        /// Index of the lit glow image. Start replaces this starting 3 with the stored instrument,
        /// and each click uses it to find the glow it must switch off.
        /// </summary>
        private int _currentChosenInstrument = 3;
        #endregion

        #region Unity Functions
        /// <summary>
        /// Calls when is being sworned
        /// </summary>
        private void Start()
        {
            _gameOptions = Singleton<GameOptions>.Instance;
            _musicalInstrumentsController = FindObjectOfType<MusicalInstrumentsController>();

           
            _instrumentsGlowButtonsImages [(int)_gameOptions.currentMusicalInstrument].enabled=true;
            _currentChosenInstrument = (int)_gameOptions.currentMusicalInstrument;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Sets chosen musical instrument and moves button's glow to it
        /// </summary>
        /// <param name="musicalInstrument">ID committed instrument in MusicalInstrumentsEnum</param>
        public void SetMusicalInstrumentOnclick(int musicalInstrument)
        {
            // A lit button is the current choice, so clicking it again changes nothing and its
            // glow stays on.
            if(_instrumentsGlowButtonsImages[musicalInstrument].enabled)
            {
                return;
            }

            _gameOptions.currentMusicalInstrument=(MusicalInstrumentsEnum)musicalInstrument;
            _musicalInstrumentsController.SetChoosedMusicalInstrument(_gameOptions.currentMusicalInstrument);

            // The new glow is lit before the old one is dimmed. The check above keeps the two
            // indexes different, so the new glow is never dimmed by mistake.
            _instrumentsGlowButtonsImages[musicalInstrument].enabled= true;
            _instrumentsGlowButtonsImages[_currentChosenInstrument].enabled = false;
            _currentChosenInstrument = musicalInstrument;
        }
        #endregion
    }
}
