/*
 * Collects timings for one prefab's instantiation and UI setup steps plus its atlas names, and
 * formats them either as a readable log line or as a tab-separated row whose leading columns
 * follow GetFileHead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace com.bribevex.Common
{
    public class StopWatchPrefabPerReport
    {
        public string GameObjectName;

        public long InstiateTime;

        public long UiInjectTime;

        public long CreateUIviewTime;

        public long ShowUiTime;
        public long InitAfterShowTime;

        public int AtlasCount;
        public bool IsFull;

        public List<string> AtliasNameList = new List<string>();

        public string GetLog()
        {
            string strAtlasList = string.Empty;
            foreach (var t in AtliasNameList)
            {
                // Repeated string concatenation builds the list with a +++ separator before every
                // name.
                strAtlasList += "+++" + t;
            }

            return
                $"预设体名字[ {GameObjectName} ]，实例化时间[ {InstiateTime} ]，反射时间[ {UiInjectTime} ]，createUIview时间[ {CreateUIviewTime} ]，showUI时间[ {ShowUiTime} ]，InitAfter时间[ {InitAfterShowTime} ]，图集个数个数[ {AtlasCount}],所包含所有图集的名字{strAtlasList}";
        }

        public static string GetFileHead()
        {
            return "预设体名字\t实例化时间\t 反射时间\tcreateUIview时间\tshowUI时间\tInitAfter时间\t总的消耗时间\t图集个数个数\t";
        }

        public string GetFileContent()
        {
            string strAtlasList = string.Empty;
            foreach (var t in AtliasNameList)
            {
                strAtlasList += "\t" + t;
            }

            // The total column adds only InstiateTime, UiInjectTime and InitAfterShowTime; with
            // 10, 5 and 3 it prints 18, leaving CreateUIviewTime and ShowUiTime out.
            return
                $"{GameObjectName}\t{InstiateTime}\t{UiInjectTime}\t{CreateUIviewTime}\t{ShowUiTime}\t{InitAfterShowTime}\t{InitAfterShowTime + UiInjectTime + InstiateTime}\t{AtlasCount}\t{strAtlasList}";
        }
    }
}
