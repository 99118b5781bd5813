/*
 * Gives a MonoBehaviour type a single shared instance. Instance finds an existing component in the
 * scene, or creates a GameObject named after the type and adds the component to it. Awake keeps
 * the first instance across scene loads and destroys the GameObject of any later duplicate.
 */
using UnityEngine;

namespace Assets.Scripts.Extensions
{
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        #region Fields.

        private static T _instance;

        #endregion Fields.

        #region Custom Properties.

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();

                    if (_instance == null)
                    {
                        GameObject obj = new GameObject();
                        obj.name = typeof(T).Name;
                        // AddComponent runs the new component's Awake before _instance is
                        // assigned, so that Awake sees null and registers the component.
                        _instance = obj.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        #endregion Custom Properties.

        #region Mono.

        protected virtual void Awake()
        {
            // An Instance read before this Awake may already have found this same object.
            if (_instance == null || _instance == this)
            {
                _instance = this as T;
                DontDestroyOnLoad(this);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        #endregion Mono.
    }
}
