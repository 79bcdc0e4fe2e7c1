using com.bribevex.Context.Game.Chat;
using UnityEngine;
using com.bribevex.Context.Game.Chat.GuangBo;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// Holds the text of one queued top-banner notice.
    /// </summary>
    public class TopNoticeObject
    {
        public string _content;
    }
}
