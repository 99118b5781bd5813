// Stand-in for the Vuforia AR SDK: the AR camera starts the frame after a start callback is
// registered and calls every callback still registered; a card seen or lost by the camera is a
// message (CardFound, CardLost) that the player sends to the trackable's object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, DETECTED, TRACKED, EXTENDED_TRACKED }

        private readonly List<ITrackableEventHandler> _handlers = new List<ITrackableEventHandler>();

        public string TrackableName { get; set; }
        public Status CurrentStatus { get; private set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { _handlers.Add(handler); }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler) { return _handlers.Remove(handler); }

        private void CardFound() { ChangeStatus(Status.TRACKED); }

        private void CardLost() { ChangeStatus(Status.NO_POSE); }

        private void ChangeStatus(Status newStatus)
        {
            Status previousStatus = CurrentStatus;
            CurrentStatus = newStatus;
            _handlers.ToList().ForEach(handler => handler.OnTrackableStateChanged(previousStatus, newStatus));
        }
    }

    public class TurnOffBehaviour : MonoBehaviour { }

    public class VuforiaARController
    {
        private readonly List<Action> _startedCallbacks = new List<Action>();
        private ARCamera _camera;

        public static VuforiaARController Instance { get; } = new VuforiaARController();

        /// <summary>The callback runs each time an AR camera starts, until it is unregistered.</summary>
        public void RegisterVuforiaStartedCallback(Action callback)
        {
            if (_camera == null)
            {
                _camera = new GameObject("ARCamera").AddComponent<ARCamera>();
            }
            _startedCallbacks.Add(callback);
        }

        public void UnregisterVuforiaStartedCallback(Action callback) { _startedCallbacks.Remove(callback); }

        /// <summary>The AR camera of the scene; it starts before its first frame.</summary>
        private class ARCamera : MonoBehaviour
        {
            private void Start() { Instance._startedCallbacks.ToList().ForEach(callback => callback()); }
        }
    }
}
