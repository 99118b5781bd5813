/*
 * Command that gives the deck's cards to the table controller for shuffling, only while the deck
 * controller allows passing. It stays executing until the table controller calls EndComand.
 */
using Assets.Scripts.Controller;
using UnityEngine;

namespace Assets.Scripts.Model.Comand
{
    public class ShuffleComand : BaseComand
    {
        private TableController _tableController;
        private DeckController _deckController;

        public ShuffleComand()
        {
            _deckController = Object.FindObjectOfType<DeckController>();
            _tableController = Object.FindObjectOfType<TableController>();
        }

        public override bool IsExecuting { get; protected set; }

        public override void Execute()
        {
            // When passing is not allowed, nothing happens and IsExecuting is left as it was.
            if (_deckController.IsCanPass)
            {
                IsExecuting = true;
                _tableController.StartShuffling(_deckController.GetCards(), EndComand);
            }
        }

        protected override void EndComand()
        {
            IsExecuting = false;
        }
    }
}
