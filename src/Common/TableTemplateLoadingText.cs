/*
 * Table row holding one loading hint. MapData skips a column and reads a text id, and Hint turns
 * that id into text through LanguageManager on every read.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    public class TableTemplateLoadingText : TableTemplateBase
    {
        public  int     HintId;
        public string Hint
        {
            get
            {
                return LanguageManager.ToContent( HintId );
            }
        }

        public TableTemplateLoadingText( int lineIndex )
            : base( lineIndex )
        {
        }

        public override void MapData( ITableSerializer s )
        {
            base.MapData( s );
            // The skipped column is not kept. Without the skip, HintId would be read from the
            // wrong column.
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref HintId );
        }

        public override void PostImportData()
        {
        }
    }
}
