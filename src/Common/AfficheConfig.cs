using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    [Serializable]
#if UNITY_EDITOR
    [UnityEditor.InitializeOnLoad]
#endif
    public class AfficheConfig : JsonData
    {
        public bool IsShowBeforeLogin;

        [SerializeField]
        private List<NoticeInfo> _loginNoticeinfos;

        public List<NoticeInfo> GetBeforeLoginNoticeInfos
        {
            get
            {
                var list = new List<NoticeInfo>();

                for (int i = 0; i < _loginNoticeinfos.Count; i++)
                {
                    if (_loginNoticeinfos[i].IsBeforeLogin == 1)
                    {
                        list.Add(_loginNoticeinfos[i]);
                    }
                }

                return list;
            }
        }

        public List<NoticeInfo> GetAferLoginNoticeInfos
        {
            get
            {
                var list = new List<NoticeInfo>();

                for (int i = 0; i < _loginNoticeinfos.Count; i++)
                {
                    if (_loginNoticeinfos[i].IsBeforeLogin == 0)
                    {
                        list.Add(_loginNoticeinfos[i]);
                    }
                }

                return list;
            }
        }
        [Serializable]
        public class NoticeInfo
        {
            public int Index;
            public string Name;
            public string Content;
            public int IsGongHao;
            public int IsBeforeLogin;
        }
    }
}
