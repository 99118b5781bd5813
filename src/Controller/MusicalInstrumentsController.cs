/*
 * Plays the notes of cards one at a time in arrival order, tinting each card cyan while its note
 * sounds and white again afterwards. A static reference keeps the first instance alive across
 * scene loads, and any later copy destroys its own game object. Cards wait in a queue that one
 * PlayNote coroutine drains. StopPlaying cancels that coroutine and drops every card still
 * waiting. The instrument is picked in Start from the GameOptions singleton and can be switched
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Extensions;

namespace Assets.Scripts.Controller
{
    public class MusicalInstrumentsController : MonoBehaviour
    {
        public List<MusicalInstrument> musicalInstruments;

        private Queue<Card> _playbackCardsQueue = new Queue<Card>();
        private MusicalInstrument _currentMusicalInstrument;
        /// <summary>
        /// Being static, it is shared by every instance and outlives scene changes, so it can mark
        /// that a surviving instance already exists.
        /// </summary>
        private static GameObject _musicalInstrumentGameObject;

        private void Awake()
        {
            if (_musicalInstrumentGameObject == null)
            {
                DontDestroyOnLoad(this);
                _musicalInstrumentGameObject = gameObject;
            }
            else
                Destroy(gameObject);
        }

        private void Start()
        {
            SetChoosedMusicalInstrument(Singleton<GameOptions>.Instance.currentMusicalInstrument);
        }

        public void SaveNoteForPlaying(Card card)
        {
            // Rest cards are never queued, so they get no tint and no delay.
            if (card.noteData.noteName == NoteEnum.Rest)
                return;

            _playbackCardsQueue.Enqueue(card);
            // The count is always positive after the enqueue, so only the head's playing flag
            // decides. When the flag is set, the new card is left in the queue without starting
            // another coroutine.
            if (_playbackCardsQueue.Count > 0 && _playbackCardsQueue.First().noteData.isPlaying)
                return;

            StartCoroutine(PlayNote());
        }

        public void StopPlaying()
        {
            if (_playbackCardsQueue.Count > 0)
            {
                StopAllCoroutines();
                // The head card is the one currently sounding. Its tint and flag are reset here
                // because the stopped coroutine never reaches its own reset.
                _playbackCardsQueue.First().cardFaceSprite.color = Color.white;
                _playbackCardsQueue.First().noteData.isPlaying = false;
                _playbackCardsQueue.Clear();
                _currentMusicalInstrument.StopPlaying();
            }
        }

        public void SetChoosedMusicalInstrument(MusicalInstrumentsEnum choosedMusicalInstrument)
        {
            // If no instrument matches, the previously selected one stays in use.
            for (int i = 0; i < musicalInstruments.Count; i++)
            {
                if (musicalInstruments[i].musicalInstrumentType == choosedMusicalInstrument)
                {
                    _currentMusicalInstrument = musicalInstruments[i];
                    break;
                }
            }
        }

        private IEnumerator PlayNote()
        {
            while (_playbackCardsQueue.Count > 0)
            {
                NoteData note = _playbackCardsQueue.First().noteData;
                Image cardImage = _playbackCardsQueue.First().cardFaceSprite;

                // Silences whatever is still sounding before the next note starts.
                _currentMusicalInstrument.StopPlaying();

                cardImage.color = Color.cyan;
                _currentMusicalInstrument.PlayNote(note);
                yield return new WaitForSeconds(note.notePlayingDuration);

                note.isPlaying = false;
                cardImage.color = Color.white;
                // The card is dequeued only after its duration has passed, so the head of the
                // queue is always the card being played, which StopPlaying relies on.
                _playbackCardsQueue.Dequeue();
            }
            yield return null;
        }
    }
}
