/*
 * One trie node: children keyed by the next character, plus flags for key end and single-character
 * key.
 */
using System.Collections.Generic;

namespace FilterTest
{
    //字典树结点定义
    public class TrieNode
    {
        //标志结点是否为单词节点
        public bool IsEnd;

        public bool IsOneWord;

        public readonly Dictionary<char, TrieNode> TrieNodedic;

        public TrieNode()
        {
            TrieNodedic = new Dictionary<char, TrieNode>();
        }
    }
}
