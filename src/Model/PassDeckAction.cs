/*
 * Undoes a deck pass by passing the deck backwards through the DeckController found at
 * construction, which also receives the completion callback.
 */
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Enums;

using System;

using UnityEngine;

namespace Assets.Scripts.Model
{
public class PassDeckAction : BaseAction {

    private DeckController _deckController;

    public PassDeckAction()
    {
        actionType = ActionTypeEnum.PassingDeck;
        _deckController = GameObject.FindObjectOfType<DeckController>();
    }

public override void UndoAction(Action endAction)
    {
        _deckController.PassTheDeck(PassingEnum.Previouse, endAction);
    }
}
}
