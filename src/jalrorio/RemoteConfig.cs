/*
 * Serializable holder for server settings: endpoint addresses and the cost of claiming cash. A
 * serializer can build it empty, or the two-argument constructor can fill it directly.
 */
using System;
using UnityEngine;
namespace jalrorio
{
    /// <summary>
    /// 服务端配置参数
    /// </summary>
    [Serializable]
    public class RemoteConfig
    {
        public string[] remoteUrl;      //接口地址
        public int getCashLimit;        //领取现金的消耗 

        public RemoteConfig()
        {

        }
        public RemoteConfig(string[] _remoteUrl, int _getCashLimit)
        {
            remoteUrl = _remoteUrl;
            getCashLimit = _getCashLimit;
        }
    }
}
