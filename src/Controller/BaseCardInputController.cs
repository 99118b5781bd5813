/*
 * Handles pressing, dragging and releasing a single card through Unity mouse events. OnMouseDown
 * refuses the press when the game is paused, the card is face down, a command is running, or the
 * subclass left _draggableCards null. Otherwise it stops music, queues the picked cards' notes,
 * enlarges the card, moves the picked cards to the drag sorting layer, and records the start
 * position and press point. OnMouseDrag moves the card only after the pointer has gone past the
 * click distance, keeping the press offset. OnMouseUp puts the card back, calls DropCard for a
 * drag or ClickCard for a click, and restores the layer. Subclasses fill _draggableCards before
 * they call the base OnMouseDown, and they supply DropCard and GetDropInPill.
 */
using UnityEngine;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;


namespace Assets.Scripts.Controller
{

    public abstract class BaseCardInputController : MonoBehaviour
    {
        protected MusicalInstrumentsController _musicalInstrumentsController;
        protected GameFieldController _gameFieldController;
        protected ComandController _comandController;
        protected ActionController _actionController;
        protected HintContonroller _hintContonroller;

        protected Card _cardObject;
        protected Card[] _draggableCards;
        protected Vector3 _cardBeforeDragPos;
        protected Vector3 _touchMousePos;

        /// <summary>
        /// World-space distance between the start position and the card's position under the
        /// pointer. A press stays a click until this distance is exceeded.
        /// </summary>
        protected const float _CLICK_DISTANCE = 0.1f;
        protected const float _CLICKED_CARD_SCALE = 1.03f;

        protected const string _PILL_TAG = "Pill";
        protected const string _CARD_TAG = "Card";
        protected const string _DRAGGED_LAYER = "DraggedLayer";
               
        protected bool _isDragged;
        protected bool _isOnClick;

        // Ставит перетаскиваемые карты(обьекты) на стол/поле, для разной логики будут перегружен2 методы
        protected abstract void DropCard();

        // По координатам мыши при перетаскивании, ищем куда можно поставить выделенные карты
        protected abstract IPillElement GetDropInPill();

        protected virtual void Awake()
        {
            _musicalInstrumentsController = FindObjectOfType<MusicalInstrumentsController>();
            _gameFieldController = FindObjectOfType<GameFieldController>();
            _comandController = FindObjectOfType<ComandController>();
            _actionController = FindObjectOfType<ActionController>();
            _hintContonroller = FindObjectOfType<HintContonroller>();

            _cardObject = GetComponent<Card>();
        }

        // При нажатии на обьект(карту)
        protected virtual void OnMouseDown()
        {
            if (_gameFieldController.IsPaused)
            {
                return;
            }

            // Face-down cards cannot be picked, and nothing can be picked while a command runs.
            bool isCanClick = _cardObject.isOpen && !_comandController.IsExecutingComand;
            if (!isCanClick || _draggableCards == null)
            {
                return;
            }

            _musicalInstrumentsController.StopPlaying();
            _actionController.SaveMusicAction(_draggableCards);

            // OnMouseUp sets the scale back to Vector3.one rather than dividing by this factor.
            transform.localScale *= _CLICKED_CARD_SCALE;
            _isOnClick = true;            
            SetSortingLayerForDraggableCards(_DRAGGED_LAYER);

            // This must be set before GetMousePos, because GetMousePos takes its z plane from this
            // position.
            _cardBeforeDragPos = transform.position;
            _touchMousePos = GetMousePos();
        }        

        // Когда нажатый обьект перетаскивается
        protected void OnMouseDrag()
        {
            if (!_isOnClick)
            {
                return;
            }

            Vector3 cardPos = GetCardPosAtMouse();

            // For example, from (0,0) a card position of (0.05,0.08) is about 0.094 away and does
            // not move. Once the distance passes 0.1, _isDragged stays true, so the card follows
            // the pointer even back inside that distance.
            bool isCanDrag = Vector3.Distance(_cardBeforeDragPos, cardPos) > _CLICK_DISTANCE;

            if (!_isDragged && !isCanDrag)
            {
                return;
            }
            
            transform.position = cardPos;
            _isDragged = true;           
        }

        // Когда обьект отпускается
        protected void OnMouseUp()
        {
            if (!_isOnClick)
            {
                return;
            }

            transform.localScale = Vector3.one;
            // The card goes back to its start position before DropCard or ClickCard runs. It ends
            // up elsewhere only if those calls move it.
            transform.position = _cardBeforeDragPos;
            
            if (_isDragged)
            {
                DropCard();
            }
            else
            {
                ClickCard();
            }

            // Restores the sorting layer named by _CARD_TAG for every picked card.
            SetSortingLayerForDraggableCards(_CARD_TAG);

            _isOnClick = false;
            _isDragged = false;
        }     
        
        // Выполняется если была нажата карта(реализить в дочерних классах при необходимости)
        protected virtual void ClickCard()
        {
            _gameFieldController.TryPutCardsOnPill(_draggableCards);
        }

        protected void SetSortingLayerForDraggableCards(string layerName)
        {
            int draggableCardsCount = _draggableCards.Length;

            for (int i = 0; i < draggableCardsCount; i++)
            {                
                _draggableCards[i].ChangeSortingLayer(layerName);
            }
        }
        // Выбираем список карт которые могут перетаскиваться
        protected Card[] GetDragableCards()
        {
            // Foundation cards cannot be picked. A null result makes OnMouseDown refuse the press.
            if (_cardObject.currentPill.PillType == PileTypeEnum.Foundation)
            {
                return null;
            }
            
            
            // Includes the pressed card's own Card along with every Card among its children, so
            // cards parented under it move with it.
            return GetComponentsInChildren<Card>();
        }

        protected Vector3 GetMousePos()
        {
            Ray mousePosFar = Camera.main.ScreenPointToRay(Input.mousePosition);
            float z = _cardBeforeDragPos.z;

            // Intersects the camera ray through the pointer with the plane z =
            // _cardBeforeDragPos.z. For example, with the ray origin at z = -10, direction z = 1
            // and the card at z = 0, the ray is followed 10 units.
            Vector3 worldPosition = mousePosFar.origin +
                mousePosFar.direction * (z - mousePosFar.origin.z) / mousePosFar.direction.z;
            Vector3 mousePos = new Vector3(worldPosition.x, worldPosition.y, z);

            return mousePos;            
        }        

        protected Vector3 GetCardPosAtMouse()
        {
            Vector3 cardPos = GetMousePos();
            // Subtracts the press offset so the same point of the card stays under the pointer.
            // For a card at (1,1) pressed at (1.2,0.9), the offset is (0.2,-0.1); with the pointer
            // at (3,3) the card goes to (2.8,3.1).
            Vector3 touchMouseDistance = _touchMousePos - _cardBeforeDragPos;
            cardPos.x -= touchMouseDistance.x;
            cardPos.y -= touchMouseDistance.y;

            return cardPos;
        }        
    }
}
