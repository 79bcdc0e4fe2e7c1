using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 公告游戏中看到的图片配置
    /// </summary>
    [Serializable]
#if UNITY_EDITOR
    [UnityEditor.InitializeOnLoad]
#endif
    public class AfficheAfterLoginConfig : JsonData
    {
        public bool IsShowAferLogin;

        [SerializeField]
        private List<NoticePictrues> _loginNoticePictures;

        public List<NoticePictrues> GetNoticePictrues
        {
            get { return _loginNoticePictures; }
        }

        private int _currentIndex;

        /// <summary>
        /// 用来显示公告
        /// </summary>
        public NoticePictrues GetNoticePictrue()
        {
            if (_currentIndex >= GetNoticePictrues.Count)
            {
                _currentIndex = 0;
                return null;
            }

            return GetNoticePictrues[_currentIndex++];
        }

        [Serializable]
        public class NoticePictrues
        {
            public int Index;
            public string SpriteName;
        }
    }
}
