/*
 * A table pile that keeps its cards in a list and parents each new card's transform under the
 * previous card, so every position is a local offset from the card above. Only a FourNoteChord
 * card may start an empty pile; after that, the last card's IsCanDropIn decides. Adding a card
 * first detaches it from its old pile through that pile's RemoveCard, then parents and lists it,
 * then lays out the pile. Removing a card re-lays out the pile and turns the new last card face up
 * if it was closed.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Interfaces;


namespace Assets.Scripts.Model
{
    public class TableElement : MonoBehaviour, IPillElement
    {
        public PileTypeEnum PillType
        {
            get { return PileTypeEnum.Table; }
        }

        public int CardsCount
        {
            get { return GetCards.Count; }
        }

        public List<Card> GetCards { get; private set; }

        public Card GetLastCard
        {
            // Requires at least one card; AddCard checks CardsCount before reading it.
            get { return GetCards[CardsCount - 1]; }
        }

        public Card GetFirstCard
        {
            get { return GetCards[0]; }
        }

        public SpriteRenderer tableGlow;

        private float _optimalFactor;

        private const float _MAX_CARDS_IN_PILL = 18f;
        private const float _DESIGN_FACTOR = 0.65f;
        private const float _DEFAULT_YPOS = -0.875f;
        private const float _YPOS = -3.5f;
        private const float _ZPOS = -1f;


        private void Awake()
        {
            GetCards = new List<Card>();
        }

        private void Start()
        {
            // Combines the fixed -3.5 base with the shared screen factor; until Start runs the
            // value is zero.
            _optimalFactor = _YPOS + Singleton<GameOptions>.Instance.screenFactor;
        }
        
        public void ClearPill()
        {
            for (int i = 0; i < GetCards.Count; i++)
            {
                Destroy(GetCards[i].gameObject);
            }

            // Unity destroys objects at the end of the frame, so the list is cleared here to make
            // the pile empty at once.
            GetCards.Clear();
        }

        public bool IsCanPut(Card card)
        {
            Card lastCardInCurrentPill = CardsCount == 0 ? null : GetCards[CardsCount - 1];
            bool isTableHasNoCardAndDropInCardIsFourNoteChord = lastCardInCurrentPill == null && card.noteData.noteName == NoteEnum.FourNoteChord;
            bool isIntervalRule = lastCardInCurrentPill != null && lastCardInCurrentPill.IsCanDropIn(card);

            // Example: on an empty pile only a FourNoteChord passes; on a non-empty pile the note
            // kind no longer matters and the last card's rule decides.
            return isTableHasNoCardAndDropInCardIsFourNoteChord || isIntervalRule;
        }

        public void AddCard(Card cardForAdd)
        {
            // Both the incoming card and the current last card stop shaking before the move.
            cardForAdd.StopShake();

            if (CardsCount > 0)
            {
                GetLastCard.StopShake();
            }

            if (cardForAdd.currentPill != null)
            {
                // Detaching comes first, so when the source is another table pile it re-lays out
                // and flips open its new last card before this card is re-parented.
                cardForAdd.currentPill.RemoveCard(cardForAdd);
            }

            ApplyCardInTable(cardForAdd);

            SetCardsPos();
        }

        public void RemoveCard(Card cardForRemoval)
        {
            GetCards.Remove(cardForRemoval);
            SetCardsPos();

            if (CardsCount > 0)
            {
                // Turning up the exposed card keeps the pile's top card open after a move.
                OpenLastCard();
            }
        }

        public bool IsOpenAllCards()
        {
            for (int i = 0; i < GetCards.Count; i++)
            {
                if(GetCards[i].isOpen == false)
                {
                    return false;
                }
            }

            return true;
        }

        private void OpenLastCard()
        {
            Card openedCard = GetCards[CardsCount - 1];

            if (openedCard.isOpen == false)
            {
                openedCard.RotateCard(0, true);
            }
        }

        private void ApplyCardInTable(Card card)
        {
            // Parent is the pile itself for the first card, else the current last card, so each
            // card inherits the offset of the one above it.
            Transform cardTransform = CardsCount == 0 ? transform : GetCards[CardsCount - 1].transform;

            card.transform.SetParent(cardTransform);
            
            GetCards.Add(card);
            card.currentPill = this;
            card.transform.localScale = Vector3.one;
            GetLastCard.ChangeSortingLayer("Card");
            card.ChangeSortingLayer("Card");
        }

        private void SetCardsPos()
        {
            Vector3 newPos = Vector3.zero;

            // With exactly one card it sits at the parent's origin, offset only on z; with zero
            // cards nothing is placed, since the loop starts at index 1.
            if(GetCards.Count - 1 == 0)
            {
                newPos = new Vector3(0, 0, _ZPOS);
                GetCards[0].transform.localPosition = newPos;
                return;
            }

            float yPosCoef = 0;

            for (int i = 1; i < CardsCount; i++)
            {
                bool isCardOpen = GetCards[i - 1].isOpen;

                // Spacing depends on whether the card above is open: open uses the count-dependent
                // value, closed uses the fixed -0.875.
                yPosCoef = isCardOpen ? CalculateCardYPos() : _DEFAULT_YPOS;
                newPos = new Vector3(0, yPosCoef, _ZPOS);
                GetCards[i].transform.localPosition = newPos;
            }
        }

        private float CalculateCardYPos()
        {
            // Float division because the constant is float. Example with _optimalFactor -3.5 and 5
            // cards: (1 - 6/18) * -3.5 = -2.333, plus -3.5 / 0.65 = -5.385, giving -7.718; at 17
            // cards the first term becomes 0, so spacing shrinks as the pile grows.
            float coefNumber = (1 - (CardsCount + 1) / _MAX_CARDS_IN_PILL) * _optimalFactor;
            float coefScreenPart = _optimalFactor / _DESIGN_FACTOR;

            return  coefNumber + coefScreenPart;
        }
    }
}
