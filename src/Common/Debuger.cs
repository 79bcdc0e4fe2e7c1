/*
 * Provides static null checks and assertions. Check logs an error and returns false instead of
 * throwing. Every Assert overload funnels into the bool-and-message form, which logs the failure
 * and then throws.
 */
using System;
using IFix.Core;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Debuger
    /// </summary>
    public class Debuger
    {
        /// <summary>
        /// 检查是否为空，为空则打出报错log
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="formatStr"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static Boolean Check(object obj, string formatStr = null, params object[] args)
        {
            if (obj == null)
            {
                if (string.IsNullOrEmpty(formatStr))
                {
                    formatStr = ("[Check Null] Failed!");
                }

                // The prefix is also added to the default text, giving "[!!!][Check Null]
                // Failed!". formatStr and args reach LogManager.LogError unchanged apart from this
                // prefix.
                formatStr = ("[!!!]" + formatStr);
                LogManager.LogError(formatStr, args);

                return false;
            }

            return true;
        }

        [IDTag(1)]
        public static void Assert(bool result)
        {
            Assert(result, string.Empty);
        }

        [IDTag(0)]
        public static void Assert(bool result, string msg, params object[] args)
        {
            if (result)
            {
                return;
            }

            string str;
            if (!string.IsNullOrEmpty(msg))
            {
                // msg is used as a composite format string with args, so "id {0}" with 7 gives "id
                // 7". The result is linked after the fixed prefix.
                str = StringUtils.LinkText("Assert Failed! ", string.Format(msg, args));
            }
            else
            {
                str = "Assert Failed! ";
            }

            LogManager.LogError(str);

            // The error is logged before the throw, so it is recorded even if a caller catches the
            // exception.
            throw new Exception(str);
        }

        [IDTag(2)]
        public static void Assert(int result)
        {
            // Any nonzero value passes, and only 0 fails.
            Assert(result != 0);
        }

        [IDTag(3)]
        public static void Assert(long result)
        {
            Assert(result != 0);
        }

        [IDTag(4)]
        public static void Assert(object obj)
        {
            Assert(obj != null);
        }
    }
}
