/*
 * Creates cards from a prefab chosen by card type and from the sprite set selected by
 * currentCardGraphic. The suit number sets the NoteDurationEnum and picks the row of face sprites;
 * the rank sets the NoteEnum and picks the sprite within that row.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Model.Structures;

namespace Assets.Scripts.Model.Cards
{
    public class CardFactory : MonoBehaviour
    {
        public GameObject cardPrefab;
        public GameObject tutorialCardPrefab;
        public GameObject tutorialUICardPrefab;
        public List<CardGraphicStructure> cardGraphics;

        public int currentCardGraphic;

        public Card GetCard(int suit, int rank, CardTypeEnum cardType)
        {
            var newCard = Instantiate(CheckCardType(cardType)).GetComponent<Card>();
            var noteData = new NoteData((NoteEnum)rank, (NoteDurationEnum)suit);
            var cardFaceSprite = GetCardFaceSprite(noteData);
            // Every card built from the same set gets the same suit sprite.
            var cardSuitSprite = cardGraphics[currentCardGraphic].suitSprite;

            newCard.SetCardInfo(noteData, cardFaceSprite, cardSuitSprite);

            return newCard;
        }

        public void ChangeCards()
        {
            // XOR with 1 switches the set index between 0 and 1: 0 becomes 1 and 1 becomes 0.
            currentCardGraphic ^= 1;
        }

        private GameObject CheckCardType(CardTypeEnum cardType)
        {
            if (cardType == CardTypeEnum.card)
            {
                return cardPrefab;
            }

            // Any type other than card or tutorialCard gets the tutorial UI prefab.
            return (cardType == CardTypeEnum.tutorialCard) ? tutorialCardPrefab : tutorialUICardPrefab;
        }

        private Sprite GetCardFaceSprite(NoteData noteData)
        {
            var sprites = cardGraphics[currentCardGraphic].cards[(int)noteData.noteDuration].cardsSprites;

            // Ranks start at 1 here, so a rank of 1 reads sprite index 0.
            return sprites[((int)noteData.noteName) - 1];
        }
    } 
}
