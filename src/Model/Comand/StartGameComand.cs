/*
 * Command that starts a new game once the solitaire tutorial is complete: it resets the recorded
 * actions, clears the field and prepares a new one, then ends when preparation calls back.
 */
using Assets.Scripts.Controller;
using UnityEngine;
using Assets.Scripts.Extensions;

namespace Assets.Scripts.Model.Comand
{
    public class StartGameComand : BaseComand
    {
        private GameFieldController _gameFieldController;
        private ActionController _actionController;

        public StartGameComand()
        {
            _gameFieldController = Object.FindObjectOfType<GameFieldController>();
            _actionController = Object.FindObjectOfType<ActionController>();
        }

        public override bool IsExecuting { get; protected set; }

        public override void Execute()
        {
            IsExecuting = true;

            // The reset and the clear run before PrepareGameField, so the new deal starts from an
            // empty field. While the tutorial is incomplete, the command ends at once and leaves
            // the field untouched.
            if (Singleton<PlayerDataController>.Instance.PlayerData.isSolitaireTutorialComplete)
            {
                _actionController.ResetActionController();
                _gameFieldController.ClearGameField();
                _gameFieldController.PrepareGameField(EndComand);
            }
            else
            {
                EndComand();
            }
        }

        protected override void EndComand()
        {
            IsExecuting = false;
        }
    }
}
