// Stand-in for the Unity engine's player core: the live objects, messages by reflection, deferred
// destruction, Instantiate, coroutines, the frame and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal const int AsyncLoadFrames = 30;
        private const double _FRAME_TIME = 1.0 / 60.0;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<int, Tuple<string, Action>> scenes = new Dictionary<int, Tuple<string, Action>>();
        internal static readonly List<Tuple<AsyncOperation, int, int>> asyncLoads = new List<Tuple<AsyncOperation, int, int>>();
        internal static int? pendingLoad;
        internal static int frame;

        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> _methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        private static List<Component> _deferredAwake;
        private static double _clock;
        private static bool _isEndOfFrame;

        internal static IEnumerable<GameObject> Live() { return objects.Where(go => !go.destroyed && go.activeInHierarchy).ToList(); }

        internal static List<Component> LiveComponents() { return Live().SelectMany(go => go.components).Where(c => !c.destroyed).ToList(); }

        internal static void Reset()
        {
            objects.ToList().ForEach(DestroyNow);
            objects.Clear();
            coroutines.Clear();
            scenes.Clear();
            asyncLoads.Clear();
            _destroyQueue.Clear();
            pendingLoad = null;
            frame = 0;
            _clock = 0;
            Time.realtimeSinceStartup = 0f;
            Input.mousePosition = Vector3.zero;
        }

        #region Messages.

        internal static void Added(Component component)
        {
            if (component.gameObject.isPrefab)
            {
                return;
            }
            if (_deferredAwake != null)
            {
                _deferredAwake.Add(component);
            }
            else if (component.gameObject.activeInHierarchy)
            {
                Awake(component);
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isPrefab || go.destroyed)
            {
                return;
            }
            if (!active)
            {
                go.Subtree().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList().ForEach(StopCoroutines);
                return;
            }
            if (_deferredAwake == null)
            {
                go.Subtree(true).SelectMany(g => g.components).Where(c => !c.awoken).ToList().ForEach(Awake);
            }
        }

        internal static void MakePrefab(GameObject prefab)
        {
            foreach (GameObject go in prefab.Subtree())
            {
                go.isPrefab = true;
                objects.Remove(go);
                if (_deferredAwake != null)
                {
                    _deferredAwake.RemoveAll(c => c.gameObject == go);
                }
            }
        }

        private static void Awake(Component component)
        {
            component.awoken = true;
            Invoke(component, "Awake");
        }

        /// <summary>Calls a private, protected, inherited or public method of a script; false when it has none.</summary>
        internal static bool Invoke(Component component, string methodName, params object[] args)
        {
            MethodInfo method = FindMethod(component.GetType(), methodName, args.Length);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string methodName, int argsCount)
        {
            var key = Tuple.Create(type, methodName, argsCount);
            MethodInfo method;
            if (!_methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != null && t.Assembly != typeof(World).Assembly; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == argsCount);
                }
                _methods[key] = method;
            }
            return method;
        }

        internal static void SendMessage(GameObject go, string methodName)
        {
            bool isReceived = false;
            foreach (Component component in go.components.ToList())
            {
                isReceived |= component is MonoBehaviour && Invoke(component, methodName);
            }
            if (!isReceived)
            {
                Player.Print("[error] SendMessage " + methodName + " has no receiver on " + go.name + "!");
            }
        }

        internal static void Broadcast(string methodName, params object[] args)
        {
            LiveComponents().OfType<MonoBehaviour>().ToList().ForEach(c => Invoke(c, methodName, args));
        }

        internal static void LogException(Exception e) { Player.Print("[exception] " + e); }

        #endregion Messages.

        #region Destroy and Instantiate.

        internal static void Destroy(Object obj)
        {
            if (!Object.IsNull(obj) && !_destroyQueue.Contains(obj))
            {
                _destroyQueue.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                if (component.awoken && component is MonoBehaviour)
                {
                    // Only OnDestroy is sent here. This stub never sends OnEnable or OnDisable,
                    // whereas Unity sends OnDisable to an enabled script on an active object
                    // before OnDestroy, and OnEnable on activation.
                    Invoke(component, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)obj;
            go.transform.children.ToList().ForEach(child => DestroyNow(child.gameObject));
            go.components.ToList().ForEach(DestroyNow);
            go.destroyed = true;
            go.transform.destroyed = true;
            go.transform.Attach(null);
            objects.Remove(go);
        }

        /// <summary>
        /// Clones the hierarchy and the serialized fields of its components; references inside it
        /// point at the clones. The clone is live and awake at once.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.Subtree().SelectMany(go => go.components).ToList().ForEach(Added);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.Attach(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                go.Attach(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool isEngineType = t.Assembly == typeof(World).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every public or SerializeField field is copied whatever its type, readonly
                    // fields included. Values other than Objects, arrays and generic lists are
                    // shared by reference. Unity copies only serializable fields and gives plain
                    // serializable class values their own copies.
                    if (isEngineType || field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                    {
                        field.SetValue(target, MapValue(field.GetValue(source), map));
                    }
                }
            }
            var behaviour = source as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)target).enabled = behaviour.enabled;
            }
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped))
            {
                return mapped;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(MapValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(MapValue(item, map));
                }
                return copy;
            }
            return value;
        }

        #endregion Destroy and Instantiate.

        #region Coroutines.

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject.isPrefab || !owner.gameObject.activeInHierarchy)
            {
                Player.Print("[error] Coroutine couldn't be started because " + owner.name + " is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList().ForEach(c => c.done = true);
        }

        private static void Step(Coroutine coroutine)
        {
            bool isRunning;
            try
            {
                isRunning = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                isRunning = false;
            }
            if (!isRunning)
            {
                coroutine.done = true;
                return;
            }
            coroutine.waitFor = coroutine.routine.Current;
            coroutine.frame = frame;
            coroutine.atEndOfFrame = _isEndOfFrame;
            var wait = coroutine.waitFor as WaitForSeconds;
            if (wait != null)
            {
                coroutine.resumeAt = (float)(_clock + wait.seconds);
            }
        }

        private static bool IsReady(Coroutine c)
        {
            if (c.waitFor is WaitForEndOfFrame)
            {
                return _isEndOfFrame && !(c.frame == frame && c.atEndOfFrame);
            }
            if (c.waitFor is Coroutine)
            {
                return ((Coroutine)c.waitFor).done;
            }
            if (c.waitFor is AsyncOperation)
            {
                return ((AsyncOperation)c.waitFor).isDone;
            }
            if (c.waitFor is WaitForSeconds)
            {
                return !_isEndOfFrame && c.frame < frame && _clock >= c.resumeAt - 1e-4;
            }
            return !_isEndOfFrame && c.frame < frame;
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.done)
                {
                    continue;
                }
                if (Object.IsNull(coroutine.owner) || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                }
                else if (IsReady(coroutine))
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        #endregion Coroutines.

        #region Frame.

        /// <summary>Start, FixedUpdate, Update, coroutines, animators, end of frame, destruction, loading.</summary>
        internal static void Frame()
        {
            frame++;
            // Each frame advances the clock by exactly 1/60 s, so Time.realtimeSinceStartup and
            // WaitForSeconds follow frame counts. In Unity each step is the measured frame
            // duration.
            _clock += _FRAME_TIME;
            Time.realtimeSinceStartup = (float)_clock;
            _isEndOfFrame = false;

            StartNew();
            // FixedUpdate runs exactly once per frame, just before Update, and LateUpdate is never
            // sent. Unity runs FixedUpdate zero or more times per frame on its own timestep and
            // sends LateUpdate after Update.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in LiveBehaviours().Where(b => b.started))
                {
                    if (IsLive(behaviour))
                    {
                        Invoke(behaviour, message);
                    }
                }
            }
            ResumeCoroutines();
            foreach (Animator animator in LiveComponents().OfType<Animator>())
            {
                if (IsLive(animator))
                {
                    animator.Tick();
                }
            }

            _isEndOfFrame = true;
            ResumeCoroutines();
            List<Object> destroyed = _destroyQueue.ToList();
            _destroyQueue.Clear();
            destroyed.ForEach(DestroyNow);
            LoadScenes();
        }

        /// <summary>Start for the scripts that have none yet; also before input is delivered, as in Unity.</summary>
        internal static void StartNew()
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours().Where(b => b.awoken && !b.started))
            {
                if (IsLive(behaviour))
                {
                    behaviour.started = true;
                    Invoke(behaviour, "Start");
                }
            }
        }

        private static List<MonoBehaviour> LiveBehaviours() { return LiveComponents().OfType<MonoBehaviour>().ToList(); }

        private static bool IsLive(Behaviour behaviour) { return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy; }

        private static void LoadScenes()
        {
            foreach (var load in asyncLoads.Where(l => l.Item3 <= frame).ToList())
            {
                asyncLoads.Remove(load);
                Load(load.Item2);
                load.Item1.isDone = true;
            }
            if (pendingLoad.HasValue)
            {
                int buildIndex = pendingLoad.Value;
                pendingLoad = null;
                Load(buildIndex);
            }
        }

        /// <summary>Destroys all but the DontDestroyOnLoad roots, builds the scene, then wakes it.</summary>
        private static void Load(int buildIndex)
        {
            objects.Where(go => go.transform.parent == null && !go.keepOnLoad).ToList().ForEach(DestroyNow);
            // A build index that was never registered throws KeyNotFoundException here, whereas
            // Unity logs an error and loads nothing.
            Player.Print("[scene] " + scenes[buildIndex].Item1);
            _deferredAwake = new List<Component>();
            List<Component> built;
            try
            {
                scenes[buildIndex].Item2();
            }
            finally
            {
                built = _deferredAwake;
                _deferredAwake = null;
            }
            built.Where(c => !c.destroyed && !c.awoken && c.gameObject.activeInHierarchy).ToList().ForEach(Awake);
        }

        #endregion Frame.
    }
}
