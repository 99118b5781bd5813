/*
 * Base for undoable moves: a type tag plus an undo that reports completion through a callback.
 */
using Assets.Scripts.Model.Enums;

using System;

namespace Assets.Scripts.Model
{
    public abstract class BaseAction
    {
        public ActionTypeEnum actionType;

        public abstract void UndoAction(Action endAction);
    }
}
