/*
 * Describes one broadcast message. The constructor builds client-side messages only: it stores the
 * client type and the control flag, then reads the client broadcast table to set the channel and
 * content text. Id keeps -1 and the two parameter lists stay null unless a caller assigns them.
 */
using System.Collections.Generic;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoInfo
    {
        /// <summary>
        /// 静态的数据
        /// </summary>
        public bool IsClientGuangBo;

        /// <summary>
        /// 动态数据
        /// </summary>
        public long Id = -1;
        /// <summary>
        /// Taken from the table entry, not from the constructor.
        /// </summary>
        public GuangBoDefine.GuangBoChannelType GuangBoChannelType;
        public GuangBoDefine.ClientGuangBoType ClientGuangBoType;
        public List<string> StrParam;
        public List<int> IntParam;
        public string Content;
        /// <summary>
        /// When this is true for a client message, the model skips the message in the default
        /// rotation while the login model's IsGuangBoShow is false.
        /// </summary>
        public bool IsCanControl;

        /// <summary>
        /// The second parameter is a client message type. It must be stored before SetClientData
        /// runs, because the table lookup is keyed on it.
        /// </summary>
        public GuangBoInfo(bool isClientGuangBo, GuangBoDefine.ClientGuangBoType guangBoChannelType, bool isCanControl)
        {
            IsClientGuangBo = isClientGuangBo;
            ClientGuangBoType = guangBoChannelType;
            IsCanControl = isCanControl;
            SetClientData();
        }

        private void SetClientData()
        {
            // A type missing from the table is logged, Content is set to empty, and the channel
            // stays at its default of Main (0).
            if (!TableTemplateClientGuangbo.sClientGuangBoDic.ContainsKey(ClientGuangBoType))
            {
                LogManager.LogError("sClientGuangBoDic not Key", ClientGuangBoType);
                Content = string.Empty;
                return;
            }
            TableTemplateClientGuangbo clientGuangboItem = TableTemplateClientGuangbo.sClientGuangBoDic[ClientGuangBoType];
            GuangBoChannelType = clientGuangboItem.GuangBoChannelType;
            // Every declared client type is listed and copies the table text. Only a value cast
            // into the enum without a declared name reaches the default, and even that needs a
            // table entry to get this far.
            switch (ClientGuangBoType)
            {
                case GuangBoDefine.ClientGuangBoType.ZhuangBeiHuiShou:
                case GuangBoDefine.ClientGuangBoType.TankZhiHuan:
                case GuangBoDefine.ClientGuangBoType.TankZhuanJing:
                case GuangBoDefine.ClientGuangBoType.QuataTia:
                case GuangBoDefine.ClientGuangBoType.Level:
                case GuangBoDefine.ClientGuangBoType.EquipPeiJian:
                case GuangBoDefine.ClientGuangBoType.HelloWord:
                case GuangBoDefine.ClientGuangBoType.DaXiYangBiLeiJiJiangLaiXi:
                case GuangBoDefine.ClientGuangBoType.DaXiYangBiLeiAlreadyLaiXi:
                case GuangBoDefine.ClientGuangBoType.MaQiNuoFangXianJiJiangLaiXi:
                case GuangBoDefine.ClientGuangBoType.MaQiNuoFangXianAlreadyLaiXi:
                    Content = clientGuangboItem.Content;
                    break;
                default:
                    Content = string.Empty;
                    break;
            }
        }


        private void SetServerData()
        {
        }
    }
}
