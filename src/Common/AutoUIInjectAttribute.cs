/*
 * Attaches UI lookup paths to a field. Each constructor fills Paths differently: a literal list,
 * no paths with only the IsSelf flag, one path with "?" substituted, or a numbered range of paths
 * built from a base path. With a zero or negative count, the range constructors return early and
 * Paths stays null.
 */
using System;

namespace com.bribevex.Common
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AutoUIInjectAttribute : Attribute
    {
        /// <summary>
        /// Resolved paths in the order they were built; null for the bool constructor and for a
        /// non-positive range count.
        /// </summary>
        public string[] Paths;
        public string[] Elements;
        public bool IsSelf;
        public AutoUIInjectAttribute(params string[] paths)
        {
            Paths = paths;
            IsSelf = false;
        }

        public AutoUIInjectAttribute(bool isSelf)
        {
            Paths = null;
            IsSelf = isSelf;
        }

        /// <summary>
        /// One path, with every "?" in it replaced by start.
        /// </summary>
        public AutoUIInjectAttribute(string path, int start, bool isSelf)
        {
            // For example, ("Slot?/Icon", 2, false) gives the single path "Slot2/Icon".
            Paths = new[] { path.Replace("?", start.ToString()) };
            IsSelf = isSelf;
        }

        public AutoUIInjectAttribute(string basePath, int start, int rangeCount)
        {
            if (rangeCount <= 0)
            {
                return;
            }

            Paths = new string[rangeCount];
            // Index i runs from 0 to rangeCount-1, so ("Item?", 1, 3) yields "Item1", "Item2",
            // "Item3"; without a "?" the number is passed with basePath to StringUtils.LinkText
            // instead.
            for (int i = 0; i < rangeCount; i++)
            {
                if (basePath.Contains("?"))
                {
                    Paths[i] = basePath.Replace("?", (i + start).ToString());
                }
                else
                {
                    Paths[i] = StringUtils.LinkText(basePath, (i + start));
                }
            }
        }

        /// <summary>
        /// Builds Paths exactly as the three-argument range constructor does.
        /// </summary>
        public AutoUIInjectAttribute(string basePath, int start, int rangeCount, params string[] elements)
        {
            if (rangeCount <= 0)
            {
                return;
            }

            Paths = new string[rangeCount];
            for (int i = 0; i < rangeCount; i++)
            {
                if (basePath.Contains("?"))
                {
                    Paths[i] = basePath.Replace("?", (i + start).ToString());
                }
                else
                {
                    Paths[i] = StringUtils.LinkText(basePath, (i + start));
                }
            }
        }
    }
}
