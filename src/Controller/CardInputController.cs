using UnityEngine;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model.Cards;


namespace Assets.Scripts.Controller
{    
    public class CardInputController : BaseCardInputController
    {
        protected override void Awake()
        {
            base.Awake();
        }

        // При нажатии на обьект(карту)
        protected override void OnMouseDown()
        {
            // Must be set before base.OnMouseDown, which checks and uses it.
            _draggableCards = GetDragableCards();
            base.OnMouseDown();

            // The base returning early does not stop this method. It sets _isOnClick only when it
            // picks the cards, so a refused press (paused, nothing to pick, a face-down card or a
            // running command) shows no hint.
            if (!_isOnClick)
            {
                return;
            }
            
            _hintContonroller.CardOnClick(_draggableCards[0]);
        }

        protected override void DropCard()
        {
            IPillElement dropInPill = GetDropInPill();

            // Dragging onto a foundation is refused. Foundations are reached by a click, which
            // goes through TryPutCardsOnPill.
            if (dropInPill == null || dropInPill.PillType == Model.Enums.PileTypeEnum.Foundation)
            {
                _hintContonroller.InvalidDrag();

                return;
            }

            _gameFieldController.PutCardsOnPill(_draggableCards, dropInPill);
            
            // PutCardsOnPill can decline the move. If the first card is not on the target
            // afterwards, the drag counts as invalid.
            if(_draggableCards[0].currentPill != dropInPill)
            {
                _hintContonroller.InvalidDrag();
            }
        }

        // По координатам мыши при перетаскивании, ищем куда можно поставить выделенные карты
        protected override IPillElement GetDropInPill()
        {
            Vector3 cardPos = GetCardPosAtMouse();
            Ray cardView = Camera.main.ScreenPointToRay(cardPos);            
            // Hits are checked in order. The first pile, or face-up card, belonging to a different
            // pile wins. Hits on the dragged cards' own pile are skipped.
            RaycastHit2D[] hitCollaiders = Physics2D.RaycastAll(cardPos, cardView.direction);
            
            foreach (var hit in hitCollaiders)
            {
                GameObject hitObject = hit.collider.gameObject;

                if (hitObject.tag == _PILL_TAG)
                {
                    IPillElement targetPill = hitObject.GetComponent<IPillElement>();
                    
                    if (targetPill != _draggableCards[0].currentPill)
                    {
                        return targetPill;
                    }
                }

                if (hitObject.tag == _CARD_TAG)
                {
                    Card hitCard = hitObject.GetComponent<Card>();
                    
                    if (hitCard.isOpen && hitCard.currentPill != _draggableCards[0].currentPill)
                    {
                        return hitCard.currentPill;
                    }
                }
            }

            return null;
        }
    }
}
