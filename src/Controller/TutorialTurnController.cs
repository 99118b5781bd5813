using Assets.Scripts.Model;
using Assets.Scripts.Model.Cards;

using UnityEngine;

namespace Assets.Scripts.Controller
{
    public class TutorialTurnController : MonoBehaviour
    {
        #region Fields.

        [SerializeField]
        private TutorialGameModel _tutorialGameModel;

        #endregion Fields.

        #region Custom Properties.

        /// <summary>
        /// False until the tutorial game field is initialized from an animation event.
        /// </summary>
        public bool IsGameTutorialStart { get; private set; }

        #endregion Custom Properties.

        #region Mono.

        private void Awake()
        {
            IsGameTutorialStart = false;
        }

        #endregion Mono.

        public void InitializeTurnController()
        {
            _tutorialGameModel.Initialize();
            IsGameTutorialStart = true;
        }

        public bool IsCanMakeTurn(Card clickedCard)
        {
            return _tutorialGameModel.IsCanStartTurnFrom(clickedCard);
        }

        public bool IsCanEndTurn(Card clickedCard)
        {
            return _tutorialGameModel.IsCanEndTurnTo(clickedCard);
        }

        /// <summary>
        /// Display movements which was maked in tutorial.
        /// </summary>
        public void DisplayLastTurn()
        {
            // With no recorded turns nothing is shown.
            if (_tutorialGameModel.TurnsCount > 0)
            {
                _tutorialGameModel.DisplayLastTurn();
            }
        }

        /// <summary>
        /// Try end turn in table. If card is not correct - will be showed incorrect animation.
        /// </summary>
        /// <param name="isItClickMove">Is end turn by click - will be needed for oppening deck card.</param>
        public void EndTurn(bool isItClickMove = false)
        {
            _tutorialGameModel.EndTurn(isItClickMove);
        }
    }
}
