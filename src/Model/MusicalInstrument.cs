/*
 * ScriptableObject that maps the notes of one instrument to audio clips and plays them on a scene
 * AudioSource found by the CardAudio tag. The source is looked up on first use and cached in the
 * field. Each new note stops whatever the source is playing before it starts.
 */
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Model.Structures;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model
{
    [CreateAssetMenu(fileName = "New Musical Instrument", menuName = "Musical Instrument")]
    public class MusicalInstrument : ScriptableObject
    {
        public MusicalInstrumentsEnum musicalInstrumentType;

        public List<NoteSoundsStructure> notes;

        private AudioSource _audioSource;

        public void PlayNote(NoteData noteData)
        {
            if (_audioSource == null)
            {
                _audioSource = GameObject.FindWithTag("CardAudio").GetComponent<AudioSource>();
            }

            noteData.isPlaying = true;
            AudioClip clipForCard = GetClip(noteData.noteName, noteData.noteDuration);
            // Stopping first cuts off the previous note, so notes do not overlap.
            _audioSource.Stop();
            _audioSource.PlayOneShot(clipForCard);
        }

        public void StopPlaying()
        {
            if (_audioSource == null)
            {
                _audioSource = GameObject.FindWithTag("CardAudio").GetComponent<AudioSource>();
            }

            _audioSource.Stop();
        }

        /// <summary>
        /// First throws InvalidOperationException when notes has no entry for the name. A duration
        /// outside the four cases returns a null clip.
        /// </summary>
        private AudioClip GetClip(NoteEnum noteName, NoteDurationEnum noteDuration)
        {
            var currentNoteSounds = notes.First(note => note.noteName == noteName);

            switch (noteDuration)
            {
                case NoteDurationEnum.WholeNote:
                    return currentNoteSounds.wholeNoteClip;
                case NoteDurationEnum.HalfNote:
                    return currentNoteSounds.halfNoteClip;
                case NoteDurationEnum.QuarterNote:
                    return currentNoteSounds.quarterNoteClip;
                case NoteDurationEnum.EighthNote:
                    return currentNoteSounds.eighthNoteClip;
                default:
                    return null;
            }
        }
    }
}
