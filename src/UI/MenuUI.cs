/*
 * On each fixed-timestep tick, enables the undo button only while the action controller reports at
 * least one action.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Controller;
using Assets.Scripts.Services;

namespace Assets.Scripts.UI
{
    public class MenuUI : MonoBehaviour
    {
        [SerializeField] private ActionController _actionController;
        [SerializeField] private Button _undoBtn;


        private void FixedUpdate()
        {
            _undoBtn.interactable = _actionController.ActionsCount > 0;
        }
    }
}
