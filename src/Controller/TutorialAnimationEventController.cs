/*
 * Exposes parameterless public methods that only forward calls to TutorialController,
 * CardsAppearanceController and TutorialTurnController. An Animator or UI event can call them to
 * start displays, toggle the next-step hint, begin the tutorial game and advance steps. This
 * component owns the touch-block coroutine, so stopping its coroutines also ends a pending block.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.Enums;

using UnityEngine;

namespace Assets.Scripts.Controller
{
    public class TutorialAnimationEventController : MonoBehaviour
    {
        #region Fields.

        [SerializeField]
        private CardsAppearanceController _cardsAppearanceController;

        [SerializeField]
        private TutorialTurnController _tutorialTurnController;

        [SerializeField]
        private TutorialController _tutorialController;

        [SerializeField]
        private ComandController _commandController;

        #endregion Fields.

        #region Animation Events Methods.

        public void ShowRandomFourCards()
        {
            _tutorialController.ShowFourCard(FourCardType.Random); 
        }

        public void ShowCCards()
        {
            _tutorialController.ShowFourCard(FourCardType.C);
        }

        public void ShowSuit()
        {
            _tutorialController.ShowNextSuit();
        }

        public void ShowNextStepText()
        {
            _cardsAppearanceController.EnableNextStep();
        }

        /// <summary>
        /// Besides hiding the hint, marks the step Completed, so the next press in
        /// TutorialController.NextButtonOnClick advances to the next step.
        /// </summary>
        public void HideNextStepText()
        {
            _tutorialController.CurrentStepType = StepType.Completed;
            _cardsAppearanceController.DisableNextStep();
        }

        public void ShowTutorialText()
        {
            _cardsAppearanceController.ShowTutorialText();
        }

        public void StartTutorialGame()
        {
            _cardsAppearanceController.StartTutorialGame();
        }

        public void DisplayTutorialHint()
        {
            _tutorialTurnController.InitializeTurnController();
        }

        /// <summary>
        /// Stops any earlier block first, so a repeated call restarts the one-second window instead
        /// of running two overlapping ones.
        /// </summary>
        public void BlockTouch()
        {
            StopAllCoroutines();
            StartCoroutine(_tutorialController.BlockTouch());
        }

        public void PrepareNextStep()
        {
            _cardsAppearanceController.PrepareNextStep();
        }

        public void ShowNextTutorialStep()
        {
            _tutorialController.NextTutorialStepOnClick();
        }

        #endregion Animation Events Methods.
    }
}
