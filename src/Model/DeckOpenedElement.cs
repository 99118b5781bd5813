/*
 * Pile of opened deck cards, kept as a linked list with new cards at the front, so GetFirstCard is
 * the newest. Adding a card detaches it from its old pile, places each new card one unit further
 * along negative z, and opens it if it is closed. IsCanPut refuses every card.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;

namespace Assets.Scripts.Model
{
    public class DeckOpenedElement : MonoBehaviour, IPillElement
    {
        private LinkedList<Card> _openedCards;

        public PileTypeEnum PillType
        {
            get
            {
                return PileTypeEnum.OpenedDeck;
            }
        }
        public Card GetLastCard
        {
            get
            {
                // Like GetFirstCard, this fails when the pile is empty.
                return _openedCards.Last.Value;
            }
        }
        public Card GetFirstCard
        {
            get
            {
                return _openedCards.First.Value;
            }
        }
        public List<Card> GetCards
        {
            get
            {
                return _openedCards.ToList();
            }
        }
        public int CardsCount
        {
            get
            {
                return _openedCards.Count;
            }
        }

        private void Awake()
        {
            _openedCards = new LinkedList<Card>();
        }

        public void AddCard(Card card)
        {
            if (card.currentPill != null)
            {
                card.currentPill.RemoveCard(card);
            }

            ApplyCardInPill(card);
            _openedCards.AddFirst(card);
        }

        public void ClearPill()
        {
            while (_openedCards.Count != 0)
            {
                Destroy(_openedCards.First.Value.gameObject);
                _openedCards.RemoveFirst();
            }
        }

        public bool IsCanPut(Card card)
        {
            return false;
        }

        /// <summary>
        /// Cards that are not in the pile are ignored, so callers may call this without checking
        /// first.
        /// </summary>
        public void RemoveCard(Card card)
        {
            if (!_openedCards.Contains(card))
            {
                return;
            }

            _openedCards.Remove(card);
        }

        /// <summary>
        /// Same removal and same guard as RemoveCard.
        /// </summary>
        public void RemoveCardWithoutPassing(Card card)
        {
            if (!_openedCards.Contains(card))
            {
                return;
            }

            _openedCards.Remove(card);
        }

        private void ApplyCardInPill(Card card)
        {
            card.transform.SetParent(transform);
            // CardsCount is read before AddFirst, so the first card sits at z 0, the second at -1
            // and the third at -2.
            card.transform.localPosition = new Vector3(0, 0, -CardsCount);
            card.transform.localScale = Vector3.one;
            card.currentPill = this;

            // Only closed cards are turned; RotateCard(0) opens the card.
            if (!card.isOpen)
            {
                card.RotateCard(0);
            }
        }
    }
}
