/*
 * Runs in the loading scene. On Start it begins loading the target scene in the background, and it
 * shows the scan disclaimer only when SceneController's chosen scene is the scan scene.
 */
using Assets.Scripts.Model.Data;
using UnityEngine;
using Assets.Scripts.Extensions;
using System.Collections;
using UnityEngine.SceneManagement;
using Assets.Scripts.Model.Enums;
using Assets.Scripts.Services;

namespace Assets.Scripts.Controller
{
    /// <summary>
    /// Controls loading scene
    /// </summary>
    public class LoadingSceneController : MonoBehaviour
    {
        #region Serialized Variables
        [SerializeField]
        private GameObject _ScanDisclamer;
        #endregion

        #region Unity Functions
        private void Start()
        {
            StartCoroutine(LoadScene());
            CheckScanDisclamer();
        }
        #endregion

        #region Internal Functions
        private void CheckScanDisclamer()
        {
            _ScanDisclamer.SetActive(Singleton<SceneController>.Instance.LoadingScene==ScenesEnum.ScanScene);
        }

        private IEnumerator LoadScene()
        {
            // Scene build indexes equal the ScenesEnum values. The loop yields one frame at a time
            // until loading finishes.
            AsyncOperation loadingOperation = SceneManager.LoadSceneAsync((int)GetScene());
            while(!loadingOperation.isDone)
            {
                yield return null;
            }
        }

        private ScenesEnum GetScene()
        {
            // A player who has not finished the solitaire tutorial and has not chosen a normal
            // game is sent to the tutorial, whatever scene was requested.
            if(!Singleton<PlayerDataController>.Instance.PlayerData.isSolitaireTutorialComplete&&!Singleton<GameOptions>.Instance.isNormalGame)
            {
                return ScenesEnum.TutorialScene;
            }
            return Singleton<SceneController>.Instance.LoadingScene;
        }

        #endregion
    }
}
