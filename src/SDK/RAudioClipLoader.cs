using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 音效加载器
    /// </summary>
    public class RAudioClipLoader : RSimpleResourceLoader<RAudioClipLoader, AudioClip>
    {
    }
}
