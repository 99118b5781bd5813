/*
 * Runs the stock pile for a solitaire game, with a closed pile (deckPill) and an open pile
 * (deckOpenedPill). PrepareDeck fills, shuffles and deals the cards to the table through
 * TableController. PassTheDeck then moves cards between the two piles one command at a time. The
 * completion callback is stored in _endComandAction and fired from EndPassingDeck once a move
 * ends, which may be after an animation coroutine. _currentPass counts passes through the closed
 * pile, drives the deck sprite, and is also read by the pass-limit properties.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Extensions;
using Assets.Scripts.Manager;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Controller {
    public class DeckController : MonoBehaviour {
        public int CardsCount {
            get { return deckPill.CardsCount + deckOpenedPill.CardsCount; }
        }

        /// <summary>
        /// True while fewer than two passes are counted, so with _currentPass at 0 or 1 it returns
        /// true and at 2 it returns false.
        /// </summary>
        public bool IsCanPassWholeDeck {
            get { return _currentPass < 2; }
        }

        public bool IsCanPass {
            get { return _currentPass < _gameOptions.passesCount; }
        }

        public DeckElelemt deckPill;
        public DeckOpenedElement deckOpenedPill;
        public DeckUI deckUI;

        [SerializeField] private UnityEvent onClickEvetn;
        [SerializeField] private CardFactory _cardFactory;
        [SerializeField] private TableController _tableController;
        [SerializeField] private TutorialTurnController _tutorialTurnController;
        [SerializeField] private GameFieldController _gameFieldController;

        private GameOptions _gameOptions;
        private System.Action _endComandAction;
        private int _currentPass;
        private const float _SPEED = 0.1f;
        private const float _ROTATE_CARD_TIME = 0.3f;

        private void Start() {
            _gameOptions = Singleton<GameOptions>.Instance;
        }

        private void Update() {
            // Checked every frame, so the empty-deck sprite appears as soon as both piles run out,
            // whichever code emptied them.
            if (CardsCount == 0) {
                deckUI.deckImage.sprite = deckUI.hasNotPassesSprite;
            }
        }

        // очищаем карты на колоде
        public void ClearPill() {
            deckOpenedPill.ClearPill();
            deckPill.ClearPill();
        }

        // подготовка колоды перед началом игры
        public IEnumerator PrepareDeck(System.Action endComandAction) {
            // The pass counter is reset before filling so a new game starts at pass 0 even after a
            // restart.
            _currentPass = 0;
            FillDeck();
            deckPill.Shuffle();
            yield return StartCoroutine(_tableController.PrepareTable(deckPill.GetCards));
            // Unpausing only after the table coroutine finishes keeps PassTheDeck from acting
            // during the deal, since it returns early while paused.
            _gameFieldController.IsPaused = false;
            endComandAction();
        }

        public void ReturnCardToOpenedDeck(Card card) {
            deckOpenedPill.AddCard(card);
        }

        public void DeckOnClick() {
            if (_tutorialTurnController.IsCanMakeTurn(null)) {
                onClickEvetn.Invoke();
            }
        }

        // "протяжка" карт
        public void PassTheDeck(PassingEnum direction, System.Action endComandAction) {
            // The callback still runs when paused, so the caller's command finishes instead of
            // waiting forever.
            if (_gameFieldController.IsPaused) {
                endComandAction();
                return;
            }

            bool isNextPassCard = direction == PassingEnum.Next;
            // Kept in a field because OpenCard completes later inside a coroutine and
            // EndPassingDeck needs the callback then.
            _endComandAction = endComandAction; // сохраняем действие завершения команды в переменную контроллера
            if (isNextPassCard && deckPill.CardsCount > 0) {
                // Opening the last closed card counts as a finished pass, e.g. one card left at
                // pass 0 makes _currentPass 1 before the card moves.
                if (deckPill.CardsCount == 1) {
                    _currentPass++;
                    deckUI.SetDeckSprite(_currentPass);
                }

                StartCoroutine(OpenCard(deckPill.GetFirstCard));
            } else if (isNextPassCard && deckPill.CardsCount == 0) {
                HideOpenedCards();
            } else if (!isNextPassCard && deckOpenedPill.CardsCount > 0) {
                // Stepping back into an empty closed pile undoes the pass counted when that pile
                // was emptied.
                if (deckPill.CardsCount == 0) {
                    _currentPass--;
                    deckUI.SetDeckSprite(_currentPass);
                }

                deckPill.AddCard(deckOpenedPill.GetFirstCard);
                EndPassingDeck();
            } else if (!isNextPassCard && deckOpenedPill.CardsCount == 0) {
                // Stepping back with nothing open moves every closed card to the open pile.
                OpenDeckCards();
            }
        }

        // собираем карты с колоды для автозаполнения
        public List<Card> GetCards() {
            var openedCards = deckOpenedPill.GetCards;

            // The count is taken before the loop so the loop length stays fixed even if the open
            // list changes as cards are added elsewhere.
            var countOpenedCards = openedCards.Count;
            for (int i = 0; i < countOpenedCards; i++) {
                deckPill.AddCard(openedCards[i]);
            }

            // Cleared after copying so the same cards are not held by both piles.
            deckOpenedPill.ClearPill();

            return deckPill.GetCards;
        }

        private void EndPassingDeck() {
            // In tutorial mode the tutorial controller is told the turn may end before the command
            // callback runs.
            if (!_gameOptions.isNormalGame) {
                _tutorialTurnController.IsCanEndTurn(null);
            }

            if (_endComandAction != null) {
                _endComandAction();
            }
        }

        private void HideOpenedCards() {
            // Fixed before the loop so it runs once for each card that was open when the loop
            // began.
            int openedCardsCount = deckOpenedPill.CardsCount;
            for (int i = 0; i < openedCardsCount; i++) {
                deckPill.AddCard(deckOpenedPill.GetFirstCard);
            }

            EndPassingDeck();
        }

        private void OpenDeckCards() {
            int deckCardsCount = deckPill.CardsCount;
            for (int i = 0; i < deckCardsCount; i++) {
                deckOpenedPill.AddCard(deckPill.GetFirstCard);
            }

            EndPassingDeck();
        }

        // Заполняем колоду карт
        private void FillDeck() {
            for (int i = 0; i < _gameOptions.suitsCount; i++) {
                // Ranks start at 1 and suits at 0, so 4 suits with 13 cards in each gives 52
                // cards.
                for (int j = 1; j <= _gameOptions.cardsInSuit; j++) {
                    deckPill.AddCard(_cardFactory.GetCard(i, j, CardTypeEnum.card));
                }
            }
        }

        private IEnumerator OpenCard(Card card) {
            // The card lands on the open pile's own position when it is empty, otherwise on the
            // position of its first card.
            Vector3 newPos = deckOpenedPill.CardsCount == 0 ? deckOpenedPill.transform.position : deckOpenedPill.GetFirstCard.transform.position;
            card.RotateCard(0, false);
            yield return StartCoroutine(card.MoveCard(newPos, deckOpenedPill, _SPEED));
            EndPassingDeck();
        }
    }
}
