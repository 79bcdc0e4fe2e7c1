/*
 * Holds one account's saved login data: last channel, last password and SDK data.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 账号（abc）=> 具体信息
    /// </summary>
    public class AccountSetting : JsonData
    {
        public string LastChannel;
        public string LastPassword;
        public SDKData SDKData;
    }
}
