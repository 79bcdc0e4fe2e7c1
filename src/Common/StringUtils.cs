/*
 * String helpers for Unity UI text: hex and Color constants, wrappers that put text into rich-text
 * tags, a converter that turns a custom <c=...&...> markup and #ddd emoji codes into those tags,
 * fixed-shape concatenation helpers, hand-written number parsers that return sentinel values
 * instead of throwing, enum lookup by name, MD5 hex digests and a Chinese numeral formatter. The
 * concatenation, formatting and MD5 helpers share one static StringBuilder: each takes
 * s_StringBuilderLock, clears the builder, appends and returns ToString before the lock is
 * released, so each result is a new string while the builder itself is reused. ShieldColorChars
 * runs UITextToUnity first and then strips color tags. ToEnum keeps a per-type cache of
 * name-to-value maps that is built on first use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using com.bribevex.SDK;
using UnityEngine;
using Color = UnityEngine.Color;

namespace com.bribevex.Common
{
    /// <summary>
    /// Every member is static, and most methods are extension methods on string, so they are called
    /// as text.FormatColor(...), "12".ToInt() and so on.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Colour strings in #RRGGBB form with the '#' included, so they can go straight into the
        /// string overload of FormatColor. They cannot go into HexToColor, which expects bare hex
        /// digits.
        /// </summary>
        public const string SystemQualityGreen = "#29E129";
        public const string SystemQualityRed = "#E12929";
        public const string SystemPaleYellow = "#C7B563";
        public const string SystemQualityYellow = "#FFCC00";
        public const string SystemQualityWhite = "#D1D1D1";
        public const string SystemQualityGray = "#909090";
        public const string SystemQualityBlue = "#2ECBFF";
        public const string SystemGray = "#909090";
        public const string SystemGrayNew = "#939191";
        public const string SystemPurple = "#D133FF";
        public const string SystemOrange = "#E69447";
        public const string SystemOrangeNew = "#D6A225";
        public const string SystemBlue = "#69A7FF";
        public const string SystemRed = "#FA5B71";
        public const string SystemRedNew = "#FC2020";
        public const string SystemWhite = "#FFFFFF";

        public const string JiBanWhite = "#DADADA";
        public const string JiBanGreen = "#51E845";
        public const string ToggleOff = "#83BC82";

        /// <summary>
        /// Separator and bracket strings. Minus[0] and Point[0] are what the number parsers compare
        /// characters against, so changing these values changes what ToInt, ToFloat and IsNumeric
        /// accept.
        /// </summary>
        public const string TabString         = "\t";
        public const string Colon             = ":";
        public const string Divide            = "/";
        public const string LeftDiagonal      = "/";
        public const string RightDiagonal     = "\\";
        public const string Multiplicative    = "x";
        public const string Percent           = "%";
        public const string BracketSmallLeft  = "(";
        public const string BracketSmallRight = ")";
        public const string BracketMiddleLeft = "[";
        public const string BracketMiddleRight = "]";
        public const string BracketBigLeft = "{";
        public const string BracketBigRight    = "}";
        public const string Minus             = "-";
        public const string Plus              = "+";
        public const string Comma             = ",";
        public const string Point             = ".";
        public const string VerticalLine      = "|";
        public const string UnderLine         = "_";
        public const string Blank             = " ";
        public const string Green             = "#00FF00";
        public const string Red               = "#FF0000";
        public const string Yellow            = "#FFFF00";
        public const string White             = "#FFFFFF";
        public const string Black             = "#000000";
        /// <summary>
        /// FormatUIString replaces this literal "#n" with a real newline after formatting.
        /// </summary>
        public const string LineBreakInUI     = "#n";
        public const string LineEnding        = "\n";
        /// <summary>
        /// TransformString turns this marker into LineEnding. UITextToUnity's pattern also splits
        /// its options from its text at the first '&amp;'.
        /// </summary>
        public const string NewLine        = "&n";
        public const string Star              = "*";
        public const string WhiteSpace        = " ";
        
        /// <summary>
        /// Components are in the 0 to 1 range, and the three-argument Color constructor sets alpha
        /// to 1.
        /// </summary>
        public static readonly Color ColorGreen = new Color(0.16f, 0.88f, 0.16f);
        public static readonly Color ColorBlue = new Color(0.26f, 0.76f, 1f);
        public static readonly Color ColorPurple = new Color(0.82f, 0.2f, 1f);
        public static readonly Color ColorYellow = new Color(1f, 0.83f, 0.14f);
        public static readonly Color ColorRed = new Color(0.96f, 0.13f, 0.13f);
        public static readonly Color ColorWhite = new Color(0.82f, 0.82f, 0.82f);
        public static readonly Color ColorGray = new Color(0.56f, 0.56f, 0.56f);
        public static readonly Color ColorOrange = new Color(0.96f, 0.67f, 0.30f);

        public static readonly string[] Diagonals = { LeftDiagonal, RightDiagonal };
        /// <summary>
        /// Both common line-ending forms, so a caller can pass the array to string.Split and catch
        /// either one.
        /// </summary>
        public static readonly string[] LineEndings = { "\n", "\r\n" };
        
        //开头为下面字符将过滤整行，这个步骤，在前面要最先做
        public const string        CommnetLineKeywordString        = "#";
        // 右侧不能加空格
        private const string TextBlankFormat  = "<b>{0}</b>";
        /// <summary>
        /// In each format below, {0} is the text and {1} is the attribute value. LinkFormat also
        /// puts square brackets around the visible text.
        /// </summary>
        private const string TextItalicFormat = "<i>{0}</i>";
        private const string TextColorFormat  = "<color={1}>{0}</color>";
        private const string TextSizeFormat  = "<size={1}>{0}</size>";
        private const string ImageFormat  = "<quad name={0} size={1} width={2} />";
        private const string LinkFormat  = "<a href={1}>[{0}]</a>";
        
        /// <summary>
        /// One builder is shared by every concatenation helper in this class. It may only be
        /// touched while s_StringBuilderLock is held, because two threads appending at the same
        /// time would mix their outputs.
        /// </summary>
        private static readonly StringBuilder s_StringBuilder = new StringBuilder();
        private static readonly object s_StringBuilderLock = new object();
	    /// <summary>
	    /// A UTF-16 encoder that GetEncoderLength uses to count bytes.
	    /// </summary>
	    private static readonly System.Text.Encoder s_Encoder = Encoding.Unicode.GetEncoder(); // 编码器

        public const string MAX = "MAX";

        public const char StarChar              = '*';
        public const char CommnetLineKeywordChar = '#';
        public const char TabChar               = '\t';
        public const char VerticalLineChar      = '|';
        public const char PercentChar           = '%';
        public const char CommaChar             = ',';
        public const char UnderLineChar         = '_';
        public const char PointChar             = '.';
        public const char WhiteSpaceChar        = ' ';
        public const char DivideChar            = '/';
        public const char RightDiagonalChar     = '\\';
        public const char SemicolonChar         = ';';
        /// <summary>
        /// Digit-count thresholds for ShowMillionUnits, measured on number.ToString(). A minus sign
        /// therefore counts toward the length.
        /// </summary>
        private const int  Wlenght              = 5;
		private const int  TWlenght             = 6;
		private const int  YLimit               = 9;

        public static string FormatBlank(this string text)
        {
            return string.Format(TextBlankFormat, text);
        }

        /// <summary>
        /// Shortens a number by cutting digits; nothing is rounded. Numbers shorter than the
        /// threshold (5 characters, or 6 when isTenWan is set) come back unchanged. Below 9
        /// characters the last four digits are dropped and "W" is added; from 9 characters the last
        /// eight are dropped and "Y" is added. Example: 12345 gives "1W", or "12345" when isTenWan
        /// is set; 1234567890 keeps 10 - 8 = 2 digits and gives "12Y".
        /// </summary>
        public static string ShowMillionUnits(long number, bool isTenWan = false)
        {
            var numberStr = number.ToString();
            if ((!isTenWan && numberStr.Length < Wlenght) || (isTenWan && numberStr.Length < TWlenght))
            {
                return numberStr;
            }
            if (numberStr.Length < YLimit)
            {
	            return numberStr.Substring(0, numberStr.Length + (isTenWan ? -4 : -4)) + "W";
            }
            return numberStr.Substring(0, numberStr.Length - (YLimit - 1)) + "Y";
        }

        /// <summary>
        /// Takes the output of the long overload and localises its suffix. It strips the last
        /// character, on the assumption that the marker letter is at the end, and passes the
        /// remaining digits to the Wan or Yi text entry. "W" is checked before "Y". A string with
        /// neither letter is returned unchanged.
        /// </summary>
        public static string ShowMillionUnits(this string number)
        {
            if (number == string.Empty)
            {
                LogManager.LogWarning("string is null");
                return string.Empty;
            }
            
            if (number.Contains("W"))
            {
                return ManagerMediator.TextDict.GetString(TextDictType.Wan, number.Substring(0, number.Length - 1));
            }
            
            if (number.Contains("Y"))
            {
                return ManagerMediator.TextDict.GetString(TextDictType.Yi, number.Substring(0, number.Length - 1));
            }

            return number;
        }
        
        public static string FormatItalic(this string text)
        {
            return string.Format(TextItalicFormat, text);
        }

        /// <summary>
        /// ToHtmlStringRGB gives six hex digits without '#' and drops alpha. A '#' is added before
        /// the string overload puts them into the colour tag.
        /// </summary>
        public static string FormatColor(this string text, Color color)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            return text.FormatColor("#" + ColorUtility.ToHtmlStringRGB(color));
        }
        
        /// <summary>
        /// Returns an empty string, not an empty tag, when either the text or the colour is null or
        /// empty. The colour is inserted as given, so it needs its own '#'.
        /// </summary>
        public static string FormatColor(this string text, string color)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(color))
            {
                return string.Empty;
            }

            return string.Format(TextColorFormat, text, color);
        }

        /// <summary>
        /// A size of zero or below makes the text disappear: the result is an empty string, not
        /// untagged text.
        /// </summary>
        public static string FormatSize(this string text, int size)
        {
            if (string.IsNullOrEmpty(text) || size <= 0)
            {
                return string.Empty;
            }

            return string.Format(TextSizeFormat, text, size);
        }
		
        /// <summary>
        /// Builds a quad tag in which the text is used as the image name.
        /// </summary>
        public static string FormatImage(this string text, int size, float width)
        {
            return string.Format(ImageFormat, text, size, width);
        }

        public static string FormatLink(this string text, string link)
        {
            return string.Format(LinkFormat, text, link);
        }

        /// <summary>
        /// Gives eight uppercase hex digits (red, green, blue, alpha) with no '#'. Each channel is
        /// scaled by 255 and rounded, so Color(1, 0, 0, 1) gives "FF0000FF". This is the form
        /// HexToColor reads back.
        /// </summary>
        public static string ColorToHex(Color color)
        {
            int r = Mathf.RoundToInt(color.r * 255f);
            int g = Mathf.RoundToInt(color.g * 255f);
            int b = Mathf.RoundToInt(color.b * 255f);
            int a = Mathf.RoundToInt(color.a * 255f);
            string value = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
            return value;
        }

        /// <summary>
        /// Needs at least eight hex digits in RRGGBBAA order, starting at index 0. A leading '#'
        /// makes Byte.Parse throw, and a shorter string makes Substring throw. Example: "FF000080"
        /// gives red with alpha 128 / 255, about 0.5.
        /// </summary>
        public static Color HexToColor(this string hex)
        {
            Byte r = Byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
            Byte g = Byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
            Byte b = Byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            Byte a = Byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

            float fr = r / 255.0f;
            float fg = g / 255.0f;
            float fb = b / 255.0f;
            float fa = a / 255.0f;

            Color color = new Color(fr, fg, fb, fa);
            return color;
        }

        /// <summary>
        /// Replaces each "#" plus three-digit code that has a row in the emoji table with a quad
        /// image of that row's Icon, at size 28 and width 1. Codes without a row are left as typed.
        /// string.Replace swaps every occurrence of a code at once, so repeats of the same code are
        /// handled on its first match. The matches come from the original string, so reassigning
        /// faceText does not disturb the loop. Example: "hi#012" looks up id 12.
        /// </summary>
        public static string UIEmojiTextToLinkImageText(this string faceText)
        {
            foreach (Match m in _faceRegex.Matches(faceText))
            {
                string key = m.Groups[0].ToString();
                int id = (key.Substring(1, 3)).ToInt();
                if (!ManagerMediator.DataManager.IsTableContainsRow<TableTemplateChatEmoji>(id))
                {
                     continue;
                }
                var tableTemplateEmoji =  ManagerMediator.DataManager.GetTableData<TableTemplateChatEmoji>(id);
                string emojiId = tableTemplateEmoji.Icon;

                faceText = faceText.Replace(key, ((string)emojiId).FormatImage(28,1));
            }
            return faceText;
        }
        
        /// <summary>
        /// Counts every "#ddd" pattern, including codes with no table row. The result can therefore
        /// be higher than the number of images UITextToUnity-style replacement would produce.
        /// </summary>
        public static int GetUIEmojiTextToLinkImageCount(this string faceText)
        {
            return _faceRegex.Matches(faceText).Count;
        }
        
        //表情符号屏蔽
        public static string EmojiShield(this string sourceText)
        {
            // \p{Cs} matches surrogate code units, so every character outside the Basic
            // Multilingual Plane is removed. This includes emoji stored as surrogate pairs;
            // emoji-like symbols inside the BMP stay.
            return Regex.Replace(sourceText, @"\p{Cs}", string.Empty);
        }
        
        //获取文字宽度
        public static void GetStrWight(this string sourceText, string fontPath, int fontSize, Action<int> action = null)
        {
            // The width is delivered only through action, inside the font loader's callback; it is
            // never returned. If the load fails or the font is null, action receives 0.
            // RequestCharactersInTexture must run before GetCharacterInfo so that a dynamic font
            // has glyph data at this size. The width is the sum of each character's advance.
            RFontLoader.Load(fontPath, delegate(bool isOk, Font obj)
            {
                var stringWidth = 0;
                if (isOk && null != obj)
                {
                    obj.RequestCharactersInTexture(sourceText, fontSize);
                    for (var i = 0; i < sourceText.Length; i++)
                    {
	                    obj.GetCharacterInfo(sourceText[i], out var characterInfo, fontSize);
                        stringWidth += characterInfo.advance;
                    }
                }

                if (null != action)
                {
                    action(stringWidth);
                }
            }, true);
        }

        //截取完整字符串(对于不能把#的字符串进行截取)
        public static string InterceptionCompleteText(this string faceText, int startIndex, int lenght)
        {
            // Cuts at most lenght characters from startIndex. If a '#' falls within the last three
            // characters of that slice, the cut is moved back to just before it, so a
            // four-character "#ddd" emoji code is never split. Example: "ab#012cd" from 0 with
            // length 4 takes "ab#0"; the scan starts at index 1, finds '#' at 2 and returns "ab".
            // A full code that ends exactly at the slice end has no '#' in that window and is
            // kept.
            if (startIndex >= faceText.Length)
            {
                LogManager.LogError("startIndex >= faceText.Length");
                return string.Empty;
            }

            var minLenght = Math.Min(lenght, faceText.Length - startIndex);
            var defaultFaceText = faceText.Substring(startIndex, minLenght);
            var completeStrLenght = minLenght;
            char[] charArray = defaultFaceText.ToCharArray();

            for (var i = Math.Max(minLenght -3, 0); i < charArray.Length; i++)
            {
                if (charArray[i] == CommnetLineKeywordChar)
                {
                    completeStrLenght = i;
                    break;
                }
            }
            
            return new string(charArray,0,completeStrLenght);
        }

        /// <summary>
        /// 过滤所有只包含空属性的字段
        /// </summary>
        /// <param name="sourcestr"></param>
        /// <returns></returns>
        public static string FilterSpaceStr(string sourcestr)
        {
            // Removes every whitespace character, not only those at the ends. Example: "a b\tc"
            // gives "abc".
            Regex r = new Regex(@"\s{1,}",RegexOptions.IgnoreCase);
            return r.Replace(sourcestr, string.Empty).Trim();
        }
        
        public static string UITextToUnity(this string outputText)
        {
            // Each match runs from "<c=" to the first "&" (the options) and then to the next ">"
            // (group 2, the text). Example: "<c=#00FF00,s=20,b,i,&Hi>". Each option must end with
            // a comma. The options are wrapped in array order, so the last one applied is
            // outermost. The example therefore becomes
            // <i><b><size=20><color=#00FF00>Hi</color></size></b></i>. Replace then swaps every
            // identical copy of the match.
            foreach (Match m in _textRegex.Matches(outputText))
            {
                //解析<c=xxx,s=xxx,b,i>xxx</c>  获取颜色"#00FF00" 大小s= 粗体i= 合法文本
                string str = m.Groups[2].ToString();
                // The index i selects the switch case below, so it must stay in step with the
                // order of _textRegexes: colour, size, bold, italic.
                for (int i = 0; i < _textRegexes.Length; i++)
                {
                    MatchCollection regList = _textRegexes[i].Matches(m.ToString());
                    foreach (Match reg in regList)
                    {
                        //UI文本组件的格式是<c=#00FF00&n>，需转换成Unity的富文本格式<color=#00FF00>
                        Group g = reg.Groups[1];
                        switch (i)
                        {
                            case 0:
                                {
                                    // The colour pattern's group excludes the '#', so it is added
                                    // back before FormatColor.
                                    str = str.FormatColor("#" + g);
                                    break;
                                }
                            case 1:
                                {
                                    str = str.FormatSize(g.ToString().ToInt());
                                    break;
                                }
                            case 2:
                                {
                                    str = str.FormatBlank();
                                    break;
                                }
                            case 3:
                                {
                                    str = str.FormatItalic();
                                    break;
                                }
                        }
                    }
                }
                
                outputText = outputText.Replace(m.ToString(), str);
            }

            return outputText;
        }

        /// <summary>
        /// These are static readonly fields, so they are set up with the class's other static
        /// fields before any method uses them. Their position after the methods does not matter.
        /// </summary>
        private static readonly Regex _textRegex = new Regex("<c=(.+?)&(.+?)>", RegexOptions.Singleline);
        /// <summary>
        /// The order is significant: UITextToUnity maps index 0 to colour, 1 to size, 2 to bold and
        /// 3 to italic. The bold and italic patterns need a comma on both sides, such as ",b,".
        /// </summary>
        private static readonly Regex[] _textRegexes =
        { 
            new Regex("c=#([0-9a-fA-F]+|red|green|blue|black|yellow|white),", RegexOptions.Singleline),
            new Regex("s=([0-9]+),", RegexOptions.Singleline),
            new Regex(",([b]+),", RegexOptions.Singleline),
            new Regex(",([i]+),", RegexOptions.Singleline)
        };
        /// <summary>
        /// Matches a '#' followed by exactly three digits. Longer digit runs also match on their
        /// first three digits.
        /// </summary>
        private static readonly Regex _faceRegex = new Regex(@"#[0-9]{3}", RegexOptions.Singleline);

        /// <summary>
        /// 关键词屏蔽，目前暂时不接入
        /// </summary>
        /// <param name="sourceText"></param>
        /// <returns></returns>
        public static string KeywordShield(this string sourceText)
        {
            return sourceText;
        }
        
        /// <summary>
        /// 过滤文本中所有颜色标签字符，包括</color>与<color=?>
        /// </summary>
        /// <param name="sourceText"></param>
        /// <returns></returns>
        public static string ShieldColorChars(this string sourceText)
        {
            //过滤颜色字符正则
            const string filterStr = "<color=#([0-9a-fA-F]+|red|green|blue|black|yellow|white)>|</color>";
            // The custom markup is converted first, so the colour tags it produces are stripped as
            // well. Size, bold and italic tags stay in the result.
            Regex r = new Regex(filterStr,RegexOptions.Singleline);
            return r.Replace(sourceText.UITextToUnity(), string.Empty);
        }
        
		#region 字符串拼接
	    /// <summary>
	    /// 由前步使用，string名 和 string数值
	    /// </summary>
	    /// <param name="str"></param>
	    /// <returns></returns>
	    public static string GetBraceText(this string str)
	    {
		    // Example: "5" gives "(5)".
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    s_StringBuilder.Append("(");
			    s_StringBuilder.Append(str);
			    s_StringBuilder.Append(")");

			    return s_StringBuilder.ToString();
		    }
	    }
	    
	    /// <summary>
	    /// 由前步使用，string名 和 string数值
	    /// </summary>
	    /// <param name="str1"></param>
	    /// <param name="str2"></param>
	    /// <returns></returns>
	    public static string GetBlankText(string str1, string str2)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    s_StringBuilder.Append(str1);
			    s_StringBuilder.Append(WhiteSpace);
			    s_StringBuilder.Append(str2);

			    return s_StringBuilder.ToString();
		    }
	    }
	    
	    /// <summary>
	    /// Example: "50" gives "(50%)".
	    /// </summary>
	    public static string GetPerText(this string str)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    s_StringBuilder.Append("(");
			    s_StringBuilder.Append(str);
			    s_StringBuilder.Append("%");
			    s_StringBuilder.Append(")");

			    return s_StringBuilder.ToString();
		    }
	    }
        
	    /// <summary>
	    /// 由前步使用，当前数值 和  需求数值
	    /// </summary>
	    /// <param name="sCur"></param>
	    /// <param name="sMax"></param>
	    /// <returns></returns>
	    public static string GetBracketsText(string sCur, string sMax)
	    {
		    // Example: "3" and "10" give "(3/10)". The single-string overload below uses square
		    // brackets instead.
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    s_StringBuilder.Append("(");
			    s_StringBuilder.Append(sCur);
			    s_StringBuilder.Append(Divide);
			    s_StringBuilder.Append(sMax);
			    s_StringBuilder.Append(")");

			    return s_StringBuilder.ToString();
		    }
	    }
	    
	    public static string GetBracketsText(int iCur, int iMax)
	    {
		    return GetBracketsText(iCur.ToString(), iMax.ToString());
	    }

	    /// <summary>
	    /// Example: "x" gives "[x]".
	    /// </summary>
	    public static string GetBracketsText(this string sStr)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    s_StringBuilder.Append("[");
			    s_StringBuilder.Append(sStr);
			    s_StringBuilder.Append("]");
			    return s_StringBuilder.ToString();
		    }
	    }
	    
	    /// <summary>
	    /// The same as GetBracketsText without the brackets, so 3 and 10 give "3/10".
	    /// </summary>
	    public static string GetDivideText(string sCur, string sMax)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    s_StringBuilder.Append(sCur);
			    s_StringBuilder.Append(Divide);
			    s_StringBuilder.Append(sMax);
			    return s_StringBuilder.ToString();
		    }
	    }

	    public static string GetDivideText(int iCur, int iMax)
	    {
		    return GetDivideText(iCur.ToString(), iMax.ToString());
	    }

	    /// <summary>
	    /// 翻页 获取 第() 页
	    /// </summary>
	    /// <param name="sPre"></param>
	    /// <param name="sStd"></param>
	    /// <returns></returns>
	    public static string GetColonText(string sPre, string sStd)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    s_StringBuilder.Append(sPre);
			    s_StringBuilder.Append(Colon);
			    s_StringBuilder.Append(sStd);
			    return s_StringBuilder.ToString();
		    }
	    }
	    
	    
	    public static string AddText(string str1,string str2)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    s_StringBuilder.Append(str1);
			    s_StringBuilder.Append(str2);
			    return s_StringBuilder.ToString();
		    }
	    }
	
	    /// <summary>
	    /// A call with only string arguments binds to this overload and a mixed call binds to the
	    /// object overload. A null element appends nothing.
	    /// </summary>
	    public static string LinkText(params string[] strings)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    for (int i = 0, length = strings.Length; i < length; i++)
			    {
				    s_StringBuilder.Append(strings[i]);
			    }

			    return s_StringBuilder.ToString();
		    }
	    }
	    
	    /// <summary>
	    /// The separator goes only between elements, so ("," , "a", "b") gives "a,b". An empty
	    /// array gives "".
	    /// </summary>
	    public static string LinkTextWithSplitString(string splitString, params string[] strs)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    for (int i = 0, length = strs.Length; i < length; i++)
			    {
				    if (i != 0)
				    {
					    s_StringBuilder.Append(splitString);
				    }
				    s_StringBuilder.Append(strs[i]);
			    }

			    return s_StringBuilder.ToString();
		    }
	    }

	    public static string LinkTextWithSplitString(string splitString, List<string> strs)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    for (int i = 0, length = strs.Count; i < length; i++)
			    {
				    if (i != 0)
				    {
					    s_StringBuilder.Append(splitString);
				    }
				    s_StringBuilder.Append(strs[i]);
			    }

			    return s_StringBuilder.ToString();
		    }
	    }
	    
	    /// <summary>
	    /// The end string follows every element, including the last, so ("," , "a", "b") gives
	    /// "a,b,".
	    /// </summary>
	    public static string LinkTextWithEndString(string endString, params string[] strs)
	    {
		    lock (s_StringBuilderLock)
		    {
			    if (s_StringBuilder.Length > 0)
			    {
				    s_StringBuilder.Remove(0, s_StringBuilder.Length);
			    }

			    for (int i = 0, length = strs.Length; i < length; i++)
			    {
				    s_StringBuilder.Append(strs[i]);
				    s_StringBuilder.Append(endString);
			    }

			    return s_StringBuilder.ToString();
		    }
	    }

	    /// <summary>
	    /// Null elements are skipped. Each other element is appended through its ToString.
	    /// </summary>
	    public static string LinkText(params object[] objects)
        {
	        lock (s_StringBuilderLock)
	        {
		        if (s_StringBuilder.Length > 0)
		        {
			        s_StringBuilder.Remove(0, s_StringBuilder.Length);
		        }

		        for (int i = 0, length = objects.Length; i < length; i++)
		        {
			        if (objects[i] == null)
			        {
				        continue;
			        }
			        s_StringBuilder.Append(objects[i]);
		        }

		        return s_StringBuilder.ToString();
	        }
        }
        #endregion
		
        /// <summary>
        /// Convert.ToBoolean accepts "True" or "False" in any case with surrounding whitespace, and
        /// gives false for null. Any other text, including "1", is logged and gives false.
        /// </summary>
        public static bool ToBool(this string str)
        {
            try
            {
                return Convert.ToBoolean(str);
            }
            catch (Exception ex)
            {
                LogManager.LogError(ex, " StringToBool error from ", str);
                return false;
            }
        }

        // 非法输入返回-1
        public static int ToInt(this string str)
        {
			// Reads decimal digits by hand, with an optional minus only at index 0. Every other
			// character, such as a space or '+', gives -1; only a misplaced minus is logged.
			// Invalid input and a real "-1" therefore look the same, which is what TryToInt
			// avoids. An empty string gives 0, and values past the int range are not checked.
			// Example: "-42" builds 4, then 42, then negates it to -42.
			int value = 0;
			bool isPositive = true;
			for (int i = 0; i < str.Length; ++i)
			{
				if (str[i] == Minus[0])
				{
					if (i == 0)
					{
						isPositive = false;
						continue;
					}
					LogManager.LogError(" StringToInt error from ", str);
					return -1;
				}
				int iTmp = str[i] - 48;
				if (iTmp < 0 || iTmp > 9)
				{
					return -1;
				}
				value = value * 10 + iTmp;
			}
            if (!isPositive)
            {
				value = -value;
			}

			return value;
        }

		public static bool TryToInt(this string str, out int value)
        {
			// The parsing is the same as ToInt, but the result is reported through the return
			// value. On failure, value keeps the digits read so far; for "12a", value is 12.
			value = 0;
			bool isPositive = true;
			for (int i = 0; i < str.Length; ++i)
			{
				if (str[i] == Minus[0])
				{
					if (i == 0)
					{
						isPositive = false;
						continue;
					}
					LogManager.LogError(" StringTryToInt error from ", str);
					return false;
				}
				int iTmp = str[i] - 48;
				if (iTmp < 0 || iTmp > 9)
				{
					return false;
				}
				value = value * 10 + iTmp;
			}
			if (!isPositive)
			{
				value = -value;
			}
			return true;
		}

        public static int[] ToIntArray(this string str, string splitString)
        {
            try
            {
				if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(splitString))
				{
					return new int[0];
				}
                // StringSplitOptions.None keeps empty pieces. An empty piece is logged and then
                // becomes 0 through ToInt, and a piece that is not a number becomes -1. Example:
                // "1,,x" with "," gives [1, 0, -1].
                string[] splits = str.Split(new string[] { splitString },StringSplitOptions.None);
                int[] ret = new int[splits.Length];
                for (int i = 0; i < splits.Length; ++i)
                {
                    if (string.IsNullOrEmpty(splits[i]))
                    {
						LogManager.LogError("Can't convert [", str, "] to int array");
                    }
                    ret[i] = splits[i].ToInt();
                }

                return ret;
            }
            catch (Exception ex)
            {
				LogManager.LogError("Can't convert [", str, "] to int array ",ex);
				return new int[0];
            }
        }

		// 负数返回uint.MaxValue
        public static uint ToUInt(this string str)
        {
			// Any minus sign or non-digit gives uint.MaxValue. This is the same value that
			// "4294967295" parses to.
			uint value = 0;
			for (int i = 0; i < str.Length; ++i)
			{
				if (str[i] == Minus[0])
				{
					LogManager.LogError(" ToUInt error from ", str);
					return uint.MaxValue;
				}
				int iTmp = str[i] - 48;
				if (iTmp < 0 || iTmp > 9)
				{
					return uint.MaxValue;
				}
				value = value * 10 + (uint)iTmp;
			}
			return value;
		}

		// 非法输入返回-1
		public static long ToLong(this string str)
		{
			// The rules are the same as ToInt, carried out in long arithmetic.
			long value = 0;
			bool isPositive = true;
			for (int i = 0; i < str.Length; ++i)
			{
				if (str[i] == Minus[0])
				{
					if (i == 0)
					{
						isPositive = false;
						continue;
					}
					LogManager.LogError(" ToLong error from ", str);
					return -1;
				}
				int iTmp = str[i] - 48;
				if (iTmp < 0 || iTmp > 9)
				{
					return -1;
				}
				value = value * 10 + iTmp;
			}
			if (!isPositive)
			{
				value = -value;
			}
			return value;
		}

		// 负数返回ulong.MaxValue
		public static ulong ToULong(this string str)
        {
			// The rules are the same as ToUInt, with ulong.MaxValue as the failure value.
			ulong value = 0;
			for (int i = 0; i < str.Length; ++i)
			{
				if (str[i] == Minus[0])
				{
					LogManager.LogError(" ToULong error from ", str);
					return ulong.MaxValue;
				}
				int iTmp = str[i] - 48;
				if (iTmp < 0 || iTmp > 9)
				{
					return ulong.MaxValue;
				}
				value = value * 10 + (ulong)iTmp;
			}
			return value;
		}

		// 非法输入返回-1
		public static float ToFloat(this string str)
		{
			// Digits before the point build the integer part. After a point, multi starts at 0.1,
			// and each digit adds digit times multi before multi shrinks tenfold. The loop stops
			// once multi reaches the sixth power of 0.1, so at most five decimals are read and
			// anything after them is ignored. Example: "-3.25" builds 3, then 3.2, then 3.25, and
			// returns -3.25. Exponents are not supported: "1e5" gives -1.
			float value = 0;
			bool isPositive = true;
			float multi = 0;
			for (int i = 0; i < str.Length; ++i)
			{
				if (str[i] == Minus[0])
				{
					if (i == 0)
					{
						isPositive = false;
						continue;
					}
					LogManager.LogError(" ToFloat error from ", str);
					return -1;
				}
				else if (str[i] == Point[0])
				{
					multi = 0.1f;
					continue;
				}
				int iTmp = str[i] - 48;
				if (iTmp < 0 || iTmp > 9)
				{
					return -1;
				}
				if (MathUtils.IsEqual(multi, 0f))
				{
					value = value * 10f + iTmp;
				}
				else
				{
					value += iTmp * multi;
					multi *= 0.1f;
					if (MathUtils.IsEqual(multi, (0.1f * 0.1f * 0.1f * 0.1f * 0.1f * 0.1f)))
					{
						break;
					}
				}
			}
			if (!isPositive)
			{
				value = -value;
			}
			return value;
		}

        /// <summary>
        /// 是否为数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNumeric(this string str)
        {
 			// Allows digits, a minus at index 0 and any number of points. The points are not
 			// counted, so "1.2.3" passes. An empty string and a lone "-" also give true.
 			for (int i = 0; i < str.Length; ++i)
			{
				if (str[i] == Minus[0])
				{
					if (i == 0)
					{
						continue;
					}
					LogManager.LogWarning("IsNumeric StringToInt error from ", str);
					return false;
				}
				else if (str[i] == Point[0])
				{
					continue;
				}

				int iTmp = str[i] - 48;
				if (iTmp < 0 || iTmp > 9)
				{
					return false;
				}
			}
			return true;
        }

        public static string ToLimitedPrecisionDecimalString(this string str, bool isFloatHighPrecision)
        {
            try
            {
                // Invalid input reaches this line as -1 from ToFloat, so it gives "-1" rather than
                // the empty string from the catch.
                var value = ToFloat(str);
                string ret;
                if (isFloatHighPrecision)
                {
                    // Convert.ToDecimal(float) keeps at most seven significant digits. "#0" always
                    // prints one integer digit, trailing decimal zeros are dropped, and the
                    // current culture's decimal separator is used. Example: "3.14159" gives "3.14"
                    // in low precision.
                    decimal decimalValue = Convert.ToDecimal(value);
                    ret = decimalValue.ToString("#0.#######");
                }
                else
                {
                    decimal decimalValue = Convert.ToDecimal(value);
                    ret = decimalValue.ToString("#0.##");
                }

                return ret;
            }
            catch (Exception ex)
            {
                LogManager.LogError(ex, " StringToLimitedPrecisionDecimalString error from ", str);
                return string.Empty;
            }
        }

		#region UnityType
		public static Vector3 ToVector3(this string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				LogManager.LogError("StringToVector3 error from ", str);
				return Vector3.zero;
			}
			// Exactly three comma-separated parts are needed; any other count gives Vector3.zero
			// without a log. Each part goes through ToFloat, so an invalid part becomes -1.
			// Example: "1,2.5,-3" gives (1, 2.5, -3).
			string[] strs = str.Split(new char[] { Comma[0] });
			if (strs.Length != 3)
			{
				return Vector3.zero;
			}
            return new Vector3(ToFloat(strs[0]), ToFloat(strs[1]), ToFloat(strs[2]));
		}
		#endregion

		#region Enum
		/// <summary>
		/// Maps a type name to that enum's name-to-value map. The key is the string from
		/// GetTypeNameWithoutNamespace, so two types that give the same name share one entry.
		/// </summary>
		private static readonly SortedDictionary<string, SortedDictionary<string, object>> _enumMaps = new SortedDictionary<string, SortedDictionary<string, object>>();
		public static T ToEnum<T>(this string str, T defaultEnum)
		{
			if (string.IsNullOrEmpty(str))
			{
				LogManager.LogError(" StringToEnum error from ", str);
				return defaultEnum;
			}
			try
			{
                var typeName = TypeUtils.GetTypeNameWithoutNamespace<T>();
                if (!_enumMaps.TryGetValue(typeName, out var enumMap))
                {
                    enumMap = TypeUtils.GetEnumSortedDictionary<T>();
                    _enumMaps.Add(typeName, enumMap);
                }

                // An unknown name gives defaultEnum without a log. A cast that fails is caught
                // below and also gives defaultEnum.
                if (!enumMap.TryGetValue(str, out object ret))
                {
                    return defaultEnum;
                }
                return (T)ret;
			}
			catch (Exception ex)
			{
				LogManager.LogError(ex, " StringToEnum error from ", str);
				return defaultEnum;
			}
		}
		#endregion

		#region Filter
        public static string TransformString(this string str)
        {
			// "&n" becomes a newline and "&r" becomes a space. Example: "a&nb&rc" gives "a\nb c".
			string str1 = str.Replace(NewLine, LineEnding);
			return str1.Replace("&r", WhiteSpace);
		}
		#endregion

		#region Tabel
		public static bool IsValidTabString(this string str)
		{
			// Null, empty and "-1" count as empty table cells.
			return !(string.IsNullOrEmpty(str) || "-1".Equals(str));
		}
		#endregion

		#region split
		public static int CalcIndexCount(this string str, char value, int startIndex = 0)
		{
			// Each search restarts one past the last hit. Example: "a,b,c" with ',' gives 2. A
			// startIndex past the end makes IndexOf throw.
			int index = str.IndexOf(value, startIndex);
			int count = 0;
			while (index != -1)
			{
				++count;
				++index;
				index = str.IndexOf(value, index);
			}
			return count;
		}

		public static string GetLastSplitString(this string str, char splitChar)
		{
			if (string.IsNullOrEmpty(str))
			{
				return string.Empty;
			}
			// Returns the part after the last splitChar, or the whole string if it has none. A
			// trailing splitChar gives an empty string. Example: "a/b/c" with '/' gives "c".
			int lastIndex = str.LastIndexOf(splitChar);
			if (lastIndex < 0 || lastIndex > str.Length)
			{
				return str;
			}
			return lastIndex == str.Length ? string.Empty : str.Substring(lastIndex + 1, str.Length - lastIndex - 1);
		}

		public static string GetSplitStringExceptFirst(this string str, char splitChar)
		{
			if (string.IsNullOrEmpty(str))
			{
				return string.Empty;
			}
			int firstIndex = str.IndexOf(splitChar);
			// Drops everything up to and including the first splitChar. Example: "a/b/c" gives
			// "b/c".
			return firstIndex < 0 ? str : str.Substring(firstIndex + 1);
		}
		#endregion

		#region format
		public static string FormatUIString(this string format, params object[] args)
        {
	        lock (s_StringBuilderLock)
	        {
		        if (string.IsNullOrEmpty(format))
		        {
			        return string.Empty;
		        }

		        s_StringBuilder.Remove(0, s_StringBuilder.Length);
		        // The "#n" replacement runs after formatting, so a "#n" inside any argument also
		        // becomes a newline. Braces in format follow the usual string.Format rules.
		        s_StringBuilder.AppendFormat(format, args);
		        s_StringBuilder.Replace(@"#n", "\n");
		        return s_StringBuilder.ToString();
	        }
        }
		#endregion

        public static string UndleLineToPascalName(string underLineName, int frontUpperCharCount = 1)
        {
            lock (s_StringBuilderLock)
            {
                if (string.IsNullOrEmpty(underLineName))
                {
                    return string.Empty;
                }

                // The whole name is lowercased and split on '_'. The first word gets
                // frontUpperCharCount leading capitals and every later word gets one. Empty pieces
                // are skipped, so "a__b" gives "AB". Example: "MAX_HP_value" gives "MaxHpValue",
                // and "hp_max" with 2 gives "HPMax". A first word shorter than frontUpperCharCount
                // makes Substring throw.
                underLineName = underLineName.Trim().ToLowerInvariant();
                var words = underLineName.Split(UnderLineChar);
                for (var i = 0; i < words.Length; i++)
                {
                    if (string.IsNullOrEmpty(words[i]))
                        continue;
                    if (i == 0)
                    {
                        string str = words[i].Substring(0, frontUpperCharCount);
                        // This four-argument Replace is the extension below, which uses the shared
                        // builder again on this thread. The lock is reentrant, and the builder is
                        // cleared for the final join only after this loop ends, so that clear must
                        // stay after the loop.
                        words[i] = words[i].Replace(str, str.ToUpperInvariant(), 0, str.Length);
                    }
                    else
                    {
                        words[i] = words[i].Replace(words[i][0].ToString(), words[i][0].ToString().ToUpperInvariant(), 0, 1);
                    }
                }
                
                s_StringBuilder.Remove(0, s_StringBuilder.Length);
                foreach (var word in words)
                {
                    s_StringBuilder.Append(word);
                }
                return s_StringBuilder.ToString();
            }
        }

        /// <summary>
        /// StringBuilder.Replace changes only occurrences inside [index, index + count) of the
        /// original text. Example: "hp" with ("h", "H", 0, 1) gives "Hp". A range past the end
        /// throws.
        /// </summary>
        public static string Replace(this string str, string oldStr, string newStr, int index, int count)
        {
            lock (s_StringBuilderLock)
            {
                s_StringBuilder.Remove(0, s_StringBuilder.Length);
                s_StringBuilder.Append(str);
                s_StringBuilder.Replace(oldStr, newStr, index, count);
                return s_StringBuilder.ToString();
            }
        }

        public static string GetMD5(this string str)
        {
            // The text is hashed as UTF-8, so the same text always gives the same digest.
            return GetMD5(Encoding.UTF8.GetBytes(str));
        }
        public static string GetMD5(byte[] bytes)
        {
            // The provider is disposed by the using block once the hash is read.
            using (MD5CryptoServiceProvider md5= new MD5CryptoServiceProvider()) {
                byte[] hashData = md5.ComputeHash(bytes);
                return GetMD5FromHash(hashData);
            }
        }

        public static string GetMD5FromHash(byte[] hashData)
        {
            lock (s_StringBuilderLock)
            {
                if (s_StringBuilder.Length > 0)
                {
                    s_StringBuilder.Remove(0, s_StringBuilder.Length);
                }

                for (var i = 0; i < hashData.Length; i++)
                {
                    // "x2" writes each byte as two lowercase hex digits. A 16-byte MD5 hash
                    // therefore gives 32 characters.
                    s_StringBuilder.Append(hashData[i].ToString("x2"));
                }

                return s_StringBuilder.ToString();
            }
        }
        
        /// <summary>
        /// 将阿拉伯数字转换成中文
        /// </summary>
        /// <param name="arab"></param>
        /// <returns></returns>
        public static string ArabNumberToChn(decimal arab)
        {
            // The format interleaves the digits with unit letters (C to E for ten to thousand, F
            // to L for the larger units, B and A for the decimals); the first pass drops the
            // leading letters and the units of zeros, keeping only the zeros that must be read
            // aloud. The second pass maps each character to one entry of the table by its offset
            // from '-'.
            string growth = Regex.Replace(arab.ToString("#L#E#D#C#K#E#D#C#J#E#D#C#I#E#D#C#H#E#D#C#G#E#D#C#F#E#D#C#.0B0A", CultureInfo.InvariantCulture), @"((?<=-|^)[^1-9]*)|((?'z'0)[0A-E]*((?=[1-9])|(?'-z'(?=[F-L\.]|$))))|((?'b'[F-L])(?'z'0)[0A-L]*((?=[1-9])|(?'-z'(?=[\.]|$))))", "${b}${z}");
            // Each character left by the first pass is one of '-', '.', a digit or a letter from A
            // to L. Its offset from '-' indexes the table, so every possible character has an
            // entry.
            return Regex.Replace(growth, @".", m => "负 空零一二三四五六七八九空空空空空空空分角十百千万亿兆京垓秭穰"[m.Value[0] - '-'].ToString());
        }

		public static int GetEncoderLength(this string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return 0;
			}
			// The count is in UTF-16 bytes, two per char, so "abc" gives 6. Passing flush as true
			// leaves the encoder with no pending state for the next call.
			return s_Encoder.GetByteCount(str.ToCharArray(), 0, str.Length, true);
		}
	}
}
