/*
 * Provides one MonoBehaviour instance of T per type argument, found in the loaded scene or created
 * on a new GameObject kept across scene loads. It refuses to create one after any instance has
 * been destroyed.
 */
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Common
{
    public class UnitySingletonPersistent<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static object s_Lock = new object();
        private static T s_Instance;
        private static bool s_ApplicationIsQuitting = false;

        public static T Instance
        {
            get
            {
                if (s_ApplicationIsQuitting)
                {
                    LogManager.LogWarning(
                        "[Singleton] Instance '" + typeof(T) +
                        "' already destroyed on application quit. Won't create again - returning null.");
                    return null;
                }

                lock (s_Lock)
                {
                    if (s_Instance != null) return s_Instance;
                    s_Instance = (T) FindObjectOfType(typeof(T));
                    // When more than one exists, the error is logged but the first one found is
                    // still cached and returned.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        LogManager.LogError(
                            "[Singleton] Something went really wrong  - there should never be more than 1 singleton! Reopening the scene might fix it.");
                        return s_Instance;
                    }

                    if (s_Instance != null) return s_Instance;
                    var singleton = new GameObject(StringUtils.LinkText("(singleton) ", TypeUtils.GetTypeNameWithoutNamespace(typeof(T))));
                    s_Instance = GameObjectHelper.TouchComponent<T>(singleton);

                    // Outside play mode the created object is not marked to survive scene loads.
                    if (Application.isPlaying) DontDestroyOnLoad(singleton);

                    return s_Instance;
                }
            }
        }

        protected virtual void OnDestroy()
        {
            // Set on any destruction, not only at quit, after which Instance returns null for this
            // T.
            s_ApplicationIsQuitting = true;
        }
    }
}
