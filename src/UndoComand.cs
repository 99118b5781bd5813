/*
 * Command that asks the action controller to undo an action and stays marked as executing until
 * the controller calls EndComand.
 */
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Comand;
using UnityEngine;

public class UndoComand : BaseComand
{
    private ActionController _actionController;

    public UndoComand()
    {
        _actionController = Object.FindObjectOfType<ActionController>();
    }

    public override bool IsExecuting { get; protected set; }

    public override void Execute()
    {
        IsExecuting = true;
        _actionController.UndoAction(EndComand);
    }

    protected override void EndComand()
    {
        IsExecuting = false;
    }
}
