/*
 * Holds one row of the shell's global text table: an enum name and its text. MapData reads the
 * base columns and then these two, and the row is exposed through ITableTemplateEnum.
 */
using System;
using com.bribevex.Common;

namespace com.bribevex.shell
{
    /// <summary>
    /// Shell全局游戏文本
    /// </summary>
    public class TableTemplateShellTextDict : TableTemplateBase, ITableTemplateEnum
    {
        public string Enum;
        public string Text;

        public TableTemplateShellTextDict(int lineIndex) :
            base(lineIndex)
        {
        }

        /// <summary>
        /// Enum and Text are read after the base columns and in this order, which must match the
        /// column layout.
        /// </summary>
        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref Enum);
            s.Parse(LineIndex, ref Text);
        }

        //--------------------------------------   ITableTemplateEnum    --------------------------------//
        public string EnumString
        {
            // The enum name serves as the identifier string for this row.
            get { return Enum; }
        }

        public string Comment
        {
            get { return Text; }
        }
        //--------------------------------------   ITableTemplateEnum    --------------------------------//
    }
}
