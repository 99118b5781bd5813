/*
 * Holds a card's note name and duration, and works out the playing duration in seconds, which
 * Card.MoveCard also uses as its default move time.
 */
using Assets.Scripts.Model.Enums;

namespace Assets.Scripts.Model.Data
{
    public class NoteData
    {
        public NoteEnum noteName;
        public NoteDurationEnum noteDuration;
        /// <summary>
        /// Set once in the constructor from noteDuration.
        /// </summary>
        public float notePlayingDuration;
        public bool isPlaying;

        private float _wholeNoteDuration = 2f;
        private float _halfNoteDuration = 1f;
        private float _quarterNoteDuration = 0.5f;
        private float _eighthNoteDuration = 0.25f;
        private float _defaultNoteDuration = 1f;

        public NoteData(NoteEnum noteName, NoteDurationEnum noteDuration)
        {
            this.noteName = noteName;
            this.noteDuration = noteDuration;
            notePlayingDuration = GetPlayingDuration(noteDuration);
            isPlaying = false;
        }

        /// <summary>
        /// Each duration is half of the one before it: whole 2, half 1, quarter 0.5, eighth 0.25.
        /// Any other value gets 1.
        /// </summary>
        private float GetPlayingDuration(NoteDurationEnum cardNoteDuration)
        {
            switch (cardNoteDuration)
            {
                case NoteDurationEnum.WholeNote:
                    return _wholeNoteDuration;
                case NoteDurationEnum.HalfNote:
                    return _halfNoteDuration;
                case NoteDurationEnum.QuarterNote:
                    return _quarterNoteDuration;
                case NoteDurationEnum.EighthNote:
                    return _eighthNoteDuration;
                default:
                    return _defaultNoteDuration;
            }
        }
    }
}
