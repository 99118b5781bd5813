/*
 * Shows the tutorial's hints when tutorial steps ask for them. It passes text-step calls on to
 * TutorialController, lights and shakes either the deck or the cards that match a given note, and
 * clears them again. At most one shake coroutine runs at a time. _shakeCoroutine holds it, and
 * _isCardShake records whether it shakes the first hinted card or the deck, so DisableShake stops
 * the right target. _hintCards holds the cards lit by DisplayPillHint until DisablePillHint dims
 * them and clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Structures;
using Assets.Scripts.Model.Data;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Controls hint system on tutorial scene
    /// </summary>
    public class TutorialHintController : MonoBehaviour
    {
        #region Serialized Variables
        [SerializeField]
        private TutorialController _tutorialController;

        [SerializeField]
        private FoundationController _foundationController;
        [SerializeField]
        private TableController _tableController;
        [SerializeField]
        private DeckController _deckController;
        #endregion

        #region Private Variables
        private Coroutine _shakeCoroutine;
        private bool _isCardShake;

        private Card[] _hintCards;
        #endregion

        #region Public Variables
        public int tutorialStage;
        #endregion

        #region Constants
        /// <summary>
        /// Each pass of ShakeHintedCards starts a shake of _SHAKE_TIME and waits
        /// _TIME_BETWEEN_SHAKE plus _SHAKE_TIME.
        /// </summary>
        private const float _TIME_BETWEEN_SHAKE = 3f;
        private const float _SHAKE_TIME = 1f;
        private const float _SHAKE_POWER = 0.02f;
        #endregion

        #region Public Functions
        /// <summary>
        /// Ends tutorial
        /// </summary>
        public void EndLastTutorialPart()
        {
            _tutorialController.FinishedTutorial();
        }

        /// <summary>
        /// Shows last tutorial panels
        /// </summary>
        public void ShowLastTutorialText()
        {
            _tutorialController.ShowLastTutorialStep();
        }

        /// <summary>
        /// Shows next tutorial panel
        /// </summary>
        public void ShowNextTutorialText()
        {
            _tutorialController.ShowNextTutorialText();
        }

        /// <summary>
        /// Displays deck's hint if tutoarial is at the deck's level
        /// </summary>
        public void DisplayDeckHint()
        {
            _deckController.deckUI.deckGlow.enabled = true;
            // Shakes the deck instead of a card. Any card shake still running is stopped first by
            // EnableShake.
            EnableShake(false);
        }

        /// <summary>
        /// Disabled deck's hint
        /// </summary>
        public void DisableDeckHint()
        {
            _deckController.deckUI.deckGlow.enabled = false;
            // Stops the current shake coroutine and the deck's shake.
            DisableShake(false);
        }

        /// <summary>
        /// Displayes hint if tutorial on foundation or table's scene
        /// </summary>
        /// <param name="cardRank">Finding card's rank</param>
        /// <param name="cardSuit">Finding card's suit</param>
        public void DisplayPillHint(NoteEnum cardRank, NoteDurationEnum cardSuit)
        {
            // The serialized references may be unset, so the controllers are looked up on first
            // use when the table controller is missing.
            if(_tableController ==null)
            {
                InitializeComponents();
            }
            // The found card and the cards under it in the hierarchy are lit, and the first of
            // them, _hintCards[0], is the one that shakes.
            _hintCards = GetHintCards(cardRank, cardSuit);
            SetCardGlow(_hintCards, true);
            EnableShake(true);
        }

        public void DisablePillHint()
        {
            if (_hintCards != null)
            {
                SetCardGlow(_hintCards, false);
                // DisableShake reads _hintCards[0], so it has to run before the array is cleared.
                DisableShake(true);
                _hintCards = null;
            }
        }
        #endregion
        #region Internal Functions


        private void EnableShake(bool isItCardShake = true)
        {
            // Stops any running shake first, on its own target, so two coroutines never drive the
            // same target and none is left mid-shake.
            if(_shakeCoroutine!=null)
            {
                DisableShake(_isCardShake);
            }
            _isCardShake = isItCardShake;
            _shakeCoroutine= StartCoroutine(ShakeHintedCards(isItCardShake));
        }

        private void DisableShake(bool isItCardShake = true)
        {
            if (_shakeCoroutine != null)
            {
                StopCoroutine(_shakeCoroutine);
                _shakeCoroutine = null;
            }
            if (isItCardShake)
            {
               // Stopping a card shake needs _hintCards to be set.
               _hintCards[0].StopShake();
            }
            else
            {
                _deckController.deckUI.StopShake();
            }

        }

        private IEnumerator ShakeHintedCards(bool isItCardShake)
        {
            // Loops until DisableShake stops it, restarting the shake on the chosen target on each
            // pass.
            while (true)
            {
                if(isItCardShake)
                {
                     _hintCards[0].StartShake(_SHAKE_TIME, _SHAKE_POWER);
                }
                else
                {
                    _deckController.deckUI.StartShake(_SHAKE_TIME, _SHAKE_POWER);
                }
                // With the constants above, a new shake starts every 3 + 1 = 4 s.
                yield return new WaitForSeconds(_TIME_BETWEEN_SHAKE + _SHAKE_TIME);
            }
        }

        private void SetCardGlow(Card[] cards, bool isActive)
        {
            int cardsCount = cards.Length;
            for (int i = 0; i < cardsCount; i++)
            {
                cards[i].cardGlowSprite.enabled = isActive;
            }
        }

        /// <summary>
        /// Searches every table pile first, then every foundation, then falls back to the opened
        /// deck's first card. The result is the found card plus each Card under it in the
        /// hierarchy.
        /// </summary>
        private Card[] GetHintCards(NoteEnum findingCardRank, NoteDurationEnum findingCardSuit)
        {
            Card card;
            card = FindCardFromTable(findingCardRank, findingCardSuit);
            if(card == null)
            {
                card = FindCardFromFoundation(findingCardRank, findingCardSuit);
            }
            if(card == null)
            {
                card = FindCardFromOpenedDeck();
            }
            return card.gameObject.GetComponentsInChildren<Card>();
        }

        /// <summary>
        /// Matches on noteName and noteDuration only, closed cards included, and returns the first
        /// match in pile order.
        /// </summary>
        private Card FindCardFromTable(NoteEnum cardRank, NoteDurationEnum cardSuit)
        {
            List<ColumnStructure> pills = _tableController.pills;
            int tableCount = _tableController.pills.Count;
            List<Card> cardsInPill;
            NoteData cardData;
            for (int i = 0; i < tableCount; i++)
            {
                cardsInPill = pills[i].tablePill.GetCards;
                int pillCardsCount = cardsInPill.Count;
                for (int j = 0; j < pillCardsCount; j++)
                {
                    cardData = cardsInPill[j].noteData;
                    if(cardData.noteName == cardRank && cardData.noteDuration == cardSuit)
                    {
                        return cardsInPill[j];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same match as the table search, over every foundation pile in order.
        /// </summary>
        private Card FindCardFromFoundation(NoteEnum cardRank, NoteDurationEnum cardSuit)
        {
            List<FoundationElement> foundations = _foundationController.foundations;
            int foundationsCount = _foundationController.foundations.Count;
            List<Card> cardsInFoundation;
            NoteData cardData;
            for (int i = 0; i < foundationsCount; i++)
            {
                cardsInFoundation = foundations[i].GetCards;
                int foundationCardsCount = cardsInFoundation.Count;
                for (int j = 0; j < foundationCardsCount; j++)
                {
                    cardData = cardsInFoundation[j].noteData;
                    if (cardData.noteName == cardRank && cardData.noteDuration == cardSuit)
                    {
                        return cardsInFoundation[j];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This is the last resort, and it does not check the note.
        /// </summary>
        private Card FindCardFromOpenedDeck()
        {
            return _deckController.deckOpenedPill.GetFirstCard;
        }


        /// <summary>
        /// Finds one instance of each controller in the scene. It is used only when the serialized
        /// table reference is missing.
        /// </summary>
        private void InitializeComponents()
        {
            _tableController = FindObjectOfType<TableController>();
            _foundationController = FindObjectOfType<FoundationController>();
            _deckController = FindObjectOfType<DeckController>();
        }
        #endregion
    }
}
