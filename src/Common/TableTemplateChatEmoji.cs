/*
 * Table row for a chat emoji that reads an icon string and an escape-character string after the
 * base fields.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    public class TableTemplateChatEmoji : TableTemplateBase
    {
        public string Icon;
        public string EscapeChar;

        public TableTemplateChatEmoji(int lineIndex)
            : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            // Icon is read before EscapeChar, so swapping the two calls would swap their columns.
            s.Parse(LineIndex, ref Icon);
            s.Parse(LineIndex, ref EscapeChar);
        }
    }
}
