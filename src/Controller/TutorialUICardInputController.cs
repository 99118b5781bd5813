/*
 * Handles presses on a tutorial UI card, using the flags CardsAppearanceController sets at the end
 * of its displays. While suit replay is allowed, a press replays the whole stored suit through
 * TutorialController. Otherwise, when single-card play is allowed, it plays the pressed card's own
 * note. The controllers are found once in Awake, and the Card component must be on the same
 * object.
 */
using Assets.Scripts.Model.Cards;

using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Controller
{
    public class TutorialUICardInputController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        #region Custom Fields.

        private CardsAppearanceController _cardsAppearanceController;
        private MusicalInstrumentsController _musicalInstrumentsController;
        private TutorialController _tutorialController;
        private Card _cardObject;

        #endregion Custom Fields.

        private void Awake()
        {
            _cardsAppearanceController = FindObjectOfType<CardsAppearanceController>();
            _musicalInstrumentsController = FindObjectOfType<MusicalInstrumentsController>();
            _tutorialController = FindObjectOfType<TutorialController>();
            _cardObject = GetComponent<Card>();
        }

        /// <summary>
        /// This method need for tutorial card to playing songs when tutorial and will be showed suit.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            // Suit replay takes precedence. Both branches stop the current note before starting
            // another.
            if (_cardsAppearanceController.IsCanPlaySuit)
            {
                _musicalInstrumentsController.StopPlaying();
                _tutorialController.RepeatPlayingSuit();
                return;
            }
            else if (_cardsAppearanceController.IsCanPlayCard)
            {
                _musicalInstrumentsController.StopPlaying();
                _musicalInstrumentsController.SaveNoteForPlaying(_cardObject);
            }
        }

        /// <summary>
        /// Empty, but required by IPointerUpHandler.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData) {}
    }
}
