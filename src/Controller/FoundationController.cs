/*
 * Manages the four foundation piles: finding one that accepts a card, placing a card with an
 * action record, and detecting the end of the game when every foundation reports itself filled.
 * AutoFillFoundation is a coroutine that, after the deck piles are merged, moves cards from the
 * table columns and the deck one at a time until both are empty, then calls the supplied callback.
 * IsAutoFilling and IsCanSkipFillingCard are public flags; the skip button sets the second one
 * only while auto-fill runs.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Extensions;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Structures;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controller {
    public class FoundationController : MonoBehaviour {
        public List<FoundationElement> foundations;
        public bool IsAutoFilling { get; private set; }
        public bool IsCanSkipFillingCard { get; private set; }

        [SerializeField] private Button _skipFillingButton;
        [SerializeField] private GameController _gameController;
        [SerializeField] private DeckController _deckController;
        [SerializeField] private TableController _tableController;
        [SerializeField] private ActionController _actionController;

        private MusicalInstrumentsController _musicalInstrumentsController;
        private GameOptions _gameOptions;
        /// <summary>
        /// Every loop here reads only the first four entries of foundations, so the list needs at
        /// least four elements.
        /// </summary>
        private const int _foundationsCount = 4;

        private void Awake() {
            _musicalInstrumentsController = FindObjectOfType<MusicalInstrumentsController>();
            // Flags are reset in Awake, while subscriptions wait for Start, where the options
            // singleton is read.
            IsAutoFilling = false;
            IsCanSkipFillingCard = false;
        }

        private void Start() {
            _gameOptions = Singleton<GameOptions>.Instance;
            SubscribeOnFillFoundations();
            SubscribeOnCardFilling();
        }

        public void ResetFoundationController() {
            ClearFoundations();
            IsAutoFilling = false;
            IsCanSkipFillingCard = false;
        }

        // Вернуть элемент, на который можно добавить карты
        public IPillElement GetAvailablePill(Card[] cards) {
            // Only a single card can go to a foundation. With one card, the first foundation in
            // list order that accepts it is returned, so earlier foundations win ties. The array
            // must hold at least one card.
            if (cards.Length > 1) {
                return null;
            }

            for (int i = 0; i < _foundationsCount; i++) {
                if (foundations[i].IsCanPut(cards[0])) {
                    return foundations[i];
                }
            }

            return null;
        }

        // добавляем в стопку столько карт, сколько возможно
        public void TryPutCardsToPill(Card[] cards, IPillElement pill) {
            if (!pill.IsCanPut(cards[0])) {
                return;
            }

            // The move is recorded with the action controller before the card is added, and only
            // the first card of the array is placed.
            _actionController.SaveChangingPillAction(cards, pill);
            pill.AddCard(cards[0]);
            _actionController.CheckEndGame();
        }

        // запускаем кроутину "автозаполнения"
        public void StartAutofilling(System.Action endComandAction) {
            StartCoroutine(AutoFillFoundation(endComandAction));
        }

        private void ClearFoundations() {
            for (int i = 0; i < _foundationsCount; i++) {
                foundations[i].ClearPill();
            }
        }

        private void SkipFillingCard() {
            // The skip request is ignored unless auto-fill is running.
            if (IsAutoFilling) {
                IsCanSkipFillingCard = true;
            }
        }

        private void SubscribeOnCardFilling() {
            _skipFillingButton.onClick.AddListener(SkipFillingCard);
        }

        private void SubscribeOnFillFoundations() {
            for (int i = 0; i < _foundationsCount; i++) {
                // Plain assignment, so any handler already set on a foundation is replaced.
                foundations[i].onFillFoundation = OnFillFoundation;
            }
        }

        private void OnFillFoundation() {
            if (IsEndGame()) {
                // A normal game shows the win, while a finished tutorial leaves through EndGame.
                if (_gameOptions.isNormalGame) {
                    _gameController.WinGame();
                } else {
                    _gameController.EndGame();
                }
            }
        }

        private bool IsEndGame() {
            for (int i = 0; i < _foundationsCount; i++) {
                if (!foundations[i].IsFilled) {
                    return false;
                }
            }

            return true;
        }

        // кроутина для автозаполнения
        private IEnumerator AutoFillFoundation(System.Action endComandAction) {
            // GetCards first moves open cards back into the closed pile, so this list holds every
            // deck card.
            List<Card> deckCards = _deckController.GetCards();
            List<ColumnStructure> tablePills = _tableController.pills;
            _musicalInstrumentsController.StopPlaying();

            IsAutoFilling = true;

            _deckController.deckUI.deckImage.sprite = _deckController.deckUI.hasNotPassesSprite;

            // Each round moves at most one card from the table and at most one from the deck, then
            // checks again.
            while (!_tableController.IsAllPillsEmpty() || _deckController.CardsCount > 0) {
                // сначала смотрим есть ли карты в таблице, если есть, то перемещаем их
                for (int i = 0; i < tablePills.Count; i++) {
                    TableElement tableElement = tablePills[i].tablePill;

                    // Empty columns are skipped, and the skip flag is cleared each time one is
                    // passed.
                    if (tableElement.CardsCount == 0) {
                        IsCanSkipFillingCard = false;
                        continue;
                    }

                    Card[] currentCards = {tableElement.GetLastCard};

                    IPillElement pill = GetAvailablePill(currentCards);

                    if (pill != null) {
                        // A card goes onto the last card of an occupied foundation, or onto the
                        // foundation itself when it is empty.
                        Vector3 newPos = pill.CardsCount == 0 ? (pill as FoundationElement).transform.position : pill.GetLastCard.transform.position;

                        _musicalInstrumentsController.SaveNoteForPlaying(currentCards[0]);

                        yield return StartCoroutine(currentCards[0].MoveCard(newPos, pill, -1f));
                        _musicalInstrumentsController.StopPlaying();
                        IsCanSkipFillingCard = false;

                        // Stops after one table card so the scan starts again from the first
                        // column next round.
                        break;
                    }
                }

                for (int i = 0; i < deckCards.Count; i++) {
                    Card[] currentCards = {deckCards[i]};

                    IPillElement pill = GetAvailablePill(currentCards);

                    if (pill != null) {
                        deckCards[i].RotateCard(0, false);
                        // Deck cards always target the foundation's own position, whatever it
                        // already holds.
                        Vector3 newPos = (pill as FoundationElement).transform.position;

                        _musicalInstrumentsController.SaveNoteForPlaying(currentCards[0]);

                        yield return StartCoroutine(currentCards[0].MoveCard(newPos, pill, -1f));
                        _musicalInstrumentsController.StopPlaying();
                        IsCanSkipFillingCard = false;
                        // The card is removed from the list before breaking out, so the index
                        // shift cannot skip another card.
                        deckCards.RemoveAt(i);

                        break;
                    }
                }

                IsCanSkipFillingCard = false;
            }

            endComandAction();
        }
    }
}
