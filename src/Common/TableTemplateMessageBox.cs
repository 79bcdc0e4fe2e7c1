/*
 * Table row that configures a message box. MapData reads an enum key and a UI name, then text ids
 * for the title, two content lines, a warning, and the confirm and cancel buttons, plus a close
 * flag, skipping unstored columns along the way. The string properties resolve those ids through
 * LanguageManager when read. Through ITableTemplateEnum, the key is the EnumString and the
 * resolved first content line is the Comment.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using com.bribevex.Context.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    public class TableTemplateMessageBox : TableTemplateBase, ITableTemplateEnum
    {
        public         UIDefine.Name UIName;
        public         int           TitleId;
        public         int           Content1Id;
        public         int           Content2Id;
        
        public         int           WarningContentId;
        public         int           ConfirmTextId;
        public         int           CancelTextId;
        public         bool          IsClose;
        /// <summary>
        /// Holds the row's first column after the base fields and is exposed only as EnumString.
        /// </summary>
        private        string        _enumString;

        public string Title
        {
            get
            {
                return LanguageManager.ToContent( TitleId );
            }
        }

        public string Content1
        {
            get
            {
                return LanguageManager.ToContent( Content1Id ); 
            }
        }

        public string Content2
        {
            get
            {
                return LanguageManager.ToContent( Content2Id ); 
            }
        }

        public string WarningContent
        {
            get
            {
                return LanguageManager.ToContent( WarningContentId );
            }
        }

        public string ConfirmText
        {
            get
            {
                return LanguageManager.ToContent( ConfirmTextId );
            }
        }

        public string CancelText
        {
            get
            {
                return LanguageManager.ToContent( CancelTextId );
            }
        }

        public TableTemplateMessageBox(int lineIndex)
            : base(lineIndex)
        {
        }

        public override void MapData( ITableSerializer s )
        {
            base.MapData( s );
            s.Parse( LineIndex, ref _enumString );
            s.Parse( LineIndex, ref UIName, TypeUtils.GetEnumInvalid<UIDefine.Name>());
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref TitleId );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref Content1Id);
            s.SkipField( LineIndex );
            // Two columns are skipped here, not one, so Content2Id is the third column after
            // Content1Id. Dropping either skip would misalign every later field.
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref Content2Id );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref WarningContentId );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref ConfirmTextId );
            s.SkipField( LineIndex );
            s.Parse( LineIndex, ref CancelTextId );
            // IsClose is read directly after CancelTextId, with no skip between them.
            s.Parse( LineIndex, ref IsClose );
        }

        #region ITableTemplateEnum

        public string EnumString
        {
            get
            {
                return _enumString;
            }
        }

        public string Comment
        {
            get
            {
                // Returns the resolved text rather than the id, so the comment is whatever
                // LanguageManager gives for Content1Id.
                return Content1;
            }
        }
        #endregion
    }
}
