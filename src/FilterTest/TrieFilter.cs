/*
 * Finds and masks sensitive words with a character trie. TrieFilter is itself the root TrieNode,
 * so its TrieNodedic holds each key's first character. AddKey adds one node per character and
 * marks the last one with IsEnd. The four scans follow one pattern: try each start index i, then
 * walk the trie from text[i] while the later characters keep matching children.
 */
using System.Collections.Generic;

namespace FilterTest
{
    //基于字典树的敏感词过滤器
    public class TrieFilter : TrieNode
    {
        //字典树构建
        public void AddKey(string key)
        {

            // Null or empty keys are ignored, and adding a key twice only sets IsEnd again.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            TrieNode node = this;

            for (int i = 0; i < key.Length; i++)
            {
                char t = key[i];
                TrieNode childNode;
                if (!node.TrieNodedic.TryGetValue(t, out childNode))
                {
                    childNode = new TrieNode();
                    node.TrieNodedic.Add(t, childNode);
                }
                // Only one-character keys set this, and only on root children, because the scans
                // begin their inner walk at i + 1.
                if (key.Length == 1)
                {
                    childNode.IsOneWord = true;//单个字符为敏感词组成
                }
                node = childNode;
            }

            //设置结束标志
            node.IsEnd = true;
        }



        //返回一个bool值 判断是否为敏感词汇 
        public bool HasBadWord(string text)
        {
            //遍历文本
            for (int i = 0; i < text.Length; i++)
            {
                TrieNode t;
                if (!TrieNodedic.TryGetValue(text[i], out t))
                {
                    continue;
                }
                var flag = t.IsOneWord;

                // A missing child ends the walk, and the first IsEnd node means a match, so key
                // "ab" in "xab" matches at i = 1, j = 2.
                for (int j = i + 1; j < text.Length; j++)
                {
                    if (t.TrieNodedic.TryGetValue(text[j], out t))
                    {
                        if (!t.IsEnd)
                        {
                            continue;
                        }

                        return true;
                    }

                    break;
                }

                if (flag)
                {
                    return true;
                }
            }
            return false;
        }

        //查找到一个敏感词就返回
        public string FindOne(string text)
        {

            for (int i = 0; i < text.Length; i++)
            {
                var c = text[i];
                TrieNode k;

                if (!TrieNodedic.TryGetValue(c, out k))
                {
                    continue;
                }

                // A one-character key returns at once, so keys "a" and "ab" in "ab" give "a".
                if (k.IsOneWord)
                {
                    return c.ToString();
                }
                for (int j = i + 1; j < text.Length; j++)
                {
                    if (k.TrieNodedic.TryGetValue(text[j], out k))
                    {
                        if (!k.IsEnd)
                        {
                            continue;
                        }
                        // The shortest key from the earliest start wins, so keys "ab" and "abc" in
                        // "xabc" give "ab". No match gives an empty string.
                        return text.Substring(i, j + 1 - i);
                    }
                    break;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Lazily yields every match from every start, so keys "ab", "abc" and "b" in "abc" give
        /// "ab", "abc" and then "b".
        /// </summary>
        public IEnumerable<string> FindAll(string text)
        {
            for (var i = 0; i < text.Length; i++)
            {
                TrieNode node;
                if (!TrieNodedic.TryGetValue(text[i], out node))
                {
                    continue;
                }
                if (node.IsOneWord)
                {
                    yield return text.Substring(i, 1);
                }
                for (var j = i + 1; j < text.Length; j++)
                {
                    if (node.TrieNodedic.TryGetValue(text[j], out node))
                    {
                        if (node.IsEnd)
                        {
                            // Returns every word ending along the path, so overlapping and nested
                            // matches all come back.
                            yield return text.Substring(i, j + 1 - i);
                        }
                        continue;
                    }
                    break;
                }
            }
        }


        //找完之后替换交给处理程序
        public string Replace(string text, char c)
        {
            var chars = text.ToCharArray();

            for (int i = 0; i < text.Length; i++)
            {
                TrieNode t;
                if (!TrieNodedic.TryGetValue(text[i], out t))
                {
                    continue;
                }
                bool flag = t.IsOneWord;
                for (int j = i + 1; j < text.Length; j++)
                {
                    if (t.TrieNodedic.TryGetValue(text[j], out t))
                    {
                        if (!t.IsEnd && !t.IsOneWord)
                        {
                            continue;
                        }
                        // Take keys "ab" and "abc" in "abcd" with c = '*': at j = 1 indexes 0..1
                        // are masked, then i becomes 1 and at j = 2 indexes 1..2 are masked,
                        // giving "***d".
                        for (int k = i; k <= j; k++)
                        {
                            chars[k] = c;
                        }
                        // The walk goes on from the moved i, so a longer key on the same path is
                        // masked too, and the outer loop then resumes after the masked span.
                        i = j;
                        continue;
                    }
                    break;
                }
                if (flag)
                {
                    chars[i] = c;
                }
            }

            return new string(chars);
        }
    }
}
