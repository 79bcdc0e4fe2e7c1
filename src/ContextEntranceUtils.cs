/*
 * Static holder for the entrance object and for a MonoBehaviour host, so that code outside a
 * MonoBehaviour can start and stop Unity coroutines. The start method finds and caches a host if
 * none was set. The stop methods reuse that same host, so they only reach routines started on it.
 * They also assume EntranceRoot is already set.
 */
using com.bribevex.Context.Game;

namespace com.bribevex
{
    /// <summary>
    /// 挡板
    /// </summary>
    public static class ContextEntranceUtils
    {
        public static Common.Entrance Entrance { get; set; }
        public static UnityEngine.MonoBehaviour EntranceRoot { get; set; }
        public static bool CanShellDestory { get; set; }

        public static UnityEngine.Coroutine StaticStartCoroutine(System.Collections.IEnumerator routine)
        {
            // Outside play mode no coroutine can run, so the method returns null and callers must
            // handle a null Coroutine.
            if (!UnityEngine.Application.isPlaying)
            {
                Common.LogManager.LogError("还没运行");
                return null;
            }
            // With no root assigned, the first MonoBehaviour that FindObjectOfType returns becomes
            // the host and is cached for later starts and stops.
            if (null == EntranceRoot) EntranceRoot = UnityEngine.Object.FindObjectOfType<UnityEngine.MonoBehaviour>();
            if (null == EntranceRoot)
            {
                Common.LogManager.LogError("EntranceRoot == null");
                return null;
            }

            if (null == EntranceRoot)
            {
                return UnityEngine.Object.FindObjectOfType<UnityEngine.MonoBehaviour>()
                    .StartCoroutine(routine);
            }
            else
            {
                return EntranceRoot.StartCoroutine(routine);
            }
        }

        public static void StaticStopCoroutine(System.Collections.IEnumerator routine)
        {
            EntranceRoot.StopCoroutine(routine);
        }

        public static void StaticStopCoroutine(string methodName)
        {
            EntranceRoot.StopCoroutine(methodName);
        }
        public static void StaticStopAllCoroutines()
        {
            EntranceRoot.StopAllCoroutines();
        }

        public static bool IsApplicationQuited
        {
            // Read-only view of the quit flag kept by GameRoot.
            get { return GameRoot.IsApplicationQuited; }
        }
    }
}
