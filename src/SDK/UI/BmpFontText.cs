/*
 * Turns a plain string into the characters of a bitmap font. Each input character becomes an
 * offset: either its StringUtils.ToInt value, or its index in s_FontText. That offset is moved
 * into the code range of the chosen BmpFontType and cast to a char. The resulting chars are joined
 * into the inherited text, and characters that match nothing are dropped.
 */
using com.bribevex.Common;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    public class BmpFontText : Text
    {
        /// <summary>
        /// 字体类型
        /// </summary>
        public BmpFontType fontType;

        public string inputText = string.Empty;

        /// <summary>
        /// The setter writes the converted string to the inherited text property.
        /// </summary>
        public string bmpText
        {
            get { return inputText; }
            set { text = getApplyText(fontType, value); }
        }

        /// <summary>
        /// 根据字符串串取得图片
        /// </summary>
        /// <param name="type">字体类型.</param>
        /// <param name="text">字符串串.</param>
        private static string getApplyText(BmpFontType type, string text)
        {
            // An empty input gives an empty result, and a null input throws when its Length is
            // read.
            string cText = string.Empty;
            for (int i = 0, count = text.Length; i < count; i++)
            {
                string itemText = text.Substring(i, 1);
                int ascii = getAscii(type, itemText);
                string str = getStr(ascii);
                cText += str;
            }
            return cText;
        }

        /// <summary>
        /// 字符串串里面的一个字符串所对应的ascii码
        /// </summary>
        private static int getAscii(BmpFontType type, string str)
        {
            // A result other than -1 from StringUtils.ToInt is used directly as the offset. For
            // example, with a fontType whose enum value is 1 and an offset of 3, the code is 200 +
            // 50 * 1 + 3 = 253.
            int s = StringUtils.ToInt(str);
            if (s != -1)
            {
                return _startId + _idLength * (int)type + s;
            }

            for (int i = 0; i < s_FontText.Length; i++)
            {
                if (s_FontText[i] == str)
                {
                    return _startId + _idLength * (int)type + i;
                }
            }

            // -1 marks a character not found in the table, and getStr turns it into an empty
            // string.
            return -1;
        }

        /// <summary>
        /// 可显示的字符，下标即为在每种字体编号段内的偏移
        /// </summary>
        private static readonly string[] s_FontText = new []
        {
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9",
            "+", "-", "x", "/", ".", 
            "K", "M",
            "万", "亿",
        };

        // 平摆数字的开始编号
        private static int _startId = 200;
        // 每种字体占用的编号数量
        private static int _idLength = 50;

        /// <summary>
        /// ascii码转成字符串
        /// </summary>
        private static string getStr(int ascii)
        {
            if (ascii < 1)
            {
                return string.Empty;
            }

            return ((char)ascii).ToString();
        }
    }
}
