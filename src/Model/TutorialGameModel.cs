/*
 * Drives a scripted tutorial from a serialized queue of turn data whose head is the current turn.
 * A table turn names a source and a target card by note name and duration; a deck turn expects a
 * null card, standing for a deck action. IsCanStartTurnFrom and IsCanEndTurnTo accept or reject
 * the player's picks and move the pile hint between source and target. EndTurn drops the head,
 * advances the tutorial text and shows the next hint. Once the last turn ends, the current turn is
 * null and every later check passes.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Data;


namespace Assets.Scripts.Model
{
    public class TutorialGameModel : MonoBehaviour
    {
        [SerializeField] private List<TutorialBaseTurnData> _tutorialBaseTurnDatas;
        [SerializeField] private TutorialHintController _tutorialHintController;
        [SerializeField] private TutorialBaseTurnData _currentTurn;

        private int _turnCounter;

        public int TurnsCount
        {
            get { return _tutorialBaseTurnDatas.Count; }
        }

        private void Awake()
        {
            // Requires a non-empty list; the head becomes the current turn before Initialize is
            // called.
            _currentTurn = _tutorialBaseTurnDatas[0];
        }

        public void Initialize()
        {
            // Initialize and DisplayLastTurn expect a table turn, since the as-cast result is used
            // directly.
            TutorialTableTurnData table = _currentTurn as TutorialTableTurnData;
            _tutorialHintController.DisplayPillHint(table.fromNoteName, table.fromNoteDuration);
        }

        public void DisplayLastTurn()
        {
            _tutorialHintController.DisablePillHint();

            TutorialTableTurnData table = _currentTurn as TutorialTableTurnData;
            _tutorialHintController.DisplayPillHint(table.fromNoteName, table.fromNoteDuration);
        }

        public bool IsCanStartTurnFrom(Card clickedCard)
        {
            if (_currentTurn == null)
            {
                // With all turns consumed the tutorial no longer restricts moves.
                return true;
            }

            // A null card is the only start accepted on a deck turn.
            if (clickedCard == null && _currentTurn is TutorialDeckTurnData)
            {
                _tutorialHintController.DisableDeckHint();
                return true;
            }

            if (_currentTurn is TutorialTableTurnData && 
                clickedCard != null)
            {
                TutorialTableTurnData table = _currentTurn as TutorialTableTurnData;

                NoteData cardNoteData = clickedCard.noteData;
                bool isCardDataEqualsTurnData = cardNoteData.noteName == table.fromNoteName &&
                                                cardNoteData.noteDuration == table.fromNoteDuration;

                // On a match the hint moves from the source card to the target card.
                if (isCardDataEqualsTurnData)
                {
                    _tutorialHintController.DisablePillHint();
                    _tutorialHintController.DisplayPillHint(table.toNoteName, table.toNoteDuration);
                }

                return isCardDataEqualsTurnData;
            }

            return false;
        }

        public bool IsCanEndTurnTo(Card dropInCard)
        {
            if(_currentTurn == null)
            {
                return true;
            }
                
            if(dropInCard == null && _currentTurn is TutorialDeckTurnData)
            {
                // A deck turn ends as soon as its end is checked; a table turn is not ended here,
                // only validated.
                EndTurn();
                return true;
            }
            
            if (_currentTurn is TutorialTableTurnData && 
                dropInCard != null)
            {
                TutorialTableTurnData table = _currentTurn as TutorialTableTurnData;

                NoteData cardNoteData = dropInCard.noteData;
                bool isCardDataEqualsTurnData = cardNoteData.noteName == table.toNoteName &&
                                                cardNoteData.noteDuration == table.toNoteDuration;

                _tutorialHintController.DisablePillHint();

                // On a wrong target the hint returns to the source card, so the move starts over.
                if (isCardDataEqualsTurnData == false)
                {
                    _tutorialHintController.DisplayPillHint(table.fromNoteName, table.fromNoteDuration);
                }

                return isCardDataEqualsTurnData;
            }

            return false;
        }

        public void EndTurn(bool isItClickMove = false)
        {
            if(_currentTurn == null)
            {
                return;
            }

            // When only the final turn remains, it is removed, hints are cleared and the
            // tutorial's last part ends.
            if (_tutorialBaseTurnDatas.Count <= 1)
            {
                _tutorialHintController.DisablePillHint();

                _tutorialBaseTurnDatas.RemoveAt(0);
                _currentTurn = null;

                _tutorialHintController.EndLastTutorialPart();
                return;
            }
            else if (_turnCounter++ < 2)
            {
                _tutorialHintController.ShowNextTutorialText();
            }
            else if (_turnCounter == 3)
            {
                _tutorialHintController.ShowLastTutorialText();
            }
            
            _tutorialBaseTurnDatas.RemoveAt(0);

            if (isItClickMove)
            {
                _tutorialHintController.DisablePillHint();
            }

            _currentTurn = _tutorialBaseTurnDatas[0];

            // Next hint points to the source card for a table turn and to the deck otherwise.
            if (_currentTurn is TutorialTableTurnData)
            {
                TutorialTableTurnData table = _currentTurn as TutorialTableTurnData;
                _tutorialHintController.DisplayPillHint(table.fromNoteName, table.fromNoteDuration);
            }
            else
            {
                _tutorialHintController.DisplayDeckHint();
            }
        }
    }
}
