/*
 * Model sound configuration in which each row maps every AudioType action to an AudioId. MapData
 * reads one integer column per enum member, in declaration order, into a fixed array. GetAudioId
 * checks that a member is defined, then looks it up by its numeric value.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace com.bribevex.Common
{
    /// <summary>
    /// 模型音效配置
    /// </summary>
    public class TableTemplateModelAudio : TableTemplateBase
    {
        /// <summary>
        /// 动作音效类型
        /// </summary>
        public enum AudioType : int
        {
            /// <summary>
            /// 移动
            /// </summary>
            [TypeUtils.EnumShowName("移动")]
            YiDong,

            /// <summary>
            /// 开火
            /// </summary>
            [TypeUtils.EnumShowName("开火")]
            KaiHuo,

            /// <summary>
            /// 死亡
            /// </summary>
            [TypeUtils.EnumShowName("死亡")]
            SiWang,

            /// <summary>
            /// 命中
            /// </summary>
            [TypeUtils.EnumShowName("命中")]
            MingZhong,

            /// <summary>
            /// 击穿
            /// </summary>
            [TypeUtils.EnumShowName("击穿")]
            JiChuan,

            /// <summary>
            /// 未命中
            /// </summary>
            [TypeUtils.EnumShowName("未命中")]
            WeiMingZhong,

            /// <summary>
            /// 跳弹
            /// </summary>
            TiaoDan,

            /// <summary>
            /// 特写开火
            /// </summary>
            TeXieKaiHuo,

            /// <summary>
            /// 沙车
            /// </summary>
            ShaChe
        }

        /// <summary>
        /// Sized by TypeUtils.GetEnumCount for AudioType. Slot i holds the id for the member whose
        /// value is i, and the members take the values 0 to 8 in declaration order.
        /// </summary>
        private readonly AudioId[] _audioTypes = new AudioId[TypeUtils.GetEnumCount<AudioType>()];

        public TableTemplateModelAudio(int lineIndex)
            : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            for (int i = 0; i < _audioTypes.Length; i++)
            {
                // Starts at -1, so the slot becomes AudioId -1 if Parse does not assign a value.
                int audioId = -1;
                s.Parse(LineIndex, ref audioId);
                _audioTypes[i] = (AudioId)audioId;
            }
        }
        
        public AudioId GetAudioId(AudioType audioType)
        {
            // Rejects out-of-range casts such as (AudioType)42, which would otherwise index past
            // the array. The caller gets the invalid AudioId instead.
            if (!TypeUtils.IsEnumDefined(audioType))
            {
                LogManager.LogError("Invalid audio type ", audioType);
                return TypeUtils.GetEnumInvalid<AudioId>();
            }
            // For example, KaiHuo has the value 1, so it returns the id read from the second
            // column after the base fields.
            return _audioTypes[(int)audioType];
        }
    }
}
