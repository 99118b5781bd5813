/*
 * Handles card input while a tutorial is running. Presses are ignored until the game tutorial has
 * started. While the tutorial is unfinished, a press is accepted only for a card the
 * TutorialTurnController allows. A drop is accepted only onto a non-empty, non-foundation pile
 * whose last card is allowed; any other drop calls DisplayLastTurn. A click ends the tutorial turn
 * with true and a drop with false. After the tutorial is finished, the class behaves like normal
 * play, showing click hints and invalid-drag hints.
 */
using UnityEngine;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;


namespace Assets.Scripts.Controller
{
    public class TutorialCardInputController : BaseCardInputController
    {
        private TutorialController _tutorialController;
        private TutorialTurnController _tutorialTurnController;        


        protected override void Awake()
        {
            base.Awake();

            _tutorialTurnController = FindObjectOfType<TutorialTurnController>();
            _tutorialController = FindObjectOfType<TutorialController>();
        }

        // При нажатии на обьект(карту)
        protected override void OnMouseDown()
        {
            // When ignored, _isOnClick stays false, so the drag and release handlers do nothing
            // either.
            if (_tutorialTurnController.IsGameTutorialStart)
            {
                _draggableCards = GetDragableCards();

                if (_tutorialController.IsTutorialFinished)
                {
                    base.OnMouseDown();
                    HandleClassicHint();
                }
                else
                {
                    HandleTutoriaHint();
                }                
            }            
        }

        private void HandleTutoriaHint()
        {
            // _draggableCards is null when the pressed card lies on a foundation.
            if (_draggableCards == null || !(_tutorialTurnController.IsCanMakeTurn(_draggableCards[0])))
            {
                return;
            }

            base.OnMouseDown();
        }        

        private void HandleClassicHint()
        {
            // As in normal play, a press the base refused shows no hint.
            if (!_isOnClick || _draggableCards.Length == 0)
            {
                return;
            }

            _hintContonroller.CardOnClick(_draggableCards[0]);
        }

        protected override void DropCard()
        {
            IPillElement dropInPill = GetDropInPill();

            if (_tutorialController.IsTutorialFinished)
            {
                HandleClassicEndHint(dropInPill);
            }
            else
            {
                HandleTutorialEndHint(dropInPill);
            }
        }
        
        private void HandleTutorialEndHint(IPillElement pill)
        {
            // A wrong target, an empty pile included, replays the last turn instead of moving.
            // Foundation drops are refused as in normal play.
            if (pill == null || pill.CardsCount == 0 || !_tutorialTurnController.IsCanEndTurn(pill.GetLastCard) || pill.PillType == PileTypeEnum.Foundation)
            {
                _tutorialTurnController.DisplayLastTurn();

                return;
            }

            _gameFieldController.PutCardsOnPill(_draggableCards, pill);
            _tutorialTurnController.EndTurn(false);
        }

        private void HandleClassicEndHint(IPillElement pill)
        {
            if (pill == null || pill.PillType == PileTypeEnum.Foundation)
            {
                _hintContonroller.InvalidDrag();

                return;
            }

            _gameFieldController.PutCardsOnPill(_draggableCards, pill);

            if (_draggableCards[0].currentPill != pill)
            {
                _hintContonroller.InvalidDrag();
            }
        }

        protected override void ClickCard()
        {
            // The turn is ended after the click even when the cards could not be put on any pile.
            base.ClickCard();

            if (!_tutorialController.IsTutorialFinished)
            {
                _tutorialTurnController.EndTurn(true);
            }
        }

        protected override IPillElement GetDropInPill()
        {
            // Returns the pile of the first hit pill, or of the first hit face-up card, without
            // skipping the dragged cards' own pile.
            Vector3 cardPos = GetCardPosAtMouse();
            Ray cardView = Camera.main.ScreenPointToRay(cardPos);
            RaycastHit2D[] hitCollaiders = Physics2D.RaycastAll(cardPos, cardView.direction);

            foreach (var hit in hitCollaiders)
            {
                GameObject hitObject = hit.collider.gameObject;

                if (hitObject.tag == _PILL_TAG)
                {
                    return hitObject.GetComponent<IPillElement>();
                }

                if (hitObject.tag == _CARD_TAG)
                {
                    Card hitCard = hitObject.GetComponent<Card>();
                    if (hitCard.isOpen)
                    {
                        return hitCard.currentPill;
                    }
                }
            }

            return null;
        }
    }
}
