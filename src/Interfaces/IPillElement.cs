/*
 * Contract for a card pile: reports its type and cards, adds, removes and clears cards, and
 * decides whether a card may be placed.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;


namespace Assets.Scripts.Interfaces
{
    public interface IPillElement
    {
        PileTypeEnum PillType { get; }
        List<Card> GetCards { get; }
        Card GetLastCard { get; }
        Card GetFirstCard { get; }
        int CardsCount { get; }
        void AddCard(Card card);
        void RemoveCard(Card card);
        void ClearPill();
        bool IsCanPut(Card card);
    }
}
