/*
 * Table row for an audio clip. MapData reads the enum key, the raw audio path, the SDK audio type,
 * the loop and fade flags and the default volume, then converts the raw path into ResourcePath for
 * loading. The enum interface reports the key as EnumString and the raw path as Comment.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
namespace com.bribevex.Common
{
    public class TableTemplateAudio : TableTemplateBase, ITableTemplateEnum
    {
        private string _audioEnumString;
        private string _audioPath;
        public  com.bribevex.SDK.Audio.AudioManager.AudioTypeSource.AudioType AudioType;
        public  bool IsLoop;
        public  bool IsFadeIn;
        public  bool IsFadeOut;
        public  float DefaultVolume;

        public TableTemplateAudio(int lineIndex)
            : base(lineIndex)
        {
        }

        /// <summary>
        /// Assigned only at the end of MapData, so it stays null until the row has been mapped.
        /// </summary>
        public string ResourcePath
        {
            get;
            private set;
        }

        public override void MapData( ITableSerializer s )
        {
            base.MapData( s );
            s.Parse( LineIndex, ref _audioEnumString );
            s.Parse( LineIndex, ref _audioPath );
            s.Parse( LineIndex, ref AudioType, TypeUtils.GetEnumInvalid<com.bribevex.SDK.Audio.AudioManager.AudioTypeSource.AudioType>() );
            s.Parse( LineIndex, ref IsLoop );
            s.Parse( LineIndex, ref IsFadeIn );
            s.Parse( LineIndex, ref IsFadeOut );
            s.Parse( LineIndex, ref DefaultVolume );

            // 音频路径换算成资源文件路径
            ResourcePath = PathUtils.GetResourcePathFromAudioPath( _audioPath );
        }

        #region ITableTemplateEnum

        public string EnumString
        {
            get
            {
                return _audioEnumString;
            }
        }

        public string Comment
        {
            get
            {
                return _audioPath;
            }
        }
        #endregion
    }
}
