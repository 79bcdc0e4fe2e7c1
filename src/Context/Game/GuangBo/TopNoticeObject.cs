/*
 * Queue entry for a top notice; it holds only the text shown in the banner.
 */
using UnityEngine;

namespace com.bribevex.Context.Game.GuangBo
{
    public class TopNoticeObject
    {
        public string _content;
    }
}
