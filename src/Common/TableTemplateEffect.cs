/*
 * Table row for an effect. It reads an id string and a name, then passes the same serializer and
 * line index to its own EffectDatabase, which reads the remaining columns of the row. EnumString
 * reports the id string and Comment reports the name.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using com.bribevex.SDK;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    /// <summary>
    /// 效果表
    /// </summary>
    public class TableTemplateEffect : TableTemplateBase, ITableTemplateEnum
    {
        public readonly EffectDatabase EffectDatabaseValue = new EffectDatabase();
        private         string         _effectIdString;
        private         string         _name;

        public TableTemplateEffect(int lineIndex)
            : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref _effectIdString);
            s.Parse(LineIndex, ref _name);
            // Must run after the two string parses, because it continues from the serializer's
            // current column.
            EffectDatabaseValue.MapData(s, LineIndex);
        }

        #region ITableTemplateEnum

        public string EnumString
        {
            get
            {
                return _effectIdString;
            }
        }

        public string Comment
        {
            get
            {
                return _name;
            }
        }
        #endregion
    }
}
