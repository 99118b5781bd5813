// Stand-in for the Unity engine's runtime services: clock, screen, input, camera, 2D hits,
// resources, coroutine yields, rendering and sound components and the Animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>One simulated clock, advanced a frame (1/60 s) at a time.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, where Unity reports the current window or display size in pixels.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = ".";
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Prints the address instead of opening it in the system browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Player.Print("[url] " + url); }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    /// <summary>Looks along +z from z = -10; a screen point is the world point.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Always one instance attached to no object, where Unity returns the first enabled camera
        /// tagged MainCamera, or null if there is none.
        /// </summary>
        public static Camera main { get; } = new Camera();

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -10f), new Vector3(0f, 0f, 1f)); }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal bool Holds(float x, float y)
        {
            Vector3 center = transform.position;
            return Math.Abs(x - center.x) <= size.x / 2f && Math.Abs(y - center.y) <= size.y / 2f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>Every live collider whose box holds the origin, nearest to the camera first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            // Ignores the direction and counts only boxes that contain the origin, where Unity
            // casts along the direction and sorts hits by distance along it.
            return World.LiveComponents().OfType<BoxCollider2D>()
                .Where(box => box.enabled && box.Holds(origin.x, origin.y))
                .Select((box, index) => new { box, index })
                .OrderBy(hit => hit.box.transform.position.z).ThenByDescending(hit => hit.index)
                .Select(hit => new RaycastHit2D { collider = hit.box }).ToArray();
        }
    }

    public static class Resources
    {
        /// <summary>Reads the Resources folder shipped beside the program; null for a missing file.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder) || !Directory.EnumerateFiles(folder).Any(file => Path.GetFileNameWithoutExtension(file) == name))
            {
                return null;
            }
            // Any file with that name, whatever its extension, gives a new empty instance of the
            // requested type on each call, where Unity returns the loaded asset itself and null
            // when it is not of that type.
            var asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = name;
            return asset;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal object waitFor;
        internal float resumeAt;
        internal int frame;
        internal bool atEndOfFrame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
    }

    /// <summary>Prints one line for what it plays, stops, pauses or resumes.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        private bool _playing;
        private bool _paused;

        public bool isPlaying { get { return _playing && !_paused; } }

        public void Play()
        {
            _playing = true;
            _paused = false;
            Say("plays " + (clip == null ? "nothing" : clip.name));
        }

        public void PlayOneShot(AudioClip oneShotClip)
        {
            if (oneShotClip == null)
            {
                Player.Print("[error] PlayOneShot was called with a null AudioClip.");
                return;
            }
            _playing = true;
            Say("plays " + oneShotClip.name);
        }

        public void Stop()
        {
            if (_playing)
            {
                _playing = false;
                _paused = false;
                Say("stops");
            }
        }

        public void Pause()
        {
            if (isPlaying)
            {
                _paused = true;
                Say("pauses");
            }
        }

        public void UnPause()
        {
            if (_paused)
            {
                _paused = false;
                Say("resumes");
            }
        }

        private void Say(string what) { Player.Print("[sound] " + name + " " + what + (mute ? " (muted)" : string.Empty)); }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>One state of the Animator's map: the objects its clip shows and hides and the events it sends.</summary>
    public class AnimatorState
    {
        public List<GameObject> activate = new List<GameObject>();
        public List<GameObject> deactivate = new List<GameObject>();
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    /// <summary>
    /// Enters states of the map that the scene code gives it (the stand-in for the controller
    /// asset): "Entry" first, then one per trigger, or "name=value" per integer. Unknown states do
    /// nothing; events go to this object by SendMessage.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();

        private readonly Queue<string> _requested = new Queue<string>();
        private AnimatorState _current;
        private float _enteredAt;
        private int _nextEvent;
        private bool _entered;

        public void SetTrigger(string name) { _requested.Enqueue(name); }

        public void SetInteger(string name, int value) { _requested.Enqueue(name + "=" + value); }

        internal void Tick()
        {
            if (!_entered)
            {
                _entered = true;
                Enter("Entry");
            }
            while (_requested.Count > 0)
            {
                Enter(_requested.Dequeue());
            }
            while (_current != null && _nextEvent < _current.events.Count &&
                   _current.events[_nextEvent].time <= Time.realtimeSinceStartup - _enteredAt + 0.0001f)
            {
                gameObject.SendMessage(_current.events[_nextEvent++].functionName);
            }
        }

        private void Enter(string stateName)
        {
            AnimatorState state;
            if (!states.TryGetValue(stateName, out state))
            {
                return;
            }
            _current = state;
            _enteredAt = Time.realtimeSinceStartup;
            _nextEvent = 0;
            state.activate.ForEach(go => go.SetActive(true));
            state.deactivate.ForEach(go => go.SetActive(false));
            _current.events.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }
}
