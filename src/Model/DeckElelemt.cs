/*
 * Face-down deck pile, kept as a linked list with new cards added at the front, so GetFirstCard is
 * the newest card and GetLastCard the oldest. Adding a card detaches it from its previous pile,
 * places it at the deck's origin and closes it. IsCanPut refuses every card. Shuffle reorders the
 * cards at random and applies each one to the deck again.
 */
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class DeckElelemt : MonoBehaviour, IPillElement
    {
        private LinkedList<Card> _cardsInDeck;

        public PileTypeEnum PillType
        {
            get
            {
                return PileTypeEnum.Deck;
            }
        }
        public Card GetLastCard
        {
            get
            {
                // An empty list has no Last node, so this fails when the deck is empty.
                return _cardsInDeck.Last.Value;
            }
        }
        public Card GetFirstCard
        {
            get
            {
                return _cardsInDeck.First.Value;
            }
        }
        public List<Card> GetCards
        {
            get
            {
                return _cardsInDeck.ToList();
            }
        }
        public int CardsCount
        {
            get
            {
                return _cardsInDeck.Count;
            }
        }

        private void Awake()
        {
            _cardsInDeck = new LinkedList<Card>();
        }

        public void AddCard(Card card)
        {
            ApplyCardInDeck(card);
            _cardsInDeck.AddFirst(card);
        }

        public void ClearPill()
        {
            // Each card object is destroyed as it is removed.
            while (_cardsInDeck.Count != 0)
            {
                Destroy(_cardsInDeck.First.Value.gameObject);
                _cardsInDeck.RemoveFirst();
            }
        }

        public void RemoveCard(Card card)
        {
            _cardsInDeck.Remove(card);
        }

        public bool IsCanPut(Card card)
        {
            return false;
        }

        /// <summary>
        /// Fisher–Yates shuffle on a copy: for n from count-1 down to 1, slot n swaps with a random
        /// index from 0 to n. With 3 cards, slot 2 swaps with 0 to 2, then slot 1 swaps with 0 to
        /// 1.
        /// </summary>
        public void Shuffle()
        {
            var checkingNodeList = _cardsInDeck.ToList();
            var rnd = new System.Random();
            int n = _cardsInDeck.Count;

            while (n > 1)
            {
                n--;
                int k = rnd.Next(n + 1);
                var value = checkingNodeList[k];
                checkingNodeList[k] = checkingNodeList[n];
                checkingNodeList[n] = value;
            }

            // The list is cleared first, so the RemoveCard call inside ApplyCardInDeck finds
            // nothing. AddFirst then stores the cards in the reverse of the shuffled order.
            _cardsInDeck.Clear();

            foreach (var card in checkingNodeList)
            {
                ApplyCardInDeck(card);
                _cardsInDeck.AddFirst(card);
            }
        }

        /// <summary>
        /// The card leaves its previous pile before this one claims it, so it is never listed in
        /// two piles. 180 closes the card; a card that is already closed is left as it is.
        /// </summary>
        private void ApplyCardInDeck(Card card)
        {
            if (card.currentPill != null)
            {
                card.currentPill.RemoveCard(card);
            }

            card.currentPill = this;
            card.transform.SetParent(transform);
            card.transform.localPosition = Vector3.zero;
            card.transform.localScale = Vector3.one;
            card.RotateCard(180);
        }
    }
}
