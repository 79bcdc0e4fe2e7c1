using UnityEngine.Video;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 视频加载器
    /// </summary>
    public class RVideoClipLoader : RSimpleResourceLoader<RVideoClipLoader, VideoClip>
    {
    }
}
