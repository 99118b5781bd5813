/*
 * Records a move of one or more cards between piles, so the move can be undone, and notes whether
 * it earns score. It must be built before the cards leave their pile, because it reads the source
 * pile from the first card and counts the moved cards as still in it.
 */
using Assets.Scripts.Controller;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;

using System;

using UnityEngine;

namespace Assets.Scripts.Model
{
public class ChangingPillAction : BaseAction {

    public bool IsIncreaseScore { get; private set; }

    private Card[] _targetCards;
    private BaseAction openCardAction;
    private IPillElement _previousPill;

    /// <summary>
    /// when card was moved from some pile with this card - many cards can be moved,
    /// in this case - some action push in moves list, and few cards creates.
    /// </summary>
    public ChangingPillAction(Card[] targetCards, IPillElement newPill) {
        actionType = ActionTypeEnum.ChangingPill;
        _targetCards = targetCards;
        _previousPill = targetCards[0].currentPill;
        if (_previousPill.PillType == PileTypeEnum.Table)
        {
            CheckOnOpenAction(targetCards.Length);
        }
        if (!IsIncreaseScore)
        {
            IsIncreaseScore = IsNeedIncreaseScore(newPill);
        }
    }

    public override void UndoAction(Action endAction) {

        // The revealed card is turned back first. RotateCardAction ignores its callback, so
        // passing null is accepted.
        if (openCardAction != null)
            openCardAction.UndoAction(null);

        for (int i = 0; i < _targetCards.Length; i++)
        {
            // Cards taken from the opened deck go back through DeckController, and only the first
            // one goes back because the loop breaks.
            if (_previousPill.PillType == PileTypeEnum.OpenedDeck)
            {
                GameObject.FindObjectOfType<DeckController>().ReturnCardToOpenedDeck(_targetCards[0]);
                break;
            }
            else
                _previousPill.AddCard(_targetCards[i]);
        }
        // Invoked without a null check, so callers must pass a callback.
        endAction();
    }

    /// <summary>
    /// Finds the card just beneath the moved stack in a table pile. If that card is face down, the
    /// move reveals it, so an undo must turn it back and the move scores. Example: moving 2 of 5
    /// cards checks index 5 - 2 - 1 = 2; moving all the cards leaves nothing beneath.
    /// </summary>
    private void CheckOnOpenAction(int targetCardsCount)
    {
        if(_previousPill is TableElement)
        {
            var tableElement = _previousPill as TableElement;
            if (tableElement.CardsCount == targetCardsCount)
                return;  
            var cardIndex = tableElement.CardsCount - targetCardsCount - 1;
            var cardBehindPile = tableElement.GetCards[cardIndex];
            if (!cardBehindPile.isOpen)
            {
                openCardAction = new RotateCardAction(cardBehindPile);
                IsIncreaseScore = true;
            }
        }
    }

    private bool IsNeedIncreaseScore(IPillElement newPill)
    {
        bool fromOpenedDeck = _previousPill.PillType == PileTypeEnum.OpenedDeck;
        bool toFundation = newPill.PillType == PileTypeEnum.Foundation;
        bool fromFoundation = _previousPill.PillType == PileTypeEnum.Foundation;

        // && binds tighter than ||. Any move from the opened deck scores, and a move to a
        // foundation scores unless it came from a foundation.
        return fromOpenedDeck || toFundation && !fromFoundation;
    }
}
}
