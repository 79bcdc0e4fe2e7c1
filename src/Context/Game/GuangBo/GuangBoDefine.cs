using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// Broadcast channels, client broadcast ids and the mapping from channels to UI screens.
    /// </summary>
    public class GuangBoDefine
    {
        public enum GuangBoChannelType
        {
            /// <summary>
            /// 广播的消息
            /// </summary>
            Main = 0,
            /// <summary>
            /// 强敌来袭
            /// </summary>
            QiangDiLaiXi = 1,

            /// <summary>
            /// 阵营战
            /// </summary>
            ZhenYing = 2,

            /// <summary>
            /// 竞技场
            /// </summary>
            JingJiChang = 3,
            
            /// <summary>
            /// 默认全部播放
            /// </summary>
            All = 4,

            /// <summary>
            /// 默认频道
            /// </summary>
            Default = 5
        }

        /// <summary>
        /// 客户端本地广播Id
        /// </summary>
        public enum ClientGuangBoType
        {
            /// <summary>
            /// 装备回收
            /// </summary>
            ZhuangBeiHuiShou = 1,
            /// <summary>
            /// 坦克置换
            /// </summary>
            TankZhiHuan,
            /// <summary>
            /// 坦克专精
            /// </summary>
            TankZhuanJing,
            /// <summary>
            /// 图鉴
            /// </summary>
            QuataTia,
            /// <summary>
            /// 等级
            /// </summary>
            Level,
            /// <summary>
            /// 装备配件
            /// </summary>
            EquipPeiJian,
            /// <summary>
            /// 你好世界！
            /// </summary>
            HelloWord,
            /// <summary>
            /// 大西洋壁垒基地即将来袭
            /// </summary>
            DaXiYangBiLeiJiJiangLaiXi = 20000,
            /// <summary>
            /// 大西洋壁垒基地已经来袭
            /// </summary>
            DaXiYangBiLeiAlreadyLaiXi,
             /// <summary>
            /// 马奇诺防线即将来袭
            /// </summary>
            MaQiNuoFangXianJiJiangLaiXi,
            /// <summary>
            /// 马奇诺防线已经来袭
            /// </summary>
            MaQiNuoFangXianAlreadyLaiXi,
        }

        /// <summary>
        /// Only Main lists a screen (HallMain); the other channels list none, so a top UI can never
        /// resolve to them.
        /// </summary>
        public static readonly TwoWayDictionary<GuangBoChannelType, List<UIDefine.Name>> sGuangBoUIDic =
            new TwoWayDictionary<GuangBoChannelType, List<UIDefine.Name>>
            {
                {GuangBoChannelType.Main, new List<UIDefine.Name> { UIDefine.Name.HallMain }},
                {GuangBoChannelType.QiangDiLaiXi, new List<UIDefine.Name> { }},
                {GuangBoChannelType.ZhenYing, new List<UIDefine.Name> { }},
                {GuangBoChannelType.JingJiChang, new List<UIDefine.Name> { }},
            };
    }
}
