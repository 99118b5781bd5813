/*
 * Keeps the game menu's instrument buttons in step with the shared GameOptions. Start lights the
 * glow image whose index equals the stored instrument's enum value. Each click saves the picked
 * instrument in GameOptions, passes it to the scene's MusicalInstrumentsController and moves the
 * glow from the previous button to the new one. The glow array must follow the order of
 * MusicalInstrumentsEnum, because the enum's int values index it directly.
 */
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Controls game menu options
    /// </summary>
    public class GameOptionsController : MonoBehaviour
    {
        #region Serialized Variables
        [SerializeField]
        private Image[] _instrumentsGlowButtonsImages;
        #endregion

        #region Private Variables
        private GameOptions _gameOptions;
        private MusicalInstrumentsController _musicalInstrumentsController;

        /// <summary>
        /// Index of the lit glow image. Start overwrites this starting 3 with the stored
        /// instrument, and each click uses it to find the glow it must dim.
        /// </summary>
        private int _currentChosenInstrument = 3;
        #endregion
        #region Unity Functions
        private void Start()
        {
            _gameOptions = Singleton<GameOptions>.Instance;
            _musicalInstrumentsController = FindObjectOfType<MusicalInstrumentsController>();
            _instrumentsGlowButtonsImages[(int)_gameOptions.currentMusicalInstrument].enabled = true;
            _currentChosenInstrument = (int)_gameOptions.currentMusicalInstrument;
        }
        #endregion

        #region Public Functions
        public void SetMusicalInstrumentOnclick(int musicalInstrument)
        {
            // A click on the button that already glows is ignored. This also stops the lines below
            // from dimming the glow they have just lit, which would happen when both indexes are
            // the same.
            if (_instrumentsGlowButtonsImages[musicalInstrument].enabled)
            {
                return;
            }

            _gameOptions.currentMusicalInstrument = (MusicalInstrumentsEnum)musicalInstrument;
            _musicalInstrumentsController.SetChoosedMusicalInstrument(_gameOptions.currentMusicalInstrument);
            _instrumentsGlowButtonsImages[musicalInstrument].enabled = true;
            _instrumentsGlowButtonsImages[_currentChosenInstrument].enabled = false;
            _currentChosenInstrument = musicalInstrument;
        }
        #endregion
    }
}
