/*
 * Keeps the tutorial's step state and reacts to the next button. Advancing a step increments the
 * step index, loads that step's text parts into CardsAppearanceController and sets the animator's
 * NextStep integer. Suit steps instead walk _currentSuit down from 3 to 0, starting one ShowSuit
 * coroutine per suit. Display coroutines run on this component and report back through
 * EndDisplayingSuit or EndDisplayingCards. These callbacks set _isSuitDisplayed and, once nothing
 * is left to show, mark the step Completed; NextButtonOnClick reads that state to advance, show
 * the next suit or skip the current card wait.
 */
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Model.Structures;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controller
{
    public class TutorialController : MonoBehaviour
    {
        #region Constants.

        /// <summary>
        /// Used twice by DelayBeforeLastTutorialPart: once before the next button is enabled and
        /// again before the last animation, four seconds in all.
        /// </summary>
        private const float _DELAY_BEFORE_LAST_TUTORIAL_PART = 2.0f;
        private const float _DELAY_BEFORE_CAN_CLICK = 1.0f;

        #endregion Constants.

        #region Custom Fields.

        [SerializeField]
        private TutorialAnimationEventController _tutorialAnimationEventController;

        [SerializeField]
        private TutorialHintController _tutorialHintController;

        [SerializeField]
        private HintContonroller _hintContonroller;

        [SerializeField]
        private CardsAppearanceController _cardsAppearanceController;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private Button _nextStepButton;

        [SerializeField]
        private Text _tutorialText;

        [SerializeField]
        private List<TutorialTextStructure> _tutorialTextStructure;

        [SerializeField]
        private List<TutorialTextStructure> _suitsTextStructure;

        private WaitForSeconds _clickDelay;

        /// <summary>
        /// Replaces the tutorial text when ChangeTextInChooseInstrumentTextOnClick runs.
        /// </summary>
        private string _extraTextForChooseInstrumentStep = "You can always change instrument in game options.";

        private int _currentTutorialStep;
        /// <summary>
        /// Index of the next suit to show. ShowNextSuit uses it and then decrements it, so it is -1
        /// after suit 0 has been shown.
        /// </summary>
        private int _currentSuit = 3;

        #endregion Custom Fields.

        /// <summary>
        /// False while a display coroutine runs and true once its callback fires. NextButtonOnClick
        /// skips the current wait while it is false.
        /// </summary>
        private bool _isSuitDisplayed;

        /// <summary>
        /// Set to Displaying when a display starts. It becomes Completed when the step is over,
        /// either through the end callbacks or through
        /// TutorialAnimationEventController.HideNextStepText.
        /// </summary>
        public StepType CurrentStepType;

        #region Custom Properties.

        public SuitsEnum CurrentSuit
        {
            get
            {
                return (SuitsEnum)_currentSuit;
            }
        }

        public int CurrentTutorialStep
        {
            get
            {
                return _currentTutorialStep;
            }
        }

        public bool IsTutorialFinished { get; private set; }

        #endregion Custom Properties.

        #region Mono.

        private void Awake()
        {
            _nextStepButton.interactable = true;
            IsTutorialFinished = false;
            _clickDelay = new WaitForSeconds(_DELAY_BEFORE_CAN_CLICK);
        }

        #endregion Mono.

        /// <summary>
        /// Sets the finished flag, which makes NextButtonOnClick ignore further presses. It then
        /// destroys the tutorial hint object and starts the hint controller.
        /// </summary>
        public void FinishedTutorial()
        {
            IsTutorialFinished = true;
            Destroy(_tutorialHintController.gameObject);
            _hintContonroller.StartHint();
        }

        #region Tutorial Steps.

        public void ChangeTextInChooseInstrumentTextOnClick()
        {
            _tutorialText.text = _extraTextForChooseInstrumentStep;
        }

        /// <summary>
        /// Moves to the next step with no bound check, so the incremented index must exist in
        /// _tutorialTextStructure. The skip flag is reset before the animator receives the new step
        /// number.
        /// </summary>
        public void NextTutorialStepOnClick()
        {
            _currentTutorialStep++;
            CurrentStepType = StepType.Displaying;
            _cardsAppearanceController.ResetSkippingCurrentPart();
            _cardsAppearanceController.SetCurrentTextParts(_tutorialTextStructure[_currentTutorialStep].tutorialTextParts);
            _animator.SetInteger("NextStep", _currentTutorialStep);
        }

        /// <summary>
        /// Starts the display of suit _currentSuit. It first stops coroutines here and on the
        /// animation event controller, which cancels a running suit display and any pending touch
        /// block, so the button stays enabled. It then clears the previous cards, loads the suit's
        /// text parts and starts ShowSuit on this component. Example: the first call shows suit 3
        /// and leaves _currentSuit at 2.
        /// </summary>
        public void ShowNextSuit()
        {
            _nextStepButton.interactable = true;
            CurrentStepType = StepType.Displaying;
            _isSuitDisplayed = false;
            _tutorialAnimationEventController.StopAllCoroutines();
            _cardsAppearanceController.ResetSkippingCurrentPart();
            StopAllCoroutines();
            _cardsAppearanceController.PrepareNextStep();
            _cardsAppearanceController.SetCurrentTextParts(_suitsTextStructure[_currentSuit].tutorialTextParts);
            StartCoroutine(_cardsAppearanceController.ShowSuit((SuitsEnum)_currentSuit, EndDisplayingSuit));
            _currentSuit--;
        }

        /// <summary>
        /// Starts either the random or the rank-2 four-card display; its end callback completes the
        /// step as soon as it runs.
        /// </summary>
        public void ShowFourCard(FourCardType fourCardType)
        {
            CurrentStepType = StepType.Displaying;
            _isSuitDisplayed = false;

            if (fourCardType == FourCardType.Random)
            {
                StartCoroutine(_cardsAppearanceController.ShowRandomFourCards(EndDisplayingCards));
            }
            else
            {
                StartCoroutine(_cardsAppearanceController.ShowCCards(EndDisplayingCards));
            }
        }

        /// <summary>
        /// Replays the stored suit. EndDisplayingSuit runs again, but _currentSuit is unchanged, so
        /// it completes the step only if every suit has already been shown.
        /// </summary>
        public void RepeatPlayingSuit()
        {
            _isSuitDisplayed = false;
            CurrentStepType = StepType.Displaying;
            StartCoroutine(_cardsAppearanceController.PlaySuit(EndDisplayingSuit));
        }

        public void SkipDisplyingCards()
        {
            _cardsAppearanceController.SkipCurrentPart();
        }

        /// <summary>
        /// Advances the step and shows its text immediately, without the animator. On the last step
        /// it does nothing.
        /// </summary>
        public void ShowNextTutorialText()
        {
            if (_currentTutorialStep >= _tutorialTextStructure.Count - 1)
            {
                return;
            }

            _currentTutorialStep++;
            _cardsAppearanceController.SetCurrentTextParts(_tutorialTextStructure[_currentTutorialStep].tutorialTextParts);
            _cardsAppearanceController.ShowTutorialText();
        }

        /// <summary>
        /// Checks its cases in order. If the tutorial is finished, the press is ignored. A
        /// completed step is cleaned up and advanced. If the current suit has finished and a suit
        /// is left, the next suit is shown. If a display is still running, its current wait is
        /// skipped. Example: after suit 3 ends, _currentSuit is 2 and the press shows suit 2. After
        /// suit 0 ends, EndDisplayingSuit has already marked the step Completed, so the press
        /// advances instead.
        /// </summary>
        public void NextButtonOnClick()
        {
            if (IsTutorialFinished)
            {
                return;
            }

            if (CurrentStepType == StepType.Completed)
            {
                // Cancels any display coroutine started by this component before its cards are
                // destroyed.
                StopAllCoroutines();
                _cardsAppearanceController.PrepareNextStep();
                NextTutorialStepOnClick();
                return;
            }
            else if (_currentSuit >= 0 && _isSuitDisplayed)
            {
                ShowNextSuit();
                return;
            }
            else if (!_isSuitDisplayed)
            {
                SkipDisplyingCards();
                return;
            }
        }

        public void ShowLastTutorialStep()
        {
            ShowLastTutorialAnimation();
        }

        #endregion Tutorial Steps.

        /// <summary>
        /// Disables the next button for one second. It is started on
        /// TutorialAnimationEventController, whose coroutines ShowNextSuit may stop before this one
        /// re-enables the button.
        /// </summary>
        public IEnumerator BlockTouch()
        {
            _nextStepButton.interactable = false;
            yield return _clickDelay;
            _nextStepButton.interactable = true;
        }

        #region Show Suits.

        private void EndDisplayingCards()
        {
            _isSuitDisplayed = true;
            CurrentStepType = StepType.Completed;
            _cardsAppearanceController.ResetSkippingCurrentPart();
        }

        /// <summary>
        /// Completes the step only after suit 0, the last one, has been shown, because _currentSuit
        /// has already been decremented when this runs.
        /// </summary>
        private void EndDisplayingSuit()
        {
            _isSuitDisplayed = true;
            _cardsAppearanceController.ResetSkippingCurrentPart();
            if (_currentSuit < 0)
            {
                CurrentStepType = StepType.Completed;
            }
        }

        #region Help Methods.

        private void ShowLastTutorialAnimation()
        {
            ShowNextTutorialText();
            StartCoroutine(DelayBeforeLastTutorialPart()); 
        }

        /// <summary>
        /// Enables the next button after two seconds, then fires the LastAnimation trigger two
        /// seconds later.
        /// </summary>
        private IEnumerator DelayBeforeLastTutorialPart()
        {
            yield return new WaitForSeconds(_DELAY_BEFORE_LAST_TUTORIAL_PART);
            _nextStepButton.interactable = true;
            yield return new WaitForSeconds(_DELAY_BEFORE_LAST_TUTORIAL_PART);
            _animator.SetTrigger("LastAnimation");
        }

        #endregion Help Methods.

        #endregion Show Suits.
    }
}
