/*
 * Keeps a stack of player moves for undo, passes the notes of picked cards to the
 * MusicalInstrumentsController, and decides when to offer auto-filling at the end of a game. Each
 * Save method clears the input hint before it pushes a new PassDeckAction or ChangingPillAction.
 * UndoAction asks the top action to undo itself and then pops it. CheckEndGame uses the table and
 * deck controllers. In a normal game it shows the auto-filling panel once, and
 * ResetActionController must run before it can show again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Extensions;
using Assets.Scripts.UI;
using Assets.Scripts.Model.Data;

namespace Assets.Scripts.Controller
{
    public class ActionController : MonoBehaviour
    {
        [SerializeField] private TableController _tableController;        
        [SerializeField] private HintContonroller _hintController;
        [SerializeField] private GameControllerUI _gameControllerUI;
        [SerializeField] private DeckController _deckController;
        
        private MusicalInstrumentsController _musicalInstrumentsController;
        /// <summary>
        /// The most recently saved move is on top, so undo reverses moves in the opposite order to
        /// how they were made.
        /// </summary>
        private Stack<BaseAction> _lastActions = new Stack<BaseAction>();
        private GameOptions _gameOptions;
        private bool _isEndGame;

        /// <summary>
        /// Peek throws InvalidOperationException on an empty stack, so callers should check
        /// ActionsCount first.
        /// </summary>
        public BaseAction LastAction { get { return _lastActions.Peek(); } }
        public int ActionsCount { get { return _lastActions.Count; } }

        private void Awake()
        {
            _musicalInstrumentsController = FindObjectOfType<MusicalInstrumentsController>();            
        }

        private void Start()
        {
            _gameOptions = Singleton<GameOptions>.Instance;
        }

        // Сбрасываем стак действий, происходит при создании новой игры
        public void ResetActionController()
        {
            _lastActions.Clear();
            _isEndGame = false;
        }

        // Создаем и сохраняем действие прохода по колоде
        public void SavePassDeckAction()
        {
            _hintController.ResetInputHint();
            _lastActions.Push(new PassDeckAction());
        }

        // Создаем и сохраняем действие перемещения карт с колоды/поля на поле/stack
        public void SaveChangingPillAction(Card[] targetCards, IPillElement newPill)
        {
            _hintController.ResetInputHint();
            _lastActions.Push(new ChangingPillAction(targetCards, newPill));
        }

        // Сохраняем ноты всех выбранных карт для проигрывания
        public void SaveMusicAction(Card[] targetCards)
        {
            // Only queues notes for later playing; a null array throws here.
            int cardsCount = targetCards.Length;
            
            for (int i = 0; i < cardsCount; i++)
            {                
                _musicalInstrumentsController.SaveNoteForPlaying(targetCards[i]);
            }
        }

        // Удаляем последнее действие из стека
        public void RemoveLastAction()
        {
            // Pop throws on an empty stack.
            _lastActions.Pop();
        }

        // Откатываем последнее действие
        public void UndoAction(Action endComandAction)
        {
            // The action is read from the top and removed only after its own UndoAction returns,
            // so if that call throws the action stays on the stack.
            _lastActions.Peek().UndoAction(endComandAction);
            _lastActions.Pop();
            _hintController.ResetInputHint();
        }

        public void CheckEndGame()
        {
            // Once the panel has been shown, _isEndGame stops any further checks until
            // ResetActionController clears it.
            if(!_isEndGame && _tableController.IsCanStartAutoFilling())
            {
                CheckDeckEnded();
            }
        }

        private void CheckDeckEnded()
        {
            // Passes when the whole deck can be passed or the deck holds zero or one card.
            if (_deckController.IsCanPassWholeDeck || _deckController.CardsCount <= 1)
            {                
                // Outside a normal game the flag stays false, so every later call repeats this
                // check.
                if (_gameOptions.isNormalGame)
                {
                    _isEndGame = true;
                    _gameControllerUI.ShowAutoFillingPanel();
                }
            }
        }        
    }
}
