/*
 * Manages the table columns. It deals the opening layout, reports the state of the columns, places
 * cards on a column that accepts them, and swaps the faces of closed column cards with deck cards.
 * Each ColumnStructure pairs a TableElement with the number of cards it receives in the opening
 * deal. A successful placement is recorded through ActionController before the cards are added,
 * and an end-of-game check follows. Card movements are coroutines run at _MOVING_SPEED.
 */
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Structures;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controller
{
    public class TableController : MonoBehaviour
    {
        public List<ColumnStructure> pills;

        [SerializeField]
        private ActionController _actionController;
        [SerializeField]
        private HintContonroller _hintContonroller;

        /// <summary>
        /// Passed to Card.MoveCard as the speed of every table animation.
        /// </summary>
        private const float _MOVING_SPEED = 0.1f;

        public void ClearTable()
        {
            for (int i = 0; i < pills.Count; i++)
                pills[i].tablePill.ClearPill();
        }

        /// <summary>
        /// Deals from the front of the list and removes each dealt card, so the caller's list
        /// shrinks by the sum of all maxInitialCardInPill values and must hold at least that many.
        /// For example, columns of 1, 2 and 3 take six cards.
        /// </summary>
        public IEnumerator PrepareTable(List<Card> cards)
        {
            Card card = null;
            int maxCardInPill = 1;

            for (int i = 0; i < pills.Count; i++)
            {
                TableElement tablePill = pills[i].tablePill;
                maxCardInPill = pills[i].maxInitialCardInPill;

                for (int j = 0; j < maxCardInPill; j++)
                {
                    card = cards[0];
                    cards.RemoveAt(0);
                    card.currentPill.RemoveCard(card);

                    // The target is the column's own position when it is empty, otherwise the
                    // position of its last card.
                    if (tablePill.CardsCount == 0)
                        StartCoroutine(card.MoveCard(tablePill.transform.position, tablePill, _MOVING_SPEED));
                    else
                        StartCoroutine(card.MoveCard(tablePill.GetLastCard.transform.position, tablePill, _MOVING_SPEED));

                    // Waiting one frame between cards staggers the deal animation.
                    yield return new WaitForEndOfFrame();
                    card.isOpen = false;
                }
                // This call runs once per column, after the inner loop, so it affects only the
                // last card dealt to that column.
                card.RotateCard(0, true);
            }
            // Hints start only after every column has been dealt.
            _hintContonroller.StartHint();

            yield return null;
        }

        /// <summary>
        /// Returns the first column in list order that accepts the card, or null if none does.
        /// </summary>
        public IPillElement GetAvailablePill(Card card)
        {
            for (int i = 0; i < pills.Count; i++)
            {
                if (pills[i].tablePill.IsCanPut(card))
                    return pills[i].tablePill;
            }
            return null;
        }

        public void TryPutCardsToPill(Card[] cards, IPillElement pill)
        {
            // Only the first card of the stack is checked against the column.
            if (!pill.IsCanPut(cards[0]))
                return;

            _actionController.SaveChangingPillAction(cards, pill);
            AddCardsToPill(cards, pill);
            _actionController.CheckEndGame();
        }

        /// <summary>
        /// True only if every column reports all its cards open. An empty column list also gives
        /// true.
        /// </summary>
        public bool IsCanStartAutoFilling()
        {
            for (int i = 0; i < pills.Count; i++)
            {
                if (!pills[i].tablePill.IsOpenAllCards())
                    return false;
            }
            return true;
        }

        public bool IsAllPillsEmpty()
        {
            for (int i = 0; i < pills.Count; i++)
            {
                if (pills[i].tablePill.CardsCount > 0)
                    return false;
            }
            return true;
        }

        public bool IsHaveClosedCards()
        {
            for (int i = 0; i < pills.Count; i++)
            {
                List<Card> cards = pills[i].tablePill.GetCards;
                for (int j = 0; j < cards.Count; j++)
                {
                    if (cards[j].isOpen == false)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An empty deck would make Shuffling index into an empty list, so the callback runs at
        /// once with no animation.
        /// </summary>
        public void StartShuffling(List<Card> deckCards, Action endComandAction)
        {
            if (deckCards.Count == 0)
            {
                endComandAction.Invoke();
                return;
            }

            StartCoroutine(Shuffling(deckCards, endComandAction));
        }

        /// <summary>
        /// Walks each column from its first card and stops at the first open card. Each closed card
        /// before it swaps faces with the next deck card. The deck index wraps, so two deck cards
        /// against three closed cards use indices 0, 1, 0.
        /// </summary>
        private IEnumerator Shuffling(List<Card> cardsOfDeck, Action endComand)
        {
            int indexCardInDeck = 0;

            for (int i = 0; i < pills.Count; i++)
            {
                TableElement tableElement = pills[i].tablePill;
                List<Card> cardsInPill = tableElement.GetCards;

                for (int j = 0; j < cardsInPill.Count; j++)
                {
                    if (cardsInPill[j].isOpen)
                        break;

                    Card currentCard = cardsOfDeck[indexCardInDeck];
                    Vector3 newPos = cardsInPill[j].transform.position;
                    Vector3 prevPos = currentCard.transform.position;

                    // The yield waits for the move to finish before the swap. Passing a null pile
                    // means the card joins no pile.
                    yield return StartCoroutine(currentCard.MoveCard(newPos, null, _MOVING_SPEED));

                    // The deck card jumps back to where it started. Only the face data is
                    // exchanged, so the card appears to fly out and return while the column card
                    // changes.
                    currentCard.transform.position = prevPos;
                    ReplaceCards(currentCard, cardsInPill[j]);
                    indexCardInDeck++;

                    if (indexCardInDeck == cardsOfDeck.Count)
                        indexCardInDeck = 0;
                }
            }
            endComand.Invoke();
        }

        /// <summary>
        /// Swaps note data and face and suit sprites between the two cards. The card objects
        /// themselves stay in their piles.
        /// </summary>
        private void ReplaceCards(Card cardInDeck, Card cardInPill)
        {
            Model.Data.NoteData noteData = cardInPill.noteData;
            Sprite faceSprite = cardInPill.cardFaceSprite.sprite;
            Sprite suitSprite = cardInPill.cardSuitSprite.sprite;

            cardInPill.SetCardInfo(cardInDeck.noteData, cardInDeck.cardFaceSprite.sprite, cardInDeck.cardSuitSprite.sprite);
            cardInDeck.SetCardInfo(noteData, faceSprite, suitSprite);
        }

        private void AddCardsToPill(Card[] cards, IPillElement pill)
        {
            for (int i = 0; i < cards.Length; i++)
                pill.AddCard(cards[i]);
        }
    }
}
