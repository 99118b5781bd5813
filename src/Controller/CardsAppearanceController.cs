/*
 * Drives the tutorial's card displays. It creates tutorial cards through the card factory, puts
 * each in a slot from _cardsParents, plays its note through MusicalInstrumentsController, and
 * waits for the note plus one extra second before the next card. TutorialController starts the
 * Show and Play coroutines and passes each one a callback, which it invokes at its end. Each
 * coroutine first clears the IsCanPlaySuit/IsCanPlayCard flags that TutorialUICardInputController
 * reads, then sets one of them again when it finishes. A skip request shortens only the wait in
 * progress, because Delay clears the flag when it finishes. PrepareNextStep must run between
 * displays to stop sound, destroy slot children and forget the stored suit cards.
 */
using Assets.Scripts.Interfaces;
using Assets.Scripts.Model.Cards;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Model.Structures;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controller
{
    public class CardsAppearanceController : MonoBehaviour
    {
        //Constants.
        //-----0.0f mean "Immediately".
        private const float _DURATION_AFTER_SKIP = 0.0f;

        // Delay before the tutorial game field starts being filled.
        private const float _PREPARE_GAMEFIELD_DELAY = 0.3f;

        /// <summary>
        /// Added to every note's playing duration, so each displayed card waits its note length
        /// plus one second before the next card appears.
        /// </summary>
        private const float _EXTRA_TIME_PLAYING_MUSIC = 1f;
        /// <summary>
        /// Pause between showing the first text part of a suit task and showing the first suit
        /// card.
        /// </summary>
        private const float _SUIT_SHOWING_DELAY_TIME = 1f;

        /// <summary>
        /// One entry per game-field pile: the pile object, plus the ordered cards with face-up
        /// flags that FillTutorialGameField deals onto it.
        /// </summary>
        [SerializeField]
        private List<TutorialGameGenerationStructure> _generation;

        /// <summary>
        /// Cards created by the latest ShowSuit (ranks 2 to 13), in creation order. PlaySuit
        /// replays them and PrepareNextStep empties the list. Cards from the four-card displays are
        /// never added.
        /// </summary>
        private List<Card> _cards = new List<Card>();
        /// <summary>
        /// Created once in Awake and yielded by every ShowSuit, so no new wait object is allocated
        /// for each suit.
        /// </summary>
        private WaitForSeconds _suitShowingDelay;

        [Space, SerializeField]
        private TutorialController _tutorialController;

        [SerializeField]
        private Animator _gameTableAnimator;

        [SerializeField]
        private GameObject _nextStepText;

        [SerializeField]
        private UnityEngine.UI.Button _nextStepButton;

        [SerializeField]
        private UnityEngine.UI.Text _tutorialText;

        [SerializeField]
        private CardFactory _cardFactory;

        /// <summary>
        /// Slots the tutorial UI cards are parented to, indexed by card position. ShowSuit uses
        /// slots 0 to 12, and the four-card displays use 0 to 3.
        /// </summary>
        [SerializeField]
        private List<GameObject> _cardsParents;
        /// <summary>
        /// Text pieces of the current step. ShowSuit and ShowCCards append them one per card, so
        /// the list's length must cover every index those methods read.
        /// </summary>
        private List<string> _currentTutorialTextParts = new List<string>();

        /// <summary>
        /// Looked up in Start, so the Show and Play coroutines rely on Start having already run.
        /// </summary>
        private MusicalInstrumentsController _musicalInstrumentsController;

        #region Custom Fields.

        /// <summary>
        /// True only after a suit has finished playing; it lets a tap on a tutorial card replay the
        /// whole suit.
        /// </summary>
        private bool _isCanPlaySuit;
        /// <summary>
        /// True only after a four-card display ends; it lets a tap play that single card's note.
        /// </summary>
        private bool _isCanPlayCard;

        // To skip delay between playing songs.
        private bool _isCurrentPartSkipped;

        #endregion Custom Fields.

        #region Custom Properties.

        public bool IsCanPlaySuit
        {
            get { return _isCanPlaySuit; }
        }

        public bool IsCanPlayCard
        {
            get { return _isCanPlayCard; }
        }

        #endregion Custom Properties.

        #region Mono.

        private void Awake()
        {
            _suitShowingDelay = new WaitForSeconds(_SUIT_SHOWING_DELAY_TIME);
        }

        private void Start()
        {
            _musicalInstrumentsController = FindObjectOfType<MusicalInstrumentsController>();
        }

        #endregion Mono.

        /// <summary>
        /// Set current text parts to show - (for example - "Hear" + " " + "suit") 
        /// </summary>
        public void SetCurrentTextParts(List<string> currentTutorialTextParts)
        {
            // Clearing here means ShowTutorialText, which only appends, starts from an empty text.
            _tutorialText.text = string.Empty;
            // Keeps the caller's list reference, not a copy.
            _currentTutorialTextParts = currentTutorialTextParts;
        }

        // Skip current part - for skipping cards displaying.
        public void SkipCurrentPart()
        {
            _isCurrentPartSkipped = true;
        }

        // After skipping current - we reset it.
        public void ResetSkippingCurrentPart()
        {
            _isCurrentPartSkipped = false;
        }

        /// <summary>
        /// Removes every child of every slot. Destroy takes effect at the end of the frame, so
        /// childCount and GetChild(j) stay valid while the loop runs.
        /// </summary>
        public void DestroyCreatedCards()
        {
            for (int i = 0, length = _cardsParents.Count; i < length; i++)
            {
                Transform parent = _cardsParents[i].transform;
                int childCount = parent.childCount;
                if (childCount == 0)
                {
                    continue;
                }
                for (int j = 0; j < childCount; j++)
                {
                    Destroy(parent.GetChild(j).gameObject);
                }
            }
        }

        public void EnableNextStep()
        {
            _nextStepText.SetActive(true);
        }

        public void DisableNextStep()
        {
            _nextStepText.SetActive(false);
        }

        /// <summary>
        /// Appends all parts in order without clearing first. Calling it twice without
        /// SetCurrentTextParts or PrepareNextStep in between doubles the text.
        /// </summary>
        public void ShowTutorialText()
        {
            for (int i = 0; i < _currentTutorialTextParts.Count; i++)
            {
                _tutorialText.text += _currentTutorialTextParts[i];
            }
        }

        // Stop playing and destroy created cards on last step.
        public void PrepareNextStep()
        {
            _musicalInstrumentsController.StopPlaying();
            DestroyCreatedCards();
            // _cards must be emptied as well, or PlaySuit would replay cards that have just been
            // destroyed.
            _cards.Clear();
            _tutorialText.text = string.Empty;
        }

        /// <summary>
        /// Switches to the in-game layout: smaller text, suit replay disabled, the table animator's
        /// StartTutorialGame trigger, and the field filled after a 0.3 s delay.
        /// </summary>
        public void StartTutorialGame()
        {
            _tutorialText.fontSize = 18;
            _isCanPlaySuit = false;
            _gameTableAnimator.SetTrigger("StartTutorialGame");
            StartCoroutine(FillTutorialGameField(_PREPARE_GAMEFIELD_DELAY));
        }

        /// <summary>
        /// Waits delay seconds. Then, for each generation entry, it gets the entry's IPillElement,
        /// asks the factory for each listed suit and rank as a tutorialCard, turns the open ones
        /// face up and adds them to the pile in list order. The next-step button is disabled only
        /// after all cards are dealt. Example: an entry listing three cards with only the last
        /// marked open yields two face-down cards and one face-up card on that pile.
        /// </summary>
        public IEnumerator FillTutorialGameField(float delay)
        {
            int pillElements = _generation.Count;

            yield return new  WaitForSeconds(delay);

            for (int i = 0; i < pillElements; i++)
            {
                List<TutorialPillElementSequance> sequance = _generation[i].pillElementsSequences;
                int sequanceLength = sequance.Count;
                IPillElement pill = _generation[i].pillElement.GetComponent<IPillElement>();

                for (int j = 0; j < sequanceLength; j++)
                {
                    Card newCard = _cardFactory.GetCard((int) (sequance[j].cardsSuits), (int)sequance[j].cardsRanks, CardTypeEnum.tutorialCard);
                    if (sequance[j].isCardOpen)
                    {
                        newCard.RotateCard(0, true);
                    }
                    pill.AddCard(newCard);
                }
            }
            _nextStepButton.interactable = false;
        }

        /// <summary>
        /// Replays the cards stored by the last ShowSuit in order, stopping each note after its
        /// duration plus one second. With an empty _cards list it re-enables replay and calls back
        /// at once.
        /// </summary>
        public IEnumerator PlaySuit(System.Action endDisplaying)
        {
            _musicalInstrumentsController.StopPlaying();
            DisableNextStep();
            _isCanPlaySuit = false;
            int cardsCount = _cards.Count;

            for (int i = 0; i < cardsCount; i++)
            {
                Card card = _cards[i];
                _musicalInstrumentsController.SaveNoteForPlaying(card);
                // Waiting on the nested Delay lets a skip cut short only this card's wait.
                yield return StartCoroutine(Delay(card.noteData.notePlayingDuration + _EXTRA_TIME_PLAYING_MUSIC));
                _musicalInstrumentsController.StopPlaying();
            }

            _isCanPlaySuit = true;
            EnableNextStep();
            endDisplaying();
        }

        // Show cards for make displaying of "Hear the suit" task.
        public IEnumerator ShowSuit(SuitsEnum suitType, System.Action endDisplaying)
        {
            // Shows text part 0 alone and waits one second, then clears it. For i = 0 to 11 it
            // creates the rank i + 2 card of the suit, plays it, appends text part i + 1 and waits
            // for its note. A line break follows part 10 (i == 9, the rank 11 card). Part 13 and a
            // rank 1 card in slot 12 close the display; that card is shown but neither played nor
            // stored. So the parts list needs at least 14 entries and _cardsParents at least 13
            // slots.
            DisableNextStep();
            _musicalInstrumentsController.StopPlaying();
            _tutorialText.text = _currentTutorialTextParts[0];
            _isCanPlaySuit = false;
            _isCanPlayCard = false;
            yield return _suitShowingDelay;
            int cardSuit = (int)suitType;
            int endRank = 12;
            int needNewLine = 9;
            _tutorialText.text = string.Empty;

            for (int i = 0; i < endRank; i++)
            {
                Card card = _cardFactory.GetCard(cardSuit, i + 2, CardTypeEnum.tutorialUICard);
                _musicalInstrumentsController.SaveNoteForPlaying(card);
                _tutorialText.text += _currentTutorialTextParts[i + 1];
                if (i == needNewLine)
                {
                    _tutorialText.text += "\n";
                }

                SetupNewTutorialCard(card, i);

                yield return StartCoroutine(Delay(card.noteData.notePlayingDuration + _EXTRA_TIME_PLAYING_MUSIC));
                _musicalInstrumentsController.StopPlaying();
                // Stored only after its note has finished, so PlaySuit replays ranks 2 to 13 in
                // ascending order.
                _cards.Add(card);
            }

            _tutorialText.text += _currentTutorialTextParts[endRank + 1];

            Card tutorialCard = _cardFactory.GetCard(cardSuit, 1, CardTypeEnum.tutorialUICard);
            SetupNewTutorialCard(tutorialCard, endRank);

            _isCanPlaySuit = true;
            EnableNextStep();
            endDisplaying();
        }

        #region Random 4 Cards

        /// <summary>
        /// Shows four random cards in slots 0 to 3, playing each in turn. Random.Range with int
        /// bounds excludes the maximum, so ranks run from 2 to 13 and suits from 0 to 3, and
        /// repeats are possible. The cards are not stored, so a later tap plays only the tapped
        /// card.
        /// </summary>
        public IEnumerator ShowRandomFourCards(System.Action endDisplaying)
        {
            DisableNextStep();
            _isCanPlaySuit = false;
            _isCanPlayCard = false;
            int createdCardsCount = 4;
            int minCardRank = 2;
            int maxCardRank = 14;
            int suitsCount = 4;
            for (int i = 0; i < createdCardsCount; i++)
            {
                int randomRank = Random.Range(minCardRank, maxCardRank);
                int randomSuit = Random.Range(0, suitsCount);
                Card card = _cardFactory.GetCard(randomSuit, randomRank, CardTypeEnum.tutorialUICard);
                SetupNewTutorialCard(card, i);
                _musicalInstrumentsController.SaveNoteForPlaying(card);
                yield return StartCoroutine(Delay(card.noteData.notePlayingDuration + _EXTRA_TIME_PLAYING_MUSIC));
                _musicalInstrumentsController.StopPlaying();
            }

            _isCanPlayCard = true;
            EnableNextStep();
            endDisplaying();
        }

        #endregion Random 4 Cards

        #region C Cards

        /// <summary>
        /// Shows the rank 2 card of suits 0 to 3 in slots 0 to 3. It writes text part 0 and a line
        /// break first, then one part per card, so five parts are needed.
        /// </summary>
        public IEnumerator ShowCCards(System.Action endDisplaying)
        {
            _musicalInstrumentsController.StopPlaying();
            DisableNextStep();
            _isCanPlayCard = false;
            int cCardRank = 2;
            int createdCardsCount = 4;
            _tutorialText.fontSize = 19;
            _tutorialText.text = _currentTutorialTextParts[0] + "\n";

            for (int i = 0; i < createdCardsCount; i++)
            {
                _tutorialText.text += _currentTutorialTextParts[i + 1];

                Card card = _cardFactory.GetCard(i, cCardRank, CardTypeEnum.tutorialUICard);
                SetupNewTutorialCard(card, i);
                _musicalInstrumentsController.SaveNoteForPlaying(card);
                yield return StartCoroutine(Delay(card.noteData.notePlayingDuration + _EXTRA_TIME_PLAYING_MUSIC));
                _musicalInstrumentsController.StopPlaying();
            }

            _isCanPlayCard = true;
            EnableNextStep();
            endDisplaying();
        }

        #endregion C Cards

        #region Help Methods

        /// <summary>
        /// Turns the card face up, moves it into the given slot, and resets its local scale to one
        /// and its local position to the slot's origin.
        /// </summary>
        private void SetupNewTutorialCard(Card card, int parentIndex)
        {
            Transform cardTransfrom = card.transform;
            card.RotateCard(0, true);
            cardTransfrom.SetParent(_cardsParents[parentIndex].transform);
            cardTransfrom.localScale = Vector3.one;
            cardTransfrom.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Waits until duration seconds of real time have passed, re-reading the skip flag each
        /// frame; once the flag is set the target becomes zero and the wait ends.
        /// Time.realtimeSinceStartup ignores Time.timeScale. The flag is cleared on exit, so each
        /// skip shortens one wait only. Example: a 2 s note plus the extra second gives a duration
        /// of 3; skipping after 1 s ends the wait on the next frame.
        /// </summary>
        private IEnumerator Delay(float duration)
        {
            float startTime = Time.realtimeSinceStartup;
            float fraction = 0f;
            float endTime;
            while (fraction < 1f)
            {
                endTime = _isCurrentPartSkipped ? _DURATION_AFTER_SKIP : duration;
                fraction = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / endTime);
                yield return null;
            }
            ResetSkippingCurrentPart();
        }

        #endregion Help Methods
    }
}
