/*
 * Asks Unity for a target of 60 frames per second when its object starts; this setting applies to
 * the whole application.
 */
using Assets.Scripts.Extensions;
using UnityEngine;

namespace Assets.Scripts.Controllers.Performance
{
    /// <summary>
    /// Controls solitaire's frame per second
    /// </summary>
    public class FPSController : MonoBehaviour
    {
        #region Unitu function

        private void Start()
        {
            Application.targetFrameRate = 60;
        }
        #endregion
    }
}
