using System;
namespace com.bribevex.Common
{
    /// <summary>
    /// Sales-channel settings, read from JSON by field name.
    /// </summary>
    [Serializable]
    public class ChannelConfig : JsonData
    {
        public int ChannelID;//渠道ID
        public string FeiDouThirdRegF;//飞豆第三方注册的渠道标识
        public int FeiDouThirdRegGameId;//飞豆注册的游戏ID
        public int FeiDouThirdRegServerId;//飞豆第三方注册 我们服务器的ID
        public string FeiDouThirdRegKey;//飞豆第三方注册 的 加密密钥

    }
}
