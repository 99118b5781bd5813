/*
 * Runs the solitaire's automatic hint. After a quiet spell it searches the table, the foundations
 * and the deck for a useful move and lights the cards to move; a click on the first hinted card
 * swaps that glow for one on the destination. StartHint arms the system, and ResetInputHint does
 * nothing until it has run. CardOnClick and ResetInputHint clear any glow, stop both timers and
 * restart the wait. HintDelay waits 3 s and searches; with no move and no deck left it pauses the
 * game and raises _noMovesEvent, otherwise HintDisplayDelay waits 2 s more before showing the
 * result.
 */
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Structures;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Interfaces;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Controls solitaire's hints
    /// </summary>
    public class HintContonroller : MonoBehaviour
    {
        #region Serialized Variables
        /// <summary>
        /// Raised from HintDelay when no move is left and the deck is used up; the game has already
        /// been paused at that point.
        /// </summary>
        [SerializeField]
        private UnityEvent _noMovesEvent;

        [Space]
        [SerializeField]
        private GameController _gameController;
        [SerializeField]
        private FoundationController _foundationController;
        [SerializeField]
        private TableController _tableController;
        [SerializeField]
        private DeckController _deckController;
        #endregion
        #region Private Variables
        /// <summary>
        /// Both waits are built once and reused on every restart of the hint timer.
        /// </summary>
        private WaitForSeconds _inputDelay = new WaitForSeconds(_INPUT_DELAY);
        private WaitForSeconds _noMoreMoveDelay = new WaitForSeconds(_NO_MORE_MOVES_DELAY);

        

        /// <summary>
        /// Handles of the two waiting coroutines, kept so that StopCoroutines can end them on a
        /// reset.
        /// </summary>
        private Coroutine _inputDelayCoroutine;
        private Coroutine _hintDisplayCoroutine;

        /// <summary>
        /// The move found by GetHint: the cards to move and the destination pile. It is null while
        /// no move is known and after the hint is cleared.
        /// </summary>
        private Hint _currentHint = null;

        /// <summary>
        /// Set only in DisplayHint, once the hinted cards are lit; a deck hint leaves it false.
        /// While it is false, a click restarts the timer and a failed drag does nothing.
        /// </summary>
        private bool _isHintActivated;
        /// <summary>
        /// Set by StartHint and cleared nowhere in this class; until it is set, ResetInputHint is
        /// ignored.
        /// </summary>
        private bool _isHintStarted;
        #endregion

        #region Constants
        /// <summary>
        /// The table searches read exactly this many piles from TableController.pills by index, so
        /// that list must hold at least seven columns.
        /// </summary>
        private const int _PILL_IN_TABLE_COUNT = 7;
        private const float _INPUT_DELAY = 2f;
        private const float _NO_MORE_MOVES_DELAY = 3f;

        /// <summary>
        /// Cards whose canvas is on this sorting layer are being dragged, and every search leaves
        /// them out.
        /// </summary>
        private const string _DRAGGED_LAYER = "DraggedLayer";
        #endregion

        #region Public Funtions
        /// <summary>
        /// Starts auto hint system
        /// </summary>
        public void StartHint()
        {
            _isHintStarted = true;
            ResetHint();
        }

        /// <summary>
        /// Resets hint and starts new hint's delay time if it's needed
        /// </summary>
        public void ResetInputHint()
        {
            if (!_isHintStarted)
            {
                return;
            }
            ResetHint();
        }

        /// <summary>
        /// Disabled auto hint system and stop it's coroutines
        /// </summary>
        public void DisableAutoHint()
        {
            // Glows from the current hint must be cleared before _currentHint is dropped. Once it
            // is null, the cards it lit can no longer be reached.
            if(_currentHint!=null)
            {
                DisableMoveToHint();
                SetCardGlow(_currentHint.hintCards, false);
            }
            _isHintActivated = false;
            _currentHint = null;
            DisableDeckHint();
            StopCoroutines();
        }

        /// <summary>
        /// Displays hind to open cards in closed deck
        /// </summary>
        private void DisplayDeckHint()
        {
            _deckController.deckUI.deckGlow.enabled = true;
        }

        /// <summary>
        /// Disabled hint to open cards in closed deck
        /// </summary>
        private void DisableDeckHint()
        {
            _deckController.deckUI.deckGlow.enabled = false;
        }

        /// <summary>
        /// Resets hint and starts new hint's delay time
        /// </summary>
        private void ResetHint()
        {
            // Clearing first keeps an old hint and its timers from overlapping the new wait. The
            // new handle is stored so the next reset can stop it.
            DisableAutoHint();
            _inputDelayCoroutine = StartCoroutine(HintDelay());
        }

        public void CardOnClick(Card clickedCard)
        {
            // Only a click on the first card of the lit hint moves the glow from the cards to
            // their destination. Any other click clears the hint and restarts the wait.
            if (_isHintActivated && _currentHint.hintCards[0]==clickedCard)
            {
                SetCardGlow(_currentHint.hintCards, false);
                EnableMoveToHint();
            }
            else
            {
                ResetHint();
            }
        }

        public void InvalidDrag()
        {
            // Undoes CardOnClick's step after a rejected drag: the destination glow goes out and
            // the hinted cards glow again, so the same hint stays on show.
            if (_isHintActivated)
            {
                DisableMoveToHint();
                SetCardGlow(_currentHint.hintCards, true);
            }
        }

        public void DisablePillHint()
        {
            // Expects a current hint. It dims the hint's cards without touching the destination
            // glow or the timers.
            SetCardGlow(_currentHint.hintCards, false);
        }

        /// <summary>
        /// Stops hint's coroutine
        /// </summary>
        private void StopCoroutines()
        {
            // Each handle is checked on its own, because either coroutine may not have been
            // started yet.
            if(_inputDelayCoroutine!=null)
            {
                StopCoroutine(_inputDelayCoroutine);
            }
            if (_hintDisplayCoroutine != null)
            {
                StopCoroutine(_hintDisplayCoroutine);
            }
        }

        private void EnableMoveToHint()
        {
            SetHintPlaceGlow(true);
        }

        private void DisableMoveToHint()
        {
            SetHintPlaceGlow(false);
        }
        #endregion

        #region Internal Functions
        /// <summary>
        /// Finds hint after input delay if it's needed
        /// </summary>
        /// <returns>Need to pass input delay time</returns>
        private IEnumerator HintDelay()
        {
            // This first wait lasts _NO_MORE_MOVES_DELAY, 3 s, and comes before any search.
            yield return _noMoreMoveDelay;
            if (_currentHint==null)
            {
                FindHint();
            }
            // With no move anywhere and nothing more to take from the deck, play ends here. The
            // game pauses, all glows are cleared and _noMovesEvent is invoked. The display
            // coroutine is never started on this path, so only this handle is cleared.
            if(_currentHint==null&& IsDeckEnded())
            {
                _gameController.PauseGame();
                DisableAutoHint();
                _noMovesEvent.Invoke();
                _inputDelayCoroutine = null;
                yield break;
            }
            // A found move, or a deck that can still be passed, goes on to the second wait of
            // _INPUT_DELAY, 2 s, making 5 s in all.
            _hintDisplayCoroutine = StartCoroutine(HintDisplayDelay());
        }
        /// <summary>
        /// Displays founded hint after hint display delay
        /// </summary>
        /// <returns></returns>
        private IEnumerator HintDisplayDelay()
        {
            yield return _inputDelay;
            DisplayHint();
            // Both coroutines have finished by this point, so their handles are dropped.
            _inputDelayCoroutine = null;
            _hintDisplayCoroutine = null;
        }

        private void FindHint()
        {
            _currentHint = GetHint();
        }

        private void DisplayHint()
        {
            // When there is no move but the deck can be passed, the closed deck glows instead, and
            // the hint is not marked active.
            if (_currentHint==null&&_deckController.IsCanPass)
            {
                DisplayDeckHint();
                return;
            }
            _isHintActivated = true;
            SetCardGlow(_currentHint.hintCards, true);
        }
        /// <summary>
        /// Gets hint by all solitaire's hint parts
        /// </summary>
        /// <returns>Founded hint</returns>
        private Hint GetHint()
        {
            // The order sets the priority. A top table card that fits a foundation comes first,
            // then the opened deck card, then moves within the table.
            Hint hint = GetAvailableHintInFoundation();
            if (hint == null)
            {
               hint =  GetAvailableHintFromDeck();
            }
            if(hint==null)
            {
                hint = GetAvailableHintFromTable();
            }
            return hint;
        }

        private bool IsDeckEnded()
        {
            // The deck counts as ended when it holds no cards or can no longer be passed.
            return _deckController.CardsCount == 0|| !_deckController.IsCanPass;
        }

        private void SetCardGlow(Card[] cards, bool isActive)
        {
            int cardsCount = cards.Length;
            for (int i = 0; i < cardsCount; i++)
            {
                cards[i].cardGlowSprite.enabled = isActive;
            }
        }

        private void SetHintPlaceGlow(bool isActive)
        {
            // An empty destination has no card to light, so its pile image glows instead.
            // Otherwise the last card of the destination glows, together with the Card components
            // under it in the hierarchy.
            if(_currentHint.newPill.CardsCount==0)
            {
                _currentHint.pillImage.enabled = isActive;
            }
            else
            {
                SetCardGlow(_currentHint.newPill.GetLastCard.GetComponentsInChildren<Card>(), isActive);
            }
        }

        /// <summary>
        /// Gets hint from foundation
        /// </summary>
        /// <returns>Available hint from foundation, if not exsists returns null</returns>
        private Hint GetAvailableHintInFoundation()
        {
            // Only the top card of each table pile is checked. Empty piles are skipped, and so are
            // cards that are closed or being dragged; the first top card that a foundation accepts
            // gives the hint.
            List<ColumnStructure> pills = _tableController.pills;
            Card[] cardsToFind = new Card[1];

            IPillElement newPill = null;
            for (int i = 0; i < _PILL_IN_TABLE_COUNT; i++)
            {

                if(pills[i].tablePill.CardsCount==0)
                {
                    continue;
                }
                cardsToFind[0] = pills[i].tablePill.GetLastCard;
				if (cardsToFind[0].isOpen && cardsToFind[0].cardCanvas.sortingLayerName != _DRAGGED_LAYER) {
					newPill = _foundationController.GetAvailablePill (cardsToFind);
					if (newPill != null) {

						return new Hint (cardsToFind, newPill);
					}
				}
            }
            return null;
        }

        /// <summary>
        /// Gets hint for solitaire table
        /// </summary>
        /// <returns>Available hint from solitaire table, if not exsists returns null</returns>
        private Hint GetAvailableHintFromTable()
        {
            // Each pile index from 0 to 6 maps to that pile's open, undragged cards in pile order,
            // as GetAvailableHintFor requires.
            List<ColumnStructure> pills = _tableController.pills;
            Dictionary<int, List<Card>> cardsInPills = new Dictionary<int, List<Card>>();
            List<Card> cards = null;
            List<Card> openCards = null;
            for (int i = 0; i < _PILL_IN_TABLE_COUNT; i++)
            {
                cards = pills[i].tablePill.GetCards;
                openCards = cards.FindAll(x => x.isOpen && x.cardCanvas.sortingLayerName!=_DRAGGED_LAYER);
                cardsInPills.Add(i, openCards);
            }
            return GetAvailableHintFor(cardsInPills);
        }

        /// <summary>
        /// Gets hint for solitaire deck
        /// </summary>
        /// <returns>Available hint from deck, if not exsists returns null</returns>
        private Hint GetAvailableHintFromDeck()
        {
            // Only the first card of the opened deck pile is offered, under key 0. An empty pile
            // gives no hint.
            if (_deckController.deckOpenedPill.CardsCount==0)
            {
                return null;
            }
            return GetAvailableHintFor(new Dictionary<int, List<Card>>() { {0,new List<Card>(){ _deckController.deckOpenedPill.GetFirstCard} } });
        }
        /// <summary>
        /// Gets hint for list
        /// </summary>
        /// <param name="pills">List of founding cards</param>
        /// <returns>Finded hint</returns>
        private Hint GetAvailableHintFor(Dictionary<int, List<Card>> pills)
        {
            // Runs as many rounds as the longest list has cards. In each round every non-empty
            // list is tried as a whole run: first the whole run on a foundation, then its first
            // card on a table pile. A list that fails drops its first card for the next round.
            // Keys must run from 0 to Count-1, because the lists are read by index. Example: for
            // open cards A, B, C, round one tries A-B-C; if that fails, round two tries B-C and
            // round three tries C.
            IPillElement newPill = null;
            List<Card> hintCards = null;
            int pillsCount = pills.Keys.Count;
            int heigherCount = GetHeigherCardsCount(pills);
            for (int i = 0; i < heigherCount; i++)
            {
                for (int j = 0; j < pillsCount; j++)
                {
                    if (pills[j].Count == 0)
                    {
                        continue;
                    }
                    hintCards = pills[j];
                    // The whole remaining run is passed to the foundation query;
                    // FoundationController decides what it accepts for several cards.
                    newPill =_foundationController.GetAvailablePill(pills[j].ToArray());
                    if(newPill != null)
                    {
                        return new Hint(hintCards.ToArray(), newPill);
                    }
                    // Table placement is asked for the first card of the run only.
                    newPill = _tableController.GetAvailablePill(pills[j][0]);
                    if(newPill == null)
                    {
                        pills[j].RemoveAt(0);
                        continue;
                    }

                    Hint hint = new Hint(hintCards.ToArray(), newPill);
                    // A table move that gains nothing is dropped, and so is one that moves a
                    // pile-bottom FourNoteChord card to another table pile. The pile's next card
                    // is then tried in a later round.
                    if(!IsItRightHint(hint)||IsThisNotCorrectKingMove(hint))
                    {
                        pills[j].RemoveAt(0);
                        continue;
                    }


                    return hint;
                }
            }
            return null;
        }

        private bool IsItRightHint(Hint hint)
        {
            Card[] hintCards = hint.hintCards;
            // A single card that a foundation would also take is always accepted.
            if ( hintCards.Length==1&&_foundationController.GetAvailablePill(hintCards) != null)
            {
                return true;
            }
            // Otherwise the move has to open something up, and IsCanExtraMove decides that.
            return IsCanExtraMove(hintCards[0]);
        }

        private bool IsCanExtraMove(Card firstHintCard)
        {
            // If the moved card has nothing under it, or a closed card, the move empties the pile
            // or uncovers a card, so it counts.
            Card cardUnder = GetCardUnder(firstHintCard);
            if (cardUnder == null || !cardUnder.isOpen)
            {
                return true;
            }
            // An open card underneath counts only if a foundation would then take it.
            bool isExtraMove = _foundationController.GetAvailablePill(new Card[] { cardUnder }) != null;
            return isExtraMove;

        }

        /// <summary>
        /// Returns the card just before the given one in its pile's list. It returns null when the
        /// card is first in the list or is not found.
        /// </summary>
        private Card GetCardUnder(Card card)
        {
            List<Card> cards = card.currentPill.GetCards;
            for (int i = 0; i < cards.Count-1; i++)
            {
                if(cards[i+1]==card)
                {
                    return cards[i];
                }
            }
            return null;
        }

        private bool IsThisNotCorrectKingMove(Hint hint)
        {
            Card firstHintCard = hint.hintCards[0];
            IPillElement from = firstHintCard.currentPill;
            // Cards that come from a deck or foundation pile never match, because fromTable is
            // then null.
            IPillElement fromTable = from.PillType == PileTypeEnum.Table ? from : null;
            IPillElement newPill = hint.newPill;
            bool isCardFirstInTablePill = fromTable != null && fromTable.GetCards[0] == firstHintCard;
            // The move is refused when a FourNoteChord card already lies first in its table pile
            // and is not going to a foundation; such a move uncovers nothing.
            bool isKingCard = isCardFirstInTablePill && firstHintCard.noteData.noteName == NoteEnum.FourNoteChord;
            bool toFoundation = newPill.PillType == PileTypeEnum.Foundation;
            return isKingCard && !toFoundation;
        }

        private int GetHeigherCardsCount(Dictionary<int,List<Card>> pills)
        {
            // Returns the greatest list length among keys 0 to Count-1. When every list is empty
            // this gives 0, and GetAvailableHintFor then returns null at once.
            int maxCount = 0;
            for (int i = 0; i < pills.Keys.Count; i++)
            {
                if(pills[i].Count>maxCount)
                {
                    maxCount = pills[i].Count;
                }
            }
            return maxCount;
        }
        #endregion
    }
}
