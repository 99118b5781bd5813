/*
 * Represents one playing card: it holds the card's note data and sprites, sets it open or closed,
 * decides whether another card may be dropped on it, and animates moves and shakes. The drop rules
 * read currentPill to choose between foundation rules and the rules for other piles, so the card
 * must already belong to a pile before IsCanDropIn is called. MoveCard and Shake are coroutines
 * timed in real seconds. MoveCard hands the card to its new pile only after the move ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Controller;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Interfaces;

namespace Assets.Scripts.Model.Cards
{
    public class Card : MonoBehaviour
    {
        [Header("Card View Components")]
        public Transform cardLocalTransform;
        public Image cardFaceSprite;
        public Image cardSuitSprite;
        public Image cardGlowSprite;

        [Space]
        public IPillElement currentPill;
        public NoteData noteData;
        public Canvas cardCanvas;
        public bool isOpen;

        /// <summary>
        /// Found in Awake; MoveCard reads its IsCanSkipFillingCard flag on every frame.
        /// </summary>
        [SerializeField] private FoundationController _foundationController;

        /// <summary>
        /// Non-null while a shake runs; StartShake ignores calls until StopShake or the end of
        /// Shake clears it.
        /// </summary>
        private Coroutine _shakeCoroutine;

        /// <summary>
        /// Saved when a shake starts and restored when it ends or is stopped.
        /// </summary>
        private Vector3 _posBeforeShake;

        private const float _DURATION_AFTER_SKIP = 0f;
        private const int _CLOSED_Y_ANGLE = 180;
        private const int _OPEN_Y_ANGLE = 0;

        // Card layer name 
        private const string _DRAGGED_LAYER = "DraggedLayer";
        private const string _CARD_LAYER = "Card";

        private void Awake()
        {
            _foundationController = FindObjectOfType<FoundationController>();
        }

        public void SetCardInfo(NoteData newNoteData, Sprite cardFaceSprite, Sprite cardSuitSprite)
        {
            noteData = newNoteData;

            this.cardFaceSprite.sprite = cardFaceSprite;
            this.cardSuitSprite.sprite = cardSuitSprite;
        }

        /// <summary>
        /// Sets the face state at once. A closed card asked to close again returns early. Only
        /// angle 0 counts as open, which shows the face sprite; 180 shows the suit sprite instead.
        /// </summary>
        public void RotateCard(int yAngle, bool isNeedAnimate = false)
        {
            if (!isOpen && yAngle == _CLOSED_Y_ANGLE)
            {
                return;
            }

            isOpen = (yAngle == _OPEN_Y_ANGLE);
            var newRotation = Quaternion.Euler(new Vector3(0f, yAngle, 0f));

            cardSuitSprite.gameObject.SetActive(!isOpen);
            cardFaceSprite.gameObject.SetActive(isOpen);
            cardLocalTransform.rotation = newRotation;
        }

        /// <summary>
        /// Never allowed on a deck; otherwise both the rank rule and the duration rule must pass.
        /// </summary>
        public bool IsCanDropIn(Card droppedCard)
        {
            if (currentPill.PillType == PileTypeEnum.Deck)
            {
                return false;
            }

            var droppedCardNoteData = droppedCard.noteData;

            bool isRightRank = IsRightRank(droppedCardNoteData.noteName);

            bool isOppositeSuit = IsOppositeSuit(droppedCardNoteData.noteDuration);

            return isRightRank && isOppositeSuit;
        }

        /// <summary>
        /// Every Card below this one in the hierarchy also changes layer, so a nested stack stays
        /// drawn together.
        /// </summary>
        public void ChangeSortingLayer(string layerName)
        {
            Card[] childCards = gameObject.GetComponentsInChildren<Card>();

            foreach (var childCard in childCards)
            {
                childCard.cardCanvas.sortingLayerName = layerName;
            }
        }

        public void StartShake(float time, float power)
        {
            if (_shakeCoroutine == null)
            {
                _shakeCoroutine = StartCoroutine(Shake(time, power));
            }
        }

        public void StopShake()
        {
            if (_shakeCoroutine != null)
            {
                StopCoroutine(_shakeCoroutine);
                _shakeCoroutine = null;
                transform.position = _posBeforeShake;
            }
        }

        /// <summary>
        /// Interpolates linearly from the start position to newPos in real time, so the move
        /// continues when Time.timeScale is zero. A non-positive time falls back to the note's
        /// playing duration, for example 0.5 for a quarter note. Once the skip flag is set, the
        /// time becomes zero and the loop ends on that frame. The final position is then set
        /// exactly.
        /// </summary>
        public IEnumerator MoveCard(Vector3 newPos, IPillElement newPill = null, float movingTime = -1f)
        {
            var startPos = transform.position;
            var startTime = Time.realtimeSinceStartup;
            var fraction = 0f;

            if (movingTime <= 0)
            {
                movingTime = noteData.notePlayingDuration;
            }

            ChangeSortingLayer(_DRAGGED_LAYER);

            while (fraction < 1f)
            {
                movingTime = _foundationController.IsCanSkipFillingCard ? 0f : movingTime;
                fraction = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / movingTime);
                transform.position = Vector3.Lerp(startPos, newPos, fraction);

                yield return null;
            }

            transform.position = newPos;

            // The pile is given the card only after the move, so the pile's own placement replaces
            // the animated position.
            if (newPill != null)
            {
                newPill.AddCard(this);
            }

            ChangeSortingLayer(_CARD_LAYER);

            yield return null;
        }

        /// <summary>
        /// Each frame, offsets the card by a random amount within plus or minus power on x and y
        /// around the saved position, for time seconds. It then clears the handle and restores the
        /// position.
        /// </summary>
        private IEnumerator Shake(float time, float power)
        {
            var startTime = Time.realtimeSinceStartup;
            var fraction = 0f;
            var randXPos = 0f;
            var randYPos = 0f;
            Vector3 newPos = Vector3.zero;

            _posBeforeShake = transform.position;

            while (fraction < 1f)
            {
                fraction = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / time);
                randXPos = Random.Range(-power, power);
                randYPos = Random.Range(-power, power);

                newPos = new Vector3(_posBeforeShake.x + randXPos, _posBeforeShake.y + randYPos, _posBeforeShake.z);

                transform.position = newPos;

                yield return null;
            }

            _shakeCoroutine = null;
            transform.position = _posBeforeShake;
        }

        private IEnumerator Rotate(Quaternion newRotation, float rotationTime)
        {
            var startRotation = cardLocalTransform.rotation;
            var startTime = Time.realtimeSinceStartup;
            var fraction = 0f;

            ChangeSortingLayer(_DRAGGED_LAYER);

            while (fraction < 1f)
            {
                fraction = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / rotationTime);
                cardLocalTransform.rotation = Quaternion.Slerp(startRotation, newRotation, fraction);

                yield return null;
            }

            cardFaceSprite.gameObject.SetActive(isOpen);
            ChangeSortingLayer(_CARD_LAYER);
        }

        /// <summary>
        /// On a foundation the durations must match. Elsewhere the durations form two groups,
        /// half/quarter and whole/eighth, and the dropped card must come from the other group: a
        /// half note accepts a whole or an eighth note, and a whole note accepts a half or a
        /// quarter note.
        /// </summary>
        private bool IsOppositeSuit(NoteDurationEnum checkingDuration)
        {
            var cardDuration = noteData.noteDuration;
            if (currentPill.PillType == PileTypeEnum.Foundation)
            {
                return checkingDuration == cardDuration;
            }

            bool isHalfOrQuarterNote = (cardDuration == NoteDurationEnum.HalfNote || cardDuration == NoteDurationEnum.QuarterNote);
            bool isWholeOrEighthNote = (checkingDuration == NoteDurationEnum.WholeNote || checkingDuration == NoteDurationEnum.EighthNote);

            return (isHalfOrQuarterNote && isWholeOrEighthNote) || (!isHalfOrQuarterNote && !isWholeOrEighthNote);
        }

        /// <summary>
        /// Compares enum values as integers. On a foundation the dropped card must be one higher,
        /// for example 3 on 2; elsewhere it must be one lower, for example 2 on 3.
        /// </summary>
        private bool IsRightRank(NoteEnum checkingRank)
        {
            if (currentPill.PillType == PileTypeEnum.Foundation)
            {
                return (int)checkingRank - 1 == (int)noteData.noteName;
            }

            return (int)checkingRank + 1 == (int)noteData.noteName;
        }
    }
}
