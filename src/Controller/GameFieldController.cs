/*
 * Routes card drops and automatic placement to the deck, table and foundation controllers assigned
 * in the inspector, and passes field setup and cleanup on to them. A drag names its target pile.
 * One-argument placement searches for a pile itself, trying the foundation before the table.
 */
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using System;
using UnityEngine;

namespace Assets.Scripts.Controller
{
    public class GameFieldController : MonoBehaviour
    {
        [SerializeField]
        private DeckController _deckController;
        [SerializeField]
        private TableController _tableController;
        [SerializeField]
        private FoundationController _foundationController;

        public bool IsPaused { get; set; }

        public void PrepareGameField(Action endComandAction)
        {
            // Deck preparation runs as a coroutine on this component, and the callback is handed
            // on rather than called here.
            StartCoroutine(_deckController.PrepareDeck(endComandAction));
        }

        public void ClearGameField()
        {
            _deckController.ClearPill();
            _tableController.ClearTable();
            _foundationController.ResetFoundationController();
        }

        public void PutCardsOnPill(Card[] draggedCards, IPillElement pill)
        {
            // Nothing can be dropped onto the deck. Dropping a stack back onto the pile its first
            // card came from does nothing.
            if (pill.PillType == PileTypeEnum.Deck || draggedCards[0].currentPill == pill)
                return;

            if (pill.PillType == PileTypeEnum.Foundation)
                _foundationController.TryPutCardsToPill(draggedCards, pill);
            else if (pill.PillType == PileTypeEnum.Table)
                _tableController.TryPutCardsToPill(draggedCards, pill);
        }

        public void TryPutCardsOnPill(Card[] cardsForPut)
        {
            // Because the foundation is tried first, a card that fits both a foundation pile and a
            // table column goes to the foundation.
            IPillElement availablePill = _foundationController.GetAvailablePill(cardsForPut);
            if (availablePill != null)
                _foundationController.TryPutCardsToPill(cardsForPut, availablePill);
            else
            {
                // Only the first card of the stack is used to find a table column.
                availablePill = _tableController.GetAvailablePill(cardsForPut[0]);
                if (availablePill != null)
                    _tableController.TryPutCardsToPill(cardsForPut, availablePill);
            }
        }
    }
}
