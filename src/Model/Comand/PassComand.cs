/*
 * Command that moves the deck on to its next card, but only when the deck controller allows a pass
 * and still has cards. It stays executing until the pass calls back.
 */
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Comand;
using Assets.Scripts.Model.Enums;
using UnityEngine;

namespace Assets.Scripts.Model.Comand
{
    public class PassComand : BaseComand
    {
        private DeckController _deckController;
        private ActionController _actionController;

        public PassComand()
        {
            _deckController = Object.FindObjectOfType<DeckController>();
            _actionController = Object.FindObjectOfType<ActionController>();
        }

        public override bool IsExecuting { get; protected set; }

        public override void Execute()
        {
            // When either check fails, nothing happens and IsExecuting stays unchanged.
            if (_deckController.IsCanPass && _deckController.CardsCount > 0)
            {
                IsExecuting = true;
                // The pass is recorded before PassTheDeck is called; EndComand is given as the
                // callback that clears IsExecuting.
                _actionController.SavePassDeckAction();
                _deckController.PassTheDeck(PassingEnum.Next, EndComand);
            }
        }

        protected override void EndComand()
        {
            IsExecuting = false;
        }
    }
}
