/*
 * Foundation pile that builds upward: when empty it takes only a Rest card, and after that
 * IsCanPut defers to the top card's IsCanDropIn, which on a foundation needs the same duration and
 * the next rank. Each added card becomes a child of the previous top card, so the stack forms a
 * chain in the hierarchy. When the count reaches GameOptions.cardsInSuit, onFillFoundation is
 * invoked.
 */
using Assets.Scripts.Extensions;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class FoundationElement : MonoBehaviour, IPillElement
    {
        public delegate void OnFillFoundation();
        public OnFillFoundation onFillFoundation;
        public SpriteRenderer foundationGlow;

        /// <summary>
        /// Ordered from bottom to top. GetCards returns this same list, so changes made through it
        /// change the pile.
        /// </summary>
        private List<Card> _foundationCards;

        private const float _Z_FACTOR = 0.1f;

        public PileTypeEnum PillType
        {
            get
            {
                return PileTypeEnum.Foundation;
            }
        }
        public Card GetLastCard
        {
            get
            {
                // Needs at least one card; IsCanPut checks CardsCount before reading it.
                return GetCards[CardsCount - 1];
            }
        }
        public Card GetFirstCard
        {
            get
            {
                return GetCards[0];
            }
        }
        public List<Card> GetCards
        {
            get
            {
                return _foundationCards;
            }

            private set
            {
                _foundationCards = value;
            }
        }
        public int CardsCount
        {
            get
            {
                return GetCards.Count;
            }
        }
        public bool IsFilled
        {
            get
            {
                return CardsCount == Singleton<GameOptions>.Instance.cardsInSuit;
            }
        }

        private void Awake()
        {
            GetCards = new List<Card>();
        }

        public void ClearPill()
        {
            for (int i = 0; i < GetCards.Count; i++)
            {
                Destroy(GetCards[i].gameObject);
            }

            GetCards.Clear();
        }

        public bool IsCanPut(Card card)
        {
            var openedCard = (CardsCount == 0) ? null : GetLastCard;

            bool isCanToPlaceEmpty = (openedCard == null && card.noteData.noteName == NoteEnum.Rest);
            bool isCanToLay = (openedCard != null && openedCard.IsCanDropIn(card));

            return isCanToPlaceEmpty || isCanToLay;
        }

        public void AddCard(Card cardForAdd)
        {
            ApplyCardInFoundation(cardForAdd);
            // CardsCount already includes the new card, so card n gets a z of -(n-1)*0.1 relative
            // to its parent card: the first gets 0 and the third gets -0.2.
            var localPosition = new Vector3(0, 0, -(CardsCount - 1) * _Z_FACTOR);
            cardForAdd.transform.localPosition = localPosition;
            cardForAdd.transform.localScale = Vector3.one;
        }

        public void RemoveCard(Card cardForRemoval)
        {
            GetCards.Remove(cardForRemoval);
        }

        /// <summary>
        /// Removal from the old pile comes first. The parent is chosen before Add, so CardsCount-1
        /// still points at the previous top card. The fill check follows Add, so it fires when the
        /// suit's last card arrives.
        /// </summary>
        private void ApplyCardInFoundation(Card card)
        {
            if (card.currentPill != null)
            {
                card.currentPill.RemoveCard(card);
            }

            var cardParent = (CardsCount == 0) ? transform : GetCards[CardsCount - 1].transform;

            card.transform.SetParent(cardParent);
            GetCards.Add(card);
            card.currentPill = this;

            if (IsFilled)
            {
                onFillFoundation();
            }
        }
    }
}
