/*
 * Lets the player leave the tutorial for the menu: it marks the game as normal, stops the
 * instrument and loads the menu.
 */
using UnityEngine;
using Assets.Scripts.Extensions;
using Assets.Scripts.Model.Data;
using Assets.Scripts.Model.Enums;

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
            // Without this flag, LoadingSceneController would send a player with an unfinished
            // tutorial straight back to the tutorial scene.
            Singleton<GameOptions>.Instance.isNormalGame = true;
            FindObjectOfType<MusicalInstrumentsController>().StopPlaying();
            Singleton<SceneController>.Instance.LoadScene((int)ScenesEnum.MenuScene);
        }
        #endregion
    }
}
