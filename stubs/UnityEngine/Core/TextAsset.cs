// Stands in for UnityEngine.TextAsset: the bytes of a file under the Resources folder, and its text
// decoded as UTF-8.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public string text
        {
            get
            {
                int start = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, start, m_bytes.Length - start);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
