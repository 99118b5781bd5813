/*
 * Describes a suggested move: the cards to move, the target pile, and the image on that pile to
 * highlight.
 */
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Interfaces;
using UnityEngine.UI;
using Assets.Scripts.Model.Cards;

namespace Assets.Scripts.Model.Data
{
    public class Hint
    {
        public Card[] hintCards;
        public IPillElement newPill;
        public Image pillImage;
        public Image lastCardImage;
        public int hintDisplaingCount;

        public Hint(Card[] cards, IPillElement newPill)
        {
            hintCards = cards;
            this.newPill = newPill;

            // An empty target highlights the pile's own image; otherwise the glow image of its
            // last card is used. Only one of pillImage and lastCardImage is set.
            if (newPill.CardsCount == 0)
            {
                pillImage = GetPillSprite();
            }
            else
            {
                lastCardImage = newPill.GetLastCard.cardGlowSprite;
            }
        }

        /// <summary>
        /// Hints count as similar when their first cards share both name and duration; target piles
        /// and the other cards are not compared.
        /// </summary>
        public bool IsSimilar(Hint secondHint)
        {
            NoteData firstCardData = hintCards[0].noteData;
            NoteData secondCardData = secondHint.hintCards[0].noteData;

            return firstCardData.noteName == secondCardData.noteName && firstCardData.noteDuration == secondCardData.noteDuration;
        }

        /// <summary>
        /// Returns the Image on the first child of a foundation or table pile, and null for any
        /// other pile type.
        /// </summary>
        private Image GetPillSprite()
        {
            switch (newPill.PillType)
            {
                case PileTypeEnum.Foundation:
                    return (newPill as FoundationElement).transform.GetChild(0).GetComponent<Image>();
                case PileTypeEnum.Table:
                    return (newPill as TableElement).transform.GetChild(0).GetComponent<Image>();
                default:
                    return null;
            }
        }
    }
}
