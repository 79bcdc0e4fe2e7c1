/*
 * Holds a key string and two stream and file helpers. XXTEADecrypt reads the whole file, runs its
 * bytes through XXTEA.Encrypt with the given key, and writes the result back over the same path.
 * It logs and returns if the file is missing.
 */
using System.IO;

namespace com.bribevex.Common
{
    public class EncryptUtil
    {
        /// <summary>
        /// hot update library encrypt key
        /// </summary>
        public static string HOT_UPDATE_LIBRARY_ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER";

        public static MemoryStream DESDecrypt(MemoryStream buffer)
        {
            return null;
        }

        public static void XXTEADecrypt(string path, string key)
        {
            if (!File.Exists(path))
            {
                LogManager.LogErrorFormat("{0} not exist ", path);
                return;
            }

            byte[] data = File.ReadAllBytes(path);

            byte[] newData = XXTEA.Encrypt(data, key);
            File.WriteAllBytes(path, newData);
        }
    }
}
