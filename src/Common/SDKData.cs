/*
 * Holds one callback message from the channel SDK, read from JSON: result and action say what
 * happened, and the other fields carry whatever values that action sends.
 */
using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// 渠道SDK回调的json数据
    /// </summary>
    [Serializable]
    public class SDKData
    {
        /// <summary>
        /// The field names must match the JSON keys exactly, because the serializer maps them by
        /// name.
        /// </summary>
        public bool result;
        public string action;
        public string platform;
        public string version;
        public string ip;
        public int gold;
        public string key;
        public string value;
        public string userId;
        public string rotate;
        public string productName;
        public string orderId;
        public string cpInfo;
        public string openid;
        public string paykey;
        public string pfkey;
        public string pf;
        public string billno;
        public string type;
        public string appid;
        public string text;
    }
}
