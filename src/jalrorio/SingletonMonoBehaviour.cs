using UnityEngine;

namespace jalrorio
{
    /// <summary>
    /// One component of type T for the whole run: the one in the scene, else a new persistent object
    /// that carries it. Read Instance on the main thread first, since it may create the object.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        instance = go.AddComponent<T>();
                        DontDestroyOnLoad(go);
                    }
                }
                return instance;
            }
        }
    }
}
