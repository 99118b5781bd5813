/*
 * Command that starts autofilling through the foundation controller and stays marked as executing
 * until the controller calls EndComand back.
 */
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Comand;
using UnityEngine;

namespace Assets.Scripts.Model.Comand
{
    public class AutoFillComand : BaseComand
    {
        private FoundationController _foundationController;

        public AutoFillComand()
        {
            // The lookup runs once, when the command is created, so the controller has to be in
            // the scene by then.
            _foundationController = Object.FindObjectOfType<FoundationController>();
        }

        public override bool IsExecuting { get; protected set; }

        public override void Execute()
        {
            IsExecuting = true;
            _foundationController.StartAutofilling(EndComand);
        }

        protected override void EndComand()
        {
            IsExecuting = false;
        }
    }
}
