/*
 * Gives each type argument T one lazily created shared instance, built once under a lock through
 * ReflectionUtils.New; each closed generic type has its own lock and instance.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 非Unity相关的单例
    /// </summary>
    public class Singleton<T>
    {
        public Singleton()
        {
        }

        private static object s_Lock = new object();

        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance != null) return s_Instance;
                lock (s_Lock)
                {
                    if (s_Instance == null) s_Instance = (T) ReflectionUtils.New(typeof(T));
                }
                return s_Instance;
            }
        }
    }
}
