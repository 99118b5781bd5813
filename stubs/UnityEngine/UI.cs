// Stand-in for Unity's UI, events, pointer handlers and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }

        public void RemoveListener(UnityAction call) { _listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Stand-in for the build settings: the code that builds scene buildIndex.</summary>
        public static void RegisterScene(int buildIndex, string sceneName, Action builder)
        {
            World.scenes[buildIndex] = Tuple.Create(sceneName, builder);
        }

        /// <summary>Finishes at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { World.pendingLoad = sceneBuildIndex; }

        /// <summary>Finishes over the next frames; isDone then turns true.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation();
            // The load always finishes a fixed AsyncLoadFrames (30) frames later, unlike Unity,
            // where the time depends on the loading work.
            World.asyncLoads.Add(Tuple.Create(operation, sceneBuildIndex, World.frame + World.AsyncLoadFrames));
            return operation;
        }
    }
}
