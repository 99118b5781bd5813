/*
 * Button handler that loads the menu scene asynchronously by build index (int)MenuScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Model.Enums;


namespace Assets.Scripts.UI
{
    public class ScanMenuUI : MonoBehaviour
    {
        public void OpenMenuScene()
        {
            SceneManager.LoadSceneAsync((int)ScenesEnum.MenuScene);
        }
    }
}
