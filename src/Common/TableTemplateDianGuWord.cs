/*
 * Table row for an idiom entry. MapData reads text ids for the idiom, author, explanation, source
 * and story, plus a pinyin string and an icon string, and skips a column before most of the ids.
 * The display properties turn each id into text through LanguageManager when they are read.
 * PostImportData appends each row it runs for to the shared IdiomDianGuList.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    public class TableTemplateDianGuWord : TableTemplateBase
    {
        public int     IdiomId;
        public string PinYin;
        public int     AuthorId;
        public int     ExplainId;
        public int     SourceId;
        public int DianGuId;
        public string Icon;
        public string Idiom
        {
            get
            {
                return LanguageManager.ToContent( IdiomId);
            }
        }
        public string Author
        {
            get
            {
                return LanguageManager.ToContent( AuthorId );
            }
        }
        public string Explain
        {
            get
            {
                return LanguageManager.ToContent( ExplainId );
            }
        }
        public string Source
        {
            get
            {
                return LanguageManager.ToContent( SourceId);
            }
        }
        public string DianGu
        {
            get
            {
                return LanguageManager.ToContent( DianGuId );
            }
        }

        /// <summary>
        /// Filled only by PostImportData, in the order rows are post-processed. No code in this
        /// class removes entries.
        /// </summary>
        public static readonly List< TableTemplateDianGuWord> IdiomDianGuList = new List<TableTemplateDianGuWord>();

        public TableTemplateDianGuWord( int lineIndex )
            : base( lineIndex )
        {
        }

        public override void MapData( ITableSerializer s )
        {
            base.MapData( s );
            // The skipped columns are not stored. Each skip keeps the next Parse aligned with its
            // column, so removing one would shift every later id by one.
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref IdiomId );
            s.Parse( LineIndex, ref PinYin );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref AuthorId );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref ExplainId );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref SourceId );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref DianGuId );
            s.Parse(LineIndex, ref Icon );
        }

        public override void PostImportData()
        {
            // Adds this row object itself rather than a copy.
            IdiomDianGuList.Add( this );
        }
    }
}
