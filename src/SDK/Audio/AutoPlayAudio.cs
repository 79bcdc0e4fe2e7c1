/*
 * Plays one configured AudioId through the shared AudioManager each time the component is enabled,
 * after StartDelayTimeInSeconds. The id is stored as a serialized string and parsed on every read
 * of AudioId, falling back to the invalid id when parsing fails. PlayAudio stops that id before
 * playing it again.
 */
using UnityEngine;
using com.bribevex.Common;

// 用于播放带声效的模块的声音
namespace com.bribevex.SDK.Audio {
    public class AutoPlayAudio : MonoBehaviour {
        [SerializeField] string _audioIdString = TypeUtils.GetEnumInvalid<AudioId>().ToString(); // 序列化需要播放的声音Id字符串
        [Range(0.0f, 10.0f)]
        public float StartDelayTimeInSeconds = 0.0f; // 开启定时器,延迟几秒执行播放声音的操作
        [Range(0.0f, 10.0f)]
        public float PlayTimeInSeconds = 1.0f; // 声音持续时间

        AudioId _audioId = TypeUtils.GetEnumInvalid<AudioId>(); // 声音Id

        // 根据序列化的字符串转换出声音Id
        public AudioId AudioId {
            get {
                // Parsed on every read, so SetAudioId changes the next play without touching
                // _audioId.
                _audioId = StringUtils.ToEnum(_audioIdString, TypeUtils.GetEnumInvalid<AudioId>());
                return _audioId;
            }
            set {
                _audioId = value;
                _audioIdString = value.ToString();
            }
        }

        void OnEnable() {
            // Cancelling first keeps a re-enable within the delay from queueing a second play.
            CancelInvoke("PlayAudio");
            Invoke("PlayAudio", StartDelayTimeInSeconds);
        }

        // 设置需要播放的声音Id
        public void SetAudioId(string id) {
            _audioIdString = id;
        }

        // 播放预配置的声音Id
        public void PlayAudio() {
            if (!TypeUtils.IsEnumDefined(AudioId)) {
                LogManager.LogError(name, "的AutoPlayAudio参数有误", _audioIdString);
            }
            ManagerMediator.AudioManager.StopAudio(AudioId);
            ManagerMediator.AudioManager.PlayAudio(AudioId);
        }

    }

}
