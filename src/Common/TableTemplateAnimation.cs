/*
 * Table row for an animation entry. MapData reads an animation identifier, an associated model
 * audio type and an integer stop flag, and ITableTemplateEnum exposes the identifier as both the
 * enum string and the comment.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    /// <summary>
    /// Animation 类型表
    /// </summary>
    public class TableTemplateAnimation : TableTemplateBase, ITableTemplateEnum
    {
        private string _animationString;
        public TableTemplateModelAudio.AudioType AudioType;
        private int _stopPlayWhenAnimationStop;

        public TableTemplateAnimation(int lineIndex)
            : base(lineIndex)
        {
        }

        public bool StopPlayWhenAnimationStop
        {
            get
            {
                // Any nonzero integer in the column counts as true, so 0 gives false while 1 or 2
                // both give true.
                return 0 != _stopPlayWhenAnimationStop;
            }
        }

        #region ITableTemplateEnum

        public string EnumString
        {
            get
            {
                return _animationString;
            }
        }

        public string Comment
        {
            get
            {
                return _animationString;
            }
        }
        #endregion

        public override void MapData( ITableSerializer s )
        {
            base.MapData( s );
            // The call order matches the column order after the base fields, so reordering these
            // lines would shift every following value.
            s.Parse( LineIndex, ref _animationString );
            s.Parse( LineIndex, ref AudioType, TypeUtils.GetEnumInvalid<TableTemplateModelAudio.AudioType>() );
            s.Parse( LineIndex, ref _stopPlayWhenAnimationStop );
        }
    }
}
