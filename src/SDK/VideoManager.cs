/*
 * Wraps one VideoPlayer whose output goes to a render texture that a RawImage on the same object
 * displays. Init must run before playback: it hides the player's parent object and, in the render
 * texture load callback, sets up URL playback with audio routed to an AudioSource. PlayAsync is a
 * coroutine that plays a file under StreamingAssets, shows the parent object and waits until
 * playback ends or reaches a time limit. It then calls Stop, which halts the player, hides the
 * parent again and releases the clip loader.
 */
using com.bribevex.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 视频管理类
    /// </summary>
    public class VideoManager : Singleton<VideoManager>
    {
        /// <summary>
        /// 影片播放器
        /// </summary>
        [SerializeField] private VideoPlayer _videoPlayer = null;

        /// <summary>
        /// 资源加载
        /// </summary>
        private RVideoClipLoader _videoClipLoader = null;

        public void Init(VideoPlayer videoPlayer)
        {
            // Without a player no state is kept, so PlayAsync and Stop return at once.
            if (null == videoPlayer) { LogManager.LogError("null == videoPlayer"); return; }

            _videoPlayer = videoPlayer;
            // 封装影片播放器
            GameObjectHelper.SetActiveSilent(_videoPlayer.transform.parent.gameObject, false);

            RRenderTextureLoader.Load(PathUtils.UIMovieRenderTextureResourcePath, (isOk, renderTexture) =>
            {
                // A failed load is only logged; the setup below still runs with whatever texture
                // the callback received.
                if (!isOk || null == renderTexture) { LogManager.LogError("无法加载", PathUtils.UIMovieRenderTextureResourcePath); }
                _videoPlayer.source = VideoSource.Url;
                _videoPlayer.targetTexture = renderTexture;
                _videoPlayer.playOnAwake = false;
                _videoPlayer.waitForFirstFrame = false;
                _videoPlayer.isLooping = false;
                _videoPlayer.playbackSpeed = 1.0f;
                _videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                // TouchComponent is used so the audio track has an AudioSource on the player's own
                // object to play through.
                _videoPlayer.SetTargetAudioSource(0, _videoPlayer.gameObject.TouchComponent<AudioSource>());
                _videoPlayer.transform.GetComponent<RawImage>().texture = renderTexture;
            }, false);
        }

        /// <summary>
        /// 开始播放视频
        /// </summary>
        public IEnumerator PlayAsync(string videoResourcePath, float time = 0.0f)
        {
            if (null == _videoPlayer) { yield break; }

            // Releases the render texture's current contents before the new URL starts playing.
            _videoPlayer.targetTexture.Release();
            _videoPlayer.url = PathUtils.CombinePath(PathUtils.StreamingAssetsPath, videoResourcePath);
            _videoPlayer.Play();
            GameObjectHelper.SetActiveSilent(_videoPlayer.transform.parent.gameObject, true); // 显示影片UI

            // A time of zero or less waits for natural end; with time = 5 the wait ends once
            // playback passes 5 seconds, even if the clip is longer.
            yield return new WaitUntil(() => !_videoPlayer.isPlaying || time > 0 && _videoPlayer.time >= time);

            Stop();
        }

        /// <summary>
        /// 停止影片播放
        /// </summary>
        public void Stop()
        {
            if (null == _videoPlayer) { return; }
            _videoPlayer.Stop();
            _videoPlayer.clip = null;
            GameObjectHelper.SetActiveSilent(_videoPlayer.transform.parent.gameObject, false); // 隐藏影片UI
            // The loader field is passed by reference, so Release can update it as well as freeing
            // it.
            RVideoClipLoader.Release(ref _videoClipLoader);
        }
    }
}
