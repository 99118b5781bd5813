/*
 * Undoes the reveal of a card by turning it 180 degrees back to closed.
 */
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;

using System;

namespace Assets.Scripts.Model
{
public class RotateCardAction : BaseAction {

    private Card _targetCard;

    public RotateCardAction(Card card)
    {
        _targetCard = card;
    }

    public override void UndoAction(Action endAction)    {
        
        // The callback is never invoked, so a null one is accepted.
        _targetCard.RotateCard(180, false);
    }
}
}
