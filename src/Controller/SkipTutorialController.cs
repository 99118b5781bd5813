using UnityEngine;
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Allows player to skip tutorial
    /// </summary>
    public class SkipTutorialController : MonoBehaviour
    {
        #region Public Functions
        /// <summary>
        /// Button on click
        /// </summary>
        public void SkipTutorialOnClick()
        {
            // Setting this flag stops LoadingSceneController from sending the player back to the
            // tutorial.
            Singleton<GameOptions>.Instance.isNormalGame = true;
            FindObjectOfType<MusicalInstrumentsController>().StopPlaying();
            // 1 is the menu scene id in SceneController.LoadScene.
            Singleton<SceneController>.Instance.LoadScene(1);
        }
        #endregion
    }
}
