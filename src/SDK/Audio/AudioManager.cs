/*
 * Plays table-driven sounds, looked up by AudioId, through a fixed set of Unity AudioSource
 * channels grouped by sound type. AudioManager finds or creates an AudioRoot child of the
 * transform it is given, then builds one AudioTypeSource per AudioType. Each AudioTypeSource
 * creates a fixed number of child GameObjects, each carrying an AudioSourceInfo channel. Public
 * calls read the id's table row, pick the type source by the row's AudioType, and pass play, stop,
 * pause or resume on to its channels. Clip loading and volume fades run as coroutines, and Tick
 * clears the clip and id of finished non-looping channels so that IsPlay stops reporting them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using com.bribevex.Common;

namespace com.bribevex.SDK.Audio {

    // 客户端声效系统
    // 1. 声效分为没有声音播放功能的模块(给这种需求的模块提供配置好的声效可播放接口,例如子弹可以播放子弹发射时的所有声音,控制模块可以播放模块上所有的声效等等)
    // 2. 声音分为有声源的模块只提供单纯音频数据的声源模块(给这种需求的模块提供一个mute属性,用于的是测试时的静音需求,例如一些UI元素的声效或者需要要给需求播放声效的子弹提供音源)
    // 3. 声音分为2D音频和3D音频，3D音频的声音衰减直接作用于该AudioSource上。默认所有的声音为2D声音，因为目前只有处于BattleScena下的棋盘上的模块可能需要3D音频
    public class AudioManager {
        // 声音数据的淡入淡出时间
        const float FadeTimeInSeconds = 1.0f;

        // 声音播放的根节点的名称(只在AudioManager初始化时候有用,判断下游戏中是否存在声音Root Node)
        const string RootName = "AudioRoot";

        /// <summary>
        /// Shared by every AudioTypeSource: channels built without a model transform are parented
        /// here, so the constructor sets it before creating the type sources. Because it is static,
        /// a second AudioManager replaces it for all channels created afterwards.
        /// </summary>
        static Transform _rootTransform; // 声音播放根节点transform
        /// <summary>
        /// Indexed by (int)AudioType, with one AudioTypeSource per enum value, filled in the
        /// constructor.
        /// </summary>
        readonly AudioTypeSource[] _audioSources; // playable的声音源

        /// <summary>
        /// Set and reset by the delayed actions that PlayVoice schedules. PlayVoice ignores a
        /// request for the id stored here, so a voice is not restarted while it is marked as
        /// current.
        /// </summary>
        public VoiceId CurrentPlayVoiceId;

        // 声音类型对应的模块可以创建的AudioSource的上限数量(Bgm:1 UI:5 Model:8 BattleVoice:2)
        static readonly int[] AudioSourceCount = { 1, 5, 8, 2 };

        // 声音类型对应的播放方式
        // 1. BGM只允许单模式播放,当播放新的BGM,此时需要淡出当前BGM,并且立即启动新的BGM播放
        // 2. 音效(UI/Model)允许叠加播放,满载则断开最先播放的
        // 3. 音效(BattleVoice)允许叠加播放
        static readonly AudioTypeSource.PlayMode[] AudioTypePlayMode = {
            AudioTypeSource.PlayMode.Single,                // Bgm
            AudioTypeSource.PlayMode.Multiply,              // UI
            AudioTypeSource.PlayMode.Multiply,              // Model
            AudioTypeSource.PlayMode.Multiply,              // BattleVoice
        };

        // 声音控制器,管理音轨的创建,播放,暂停,停止,静音和删除
        public AudioManager(Transform rootTransform) {
            // Starts as the invalid voice so that the first PlayVoice call for a real voice is not
            // dropped as a repeat.
            CurrentPlayVoiceId = TypeUtils.GetEnumInvalid<VoiceId>();
            // 创建播放声音的根节点
            _rootTransform = rootTransform.Find(RootName);
            // An existing AudioRoot child of the given transform is reused; a new one is created
            // and attached only when none is found.
            if (null == _rootTransform) {
                _rootTransform = new GameObject(RootName).transform;
                _rootTransform.parent = rootTransform;
            }
            // 如果当前新建的根节点,并且场景中有相机(UI场景没有相机),说明这个时候初始化应该是游戏初始化时候的流程,所以需要给SceneCamera的GameObject强制添加一个AudioListener组件(保证音源)
            if (null != ManagerMediator.SceneCamera) {
                // Unity plays audio only to an AudioListener, so one is put on the scene camera;
                // this step is skipped when no scene camera is set.
                ManagerMediator.SceneCamera.gameObject.TouchComponent<AudioListener>();
            }
            // 按照AudioTypeSource类型,创建音源
            _audioSources = new AudioTypeSource[TypeUtils.GetEnumCount<AudioTypeSource.AudioType>()];
            // Type i gets the source for (AudioType)i, so the channel-count and play-mode tables
            // must keep the same order as the AudioType enum.
            for (int i = 0; i < _audioSources.Length; i++) {
                _audioSources[i] = new AudioTypeSource((AudioTypeSource.AudioType)i);
            }
        }

        // 根据当前每个AudioSource的播放信息,处理静音/淡出/淡入的逻辑
        public void Tick(float deltaTimeInSecond) {
            // Forwarding to every type source gives each channel its chance to release a finished
            // clip; null slots are skipped.
            for (int i = 0; i < _audioSources.Length; i++) {
                if (null == _audioSources[i]) {
                    continue;
                }
                _audioSources[i].Tick(deltaTimeInSecond);
            }
        }

        // 清空音轨,立即停止音源的播放,置空AudioClip和parentTransform,销毁GameObject
        public void Clear(AudioTypeSource audioTypeSource = null) {
            // With no argument every type source is cleared. The AudioTypeSource objects stay in
            // the array, but their channel GameObjects are destroyed and their slots nulled, so
            // later plays of those types find no channel and log an error.
            if (null == audioTypeSource) {
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i]) {
                        continue;
                    }
                    _audioSources[i].Clear();
                }
            } else {
                // A source passed in is cleared directly, whether or not it is one of this
                // manager's own.
                audioTypeSource.Clear();
            }
        }

        // 设置静音, 视为场景声音和UI声音的大类,backgroundMusic: 场景声音 / shortEffects: UI声音
        public void SetMute(AudioSetType audioSetType, bool isMute) {
            // Music mutes only the Bgm source, while Short mutes UI, Model and BattleVoice
            // together. The flag is stored on each type source, so clips started later begin with
            // the same mute state.
            switch (audioSetType) {
                case AudioSetType.Music:
                    _audioSources[(int)AudioTypeSource.AudioType.Bgm].Mute = isMute;
                    break;
                case AudioSetType.Short:
                    _audioSources[(int)AudioTypeSource.AudioType.UI].Mute = isMute;
                    _audioSources[(int)AudioTypeSource.AudioType.Model].Mute = isMute;
                    _audioSources[(int)AudioTypeSource.AudioType.BattleVoice].Mute = isMute;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// True when a channel of the id's type holds this id as its PlayingAudioId. That includes
        /// a paused channel, but not one whose clip is still loading or is fading out after Stop.
        /// </summary>
        public bool IsPlayAudio(AudioId audioID) {
            return IsPlay(audioID);
        }

        // 播放GameLogic模块的声效数据 
        // 1. 常规的音频数据播放方式,按照声音类型(场景,UI,模块,战斗语音),使用不同的声源对象,播放音频数据
        public void PlayAudio(AudioId audioId) {
            // Plays only through the manager's own type sources, and returns silently when the id
            // has no table row.
            Play(audioId);
        }

        // 播放Voice
        public void PlayVoice(VoiceId voiceId, int delayTime = 0) {
            // An invalid id, or the voice already marked as current, is dropped here.
            if (voiceId.Equals(TypeUtils.GetEnumInvalid<VoiceId>()) || CurrentPlayVoiceId.Equals(voiceId)) {
                return;
            }
            // Each voice row lists candidate AudioIds; one of them is picked at random below, and
            // a null list ends the call.
            var audioIds = ManagerMediator.DataManager.GetTableData<TableTemplateVoice>((int)voiceId).AudioIds;

            if (audioIds == null) {
                return;
            }

            // The integer overload of Random.Range excludes its upper bound, so with three ids the
            // index is 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, audioIds.Length);

            // The clip starts right away; the group stop and length lookup that follow only manage
            // the current-voice marker.
            PlayAudio((AudioId)audioIds[index]);
            // Stops the task group named after BattleVoice, the same group the marker actions
            // below are queued in, before new ones are queued.
            ManagerMediator.TaskQueueManager.StopGroup(AudioTypeSource.AudioType.BattleVoice.ToString());
            // The clip length is known only after the asynchronous load, so the marker actions are
            // scheduled from its callback. If the load fails, nothing is scheduled and the marker
            // stays as it was.
            GetAudioLength((AudioId)audioIds[index], (float length) => {
                // Passes both marker delegates, with the clip length in seconds as the delay and
                // the BattleVoice group name. The first delegate marks voiceId as current; the
                // second resets the marker to invalid.
                ManagerMediator.TaskQueueManager.DelayAction(delegate() {
                    CurrentPlayVoiceId = voiceId;
                }, delegate () {
                    CurrentPlayVoiceId = TypeUtils.GetEnumInvalid<VoiceId>();
                }, length, AudioTypeSource.AudioType.BattleVoice.ToString());
            });
        }

        /// <summary>
        /// 获取可播放音频资源的持续时间
        /// </summary>
        public void GetAudioLength(AudioId audioId, Action<float> audioLengthAction) {
            // Reports clip.length in seconds to the action once the loader finishes. On failure it
            // logs the resource path and never calls the action, so the caller gets no result
            // rather than zero.
            RAudioClipLoader audioClipLoader = RSimpleResourceLoader<RAudioClipLoader, AudioClip>.Load(ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId).ResourcePath, delegate (bool isOk, AudioClip obj) {
                if (!isOk || null == obj) {
                    LogManager.LogError("不能找到音频资源", ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId).ResourcePath);
                    return;
                }
                audioLengthAction(obj.length);
            }, false);
        }

        //停止某AudioSource的播放(直接导致fade和mute无效)
        //参数1:type:停止某种类型的声音,可选场景和UI(声音类型); -- 统一清除当前所有AudioSource的声音标记
        //参数2:audioSource:externalAudioType和audioTypeSource二选一不能同时存在 -- 单独清除某种AudioType的声音标记
        public void StopAudio(AudioSetType type, AudioTypeSource audioTypeSource = null) {
            // Music stops Bgm. Short stops Model, on the given source if there is one, and UI,
            // while BattleVoice keeps playing. Every channel stops at once, with no fade-out.
            Stop(type, audioTypeSource);
        }
        public void StopAudio(AudioTypeSource.AudioType type) {
            Stop(type);
        }
        /// <summary>
        /// Stops only channels that hold this id, and each of them may fade out if its template
        /// allows.
        /// </summary>
        public void StopAudio(AudioId audioId, AudioTypeSource audioTypeSource = null) {
            Stop(audioId, audioTypeSource);
        }

        //暂停某AudioSource的播放(fade和mute依旧有效)
        //参数1:type:停止某种类型的声音,可选场景和UI(声音类型); -- 统一清除当前所有AudioSource的声音标记
        //参数2:audioSource:externalAudioType和audioTypeSource二选一不能同时存在 -- 单独清除某种AudioType的声音标记
        public void PauseAudio(AudioSetType type) {
            // Music pauses Bgm; Short pauses Model and UI.
            Pause(type);
        }
        public void PauseAudio(AudioTypeSource.AudioType type) {
            Pause(type);
        }
        public void PauseAudio(AudioId audioId) {
            Pause(audioId);
        }

        public void UnPauseAudio(AudioSetType type) {
            UnPause(type);
        }
        public void UnPauseAudio(AudioTypeSource.AudioType type) {
            UnPause(type);
        }
        public void UnPauseAudio(AudioId audioId) {
            UnPause(audioId);
        }

        #region Private

        // 播放指定的音频数据,如果是多播模式,就叠加播放,如果是单播模式,就淡出淡入的播放
        void Play(AudioId audioId, AudioTypeSource audioTypeSource = null) {
            //没有改资源
            if (!ManagerMediator.DataManager.IsTableContainsRow<TableTemplateAudio>((int)audioId)) {
                return;
            }
            var targetAudioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            // Rejects a type outside the array, and also a type that has no manager source when no
            // external source is given.
            if (targetAudioTemplate.AudioType < 0 || targetAudioTemplate.AudioType >= (AudioTypeSource.AudioType)_audioSources.Length ||
                (null == _audioSources[(int)targetAudioTemplate.AudioType] && null == audioTypeSource)) {
                LogManager.LogError("invalid audio type ", targetAudioTemplate.AudioType);
                return;
            }
            //声音关闭了
            if (!ManagerMediator.GameRecord.System.IsSoundEffectOn && targetAudioTemplate.AudioType != AudioTypeSource.AudioType.Bgm) {
                // When sound effects are switched off in the system record, every type except Bgm
                // is dropped here, so Bgm is governed only by its own mute.
                return;
            }
            if (null == audioTypeSource) {
                // 只有BGM不允许重复播放
                if (targetAudioTemplate.AudioType == AudioTypeSource.AudioType.Bgm) {
                    // Asking for the Bgm that is already held keeps it playing instead of
                    // restarting it. Other types go on to AudioTypeSource.Play, which restarts a
                    // matching channel that is playing.
                    if (_audioSources[(int)targetAudioTemplate.AudioType].IsPlay(audioId)) {
                        return;
                    }
                }
                _audioSources[(int)targetAudioTemplate.AudioType].Play(audioId);
            } else {
                // The external source is passed to itself, so its Play takes the branch that
                // starts its first channel unmuted, with linear rolloff.
                audioTypeSource.Play(audioId, audioTypeSource);
            }
        }

        //停止某AudioSource的播放(直接导致fade和mute无效)
        //参数1:type:停止某种类型的声音,可选场景和UI(声音类型); -- 统一清除当前所有AudioSource的声音标记
        //参数2:audioSource:externalAudioType和audioTypeSource二选一不能同时存在 -- 单独清除某种AudioType的声音标记
        void Stop(AudioSetType type, AudioTypeSource audioTypeSource = null) {
            // Short covers Model and UI only, and the source argument applies only to the Model
            // stop.
            switch (type) {
                case AudioSetType.Music:
                    Stop(AudioTypeSource.AudioType.Bgm, null);
                    break;
                case AudioSetType.Short:
                    Stop(AudioTypeSource.AudioType.Model, audioTypeSource);
                    Stop(AudioTypeSource.AudioType.UI, null);
                    break;
                default:
                    break;
            }
        }

        //停止某AudioSource的播放(直接导致fade和mute无效)
        //参数1:type:停止某种类型的声音,可选场景和UI(声音类型); -- 统一清除当前所有AudioSource的声音标记
        //参数2:audioSource:externalAudioType和audioTypeSource二选一不能同时存在 -- 单独清除某种AudioType的声音标记(这个只用于个性化编辑模块上某个AudioSource要播放的音频数据)
        void Stop(AudioTypeSource.AudioType type, AudioTypeSource audioTypeSource = null) {
            // Undefined types are ignored, and so is a type with no manager source when none is
            // given.
            if (!TypeUtils.IsEnumDefined<AudioTypeSource.AudioType>(type) || (null == _audioSources[(int)type] && null == audioTypeSource)) {
                return;
            }
            if (null == audioTypeSource) {
                // A whole-type stop forces each channel to stop at once, skipping any fade-out.
                _audioSources[(int)type].Stop();
            } else {
                audioTypeSource.Stop();
            }
        }

        //停止某AudioSource播放某种AudioId的声音(直接导致fade和mute无效)
        void Stop(AudioId audioId, AudioTypeSource audioTypeSource = null) {
            var targetAudioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            // A missing table row ends the call quietly.
            if (targetAudioTemplate == null ||
                targetAudioTemplate.AudioType < 0 || targetAudioTemplate.AudioType >= (AudioTypeSource.AudioType)_audioSources.Length ||
               (null == _audioSources[(int)targetAudioTemplate.AudioType] && null == audioTypeSource)) {
                return;
            }
            if (null == audioTypeSource) {
                // The type source stops only channels whose PlayingAudioId matches.
                _audioSources[(int)targetAudioTemplate.AudioType].Stop(audioId);
            } else {
                audioTypeSource.Stop(audioId);
            }
        }

        //暂停某AudioSource的播放(fade和mute依旧有效)...... type为暂停不同Model音轨的所有音源(所以建议只影现在主界面的模块)
        //参数1:type:停止某种类型的声音,可选场景和UI(声音类型); -- 统一暂停当前所有AudioSource的声音标记
        //参数2:audioSource:externalAudioType和audioTypeSource二选一不能同时存在 -- 单独清除某种AudioType的声音标记
        void Pause(AudioSetType type, AudioTypeSource audioTypeSource = null) {
            switch (type) {
                case AudioSetType.Music:
                    Pause(AudioTypeSource.AudioType.Bgm, null);
                    break;
                case AudioSetType.Short:
                    Pause(AudioTypeSource.AudioType.Model, audioTypeSource);
                    Pause(AudioTypeSource.AudioType.UI, null);
                    break;
                default:
                    break;
            }
        }

        //暂停某AudioSource的播放(fade和mute依旧有效)...... 直接有效目标Source
        //参数1:type:停止某种类型的声音,可选场景和UI(声音类型); -- 统一暂停当前所有AudioSource的声音标记
        //参数2:audioSource:externalAudioType和audioTypeSource二选一不能同时存在 -- 单独清除某种AudioType的声音标记
        void Pause(AudioTypeSource.AudioType type, AudioTypeSource audioTypeSource = null) {
            if (!TypeUtils.IsEnumDefined<AudioTypeSource.AudioType>(type) || (null == _audioSources[(int)type] && null == audioTypeSource)) {
                return;
            }
            if (null == audioTypeSource) {
                // Each channel keeps its clip and marks itself as paused, so Tick does not release
                // it.
                _audioSources[(int)type].Pause();
            } else {
                audioTypeSource.Pause();
            }
        }

        //暂停某AudioSource播放某种AudioId的声音(fade和mute依旧有效)
        void Pause(AudioId audioId, AudioTypeSource audioTypeSource = null) {
            var targetAudioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            if (targetAudioTemplate.AudioType < 0 || targetAudioTemplate.AudioType >= (AudioTypeSource.AudioType)_audioSources.Length ||
               (null == _audioSources[(int)targetAudioTemplate.AudioType] && null == audioTypeSource)) {
                return;
            }
            if (null == audioTypeSource) {
                _audioSources[(int)targetAudioTemplate.AudioType].Pause(audioId);
            } else {
                audioTypeSource.Pause(audioId);
            }
        }

        //恢复某类型的声音(fade和mute依旧有效)
        void UnPause(AudioSetType type, AudioTypeSource audioTypeSource = null) {
            switch (type) {
                case AudioSetType.Music:
                    UnPause(AudioTypeSource.AudioType.Bgm, null);
                    break;
                case AudioSetType.Short:
                    UnPause(AudioTypeSource.AudioType.Model, audioTypeSource);
                    UnPause(AudioTypeSource.AudioType.UI, null);
                    break;
                default:
                    break;
            }
        }

        //恢复某AudioSource的播放(fade和mute依旧有效)
        void UnPause(AudioTypeSource.AudioType type, AudioTypeSource audioTypeSource = null) {
            if (!TypeUtils.IsEnumDefined<AudioTypeSource.AudioType>(type) || (null == _audioSources[(int)type] && null == audioTypeSource)) {
                return;
            }
            if (null != audioTypeSource) {
                audioTypeSource.UnPause();
            } else {
                _audioSources[(int)type].UnPause();
            }
        }

        //恢复某AudioSource播放某种AudioId的声音(fade和mute依旧有效)
        void UnPause(AudioId audioId, AudioTypeSource audioTypeSource = null) {
            var targetAudioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            if (targetAudioTemplate.AudioType < 0 || targetAudioTemplate.AudioType >= (AudioTypeSource.AudioType)_audioSources.Length ||
               (null == _audioSources[(int)targetAudioTemplate.AudioType] && null == audioTypeSource)) {
                return;
            }
            if (null == audioTypeSource) {
                _audioSources[(int)targetAudioTemplate.AudioType].UnPause(audioId);
            } else {
                audioTypeSource.UnPause(audioId);
            }
        }

        //判断某种声音是否在播放
        bool IsPlay(AudioId audioId, AudioTypeSource audioTypeSource = null) {
            var targetAudioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            if (targetAudioTemplate.AudioType < 0 || targetAudioTemplate.AudioType >= (AudioTypeSource.AudioType)_audioSources.Length ||
               (null == _audioSources[(int)targetAudioTemplate.AudioType] && null == audioTypeSource)) {
                LogManager.LogError("invalid audio type ", targetAudioTemplate.AudioType);
                return false;
            }
            bool isPlaying = null == audioTypeSource ? _audioSources[(int)targetAudioTemplate.AudioType].IsPlay(audioId) : audioTypeSource.IsPlay(audioId);
            return isPlaying;
        }

        #endregion

        // AudioSource上要挂载的类
        class AudioSourceInfo {
            /// <summary>
            /// The Unity component this channel drives. When it is null, every operation on the
            /// channel does nothing.
            /// </summary>
            public readonly AudioSource AudioSouce; // 播放声音的AudioSource组件

            public AudioSourceInfo(AudioSource audioSource) {
                AudioSouce = audioSource;
                if (null != AudioSouce) {
                    // Turned off so the component does not start a clip by itself when its
                    // GameObject becomes active.
                    AudioSouce.playOnAwake = false;
                }
            }

            #region 状态

            // 与该AudioSource关联的AudioId
            // 1.一个音发播放的声音ID
            public AudioId PlayingAudioId { get; private set; }

            // A paused channel is not playing, but keeps its clip until it is resumed or stopped.
            bool _isPause;

            // 音源是否可用
            // AudioSource不为空可用
            public bool Valid {
                get {
                    return null != AudioSouce;
                }
            }

            // 声源是否没有AudioClip数据
            // 1.AudioSource != null && AudioClip == null
            public bool Empty {
                get {
                    // A channel with no clip. Stop clears the clip, so this is how UnPause tells a
                    // stopped channel from a paused one.
                    return null != AudioSouce && null == AudioSouce.clip;
                }
            }

            // 声源是否已经在播放
            // 1. AudioSource != null && isPlaying && AudioClip != null
            public bool IsPlaying {
                get {
                    // False for a paused channel, since AudioSource.isPlaying is false while
                    // paused.
                    return (null != AudioSouce && AudioSouce.isPlaying && null != AudioSouce.clip);
                }
            }

            // 声音的剩余播放时间
            // 1. AudioClip剩余播放时间 = AudioSource.AudioClip.length - AudioSource.time
            public float LeftTime {
                get {
                    // -1 means there is no clip or the clip loops and so has no end. Example: a
                    // 3.0 s clip at time 1.2 gives 1.8.
                    if (null == AudioSouce || null == AudioSouce.clip || AudioSouce.loop) {
                        return -1.0f;
                    }
                    return AudioSouce.clip.length - AudioSouce.time;
                }
            }

            // 静音操作
            public bool Mute {
                get {
                    return null != AudioSouce && AudioSouce.mute;
                }
                set {
                    if (null == AudioSouce) {
                        return;
                    }
                    AudioSouce.mute = value;
                }
            }

            #endregion

            public override string ToString() {
                return StringUtils.LinkText("AudioSource[", AudioSouce, "], PlayingAudioId[", PlayingAudioId, "], IsPlaying[", IsPlaying, "], LeftTime[", LeftTime, "], Mute[", Mute, "]");
            }

            #region Tick

            // Tick 循环
            public void Tick(float deltaTimeInSecond) {
                if (null == AudioSouce) {
                    return;
                }
                // Looping channels are never released here; they end only through Stop.
                if (AudioSouce.loop) {
                    return;
                }

                var audioSourceIsPlaying = AudioSouce.isPlaying;

                // A non-looping clip that has stopped playing, and is not paused, is released at
                // once, without fade, so its channel counts as free again.
                if (!audioSourceIsPlaying && !_isPause) {
                    // Stop returns early once the clip is null, so later ticks on the cleared
                    // channel do nothing.
                    Stop(true);
                }
            }

            // 播放声音,处理音乐的异步加载,设置静音,淡入淡出的处理,3DSound的声音衰减设置(AudioRolloffMode.Linear)
            public IEnumerator PlayAsync(AudioId audioId, bool isMute, AudioTypeSource audioTypeSource = null) {
                // Playback needs an active GameObject, so a channel under an inactive parent skips
                // the request without logging.
                if (null == AudioSouce || !((Component)AudioSouce).gameObject.activeInHierarchy) {
                    yield break;
                }

                // 异步加载需要的数据
                TableTemplateAudio audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
                if (null == audioTemplate) {
                    LogManager.LogError("TableTemplateAudio not id :", (int)PlayingAudioId);
                    yield break;
                }

                // 异步加载资源(AudioId的SoundDataID包含了下面的.clip)
                RAudioClipLoader audioClipLoader = RSimpleResourceLoader<RAudioClipLoader, AudioClip>.Load(audioTemplate.ResourcePath, null, false);
                // Suspends the coroutine until the loader finishes; the loader's asset is then
                // assigned, whatever the result.
                yield return AbstractResourceLoader.WaitForCompleteAsync(audioClipLoader);

                AudioSouce.clip = audioClipLoader.Asset;
                // Loop and mute are set again on every play, so these settings from the channel's
                // previous clip do not carry over.
                AudioSouce.loop = audioTemplate.IsLoop;
                AudioSouce.mute = isMute; // 静音立刻作用,淡入诡淡出立刻作用
                if (null != audioTypeSource) { // 有audioTypeSource只有是使用3D音效时
                    AudioSouce.rolloffMode = AudioRolloffMode.Linear; // 线性衰减
                }

                AudioSouce.Play();
                // Clears any pause flag left by the previous clip. The id is set only now, after
                // loading, so IsPlay reports false while the clip loads.
                _isPause = false;
                PlayingAudioId = audioId;

                // Muted clips and clips without fade-in start at DefaultVolume. Otherwise Fade
                // ramps the volume from 0 to DefaultVolume over FadeTimeInSeconds, which is 1 s.
                if (isMute || !audioTemplate.IsFadeIn) {
                    // 静音模式或者没有开启fade功能,直接设置默认音量
                    AudioSouce.volume = audioTemplate.DefaultVolume;
                } else {
                    // 从start[0.0f] to end[1.0f] time
                    ContextEntranceUtils.StaticStartCoroutine(Fade(AudioSouce, AudioManager.FadeTimeInSeconds, 0.0f, audioTemplate.DefaultVolume));
                }
            }

            // 停止播放本声边
            // 1.isForceImmediately:bgm切换时,会强制AudioTypeSource立刻播放下一个声音
            public void Stop(bool isForceImmediately = false, UnityAction endAction = null) {
                // There is nothing to stop without a clip, which also makes a second Stop on the
                // same channel do nothing.
                if (null == AudioSouce || null == AudioSouce.clip) {
                    return;
                }
                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)PlayingAudioId);
                if (null == audioTemplate) {
                    LogManager.LogError("TableTemplateAudio not id :", (int)PlayingAudioId);
                    return;
                }

                // The id is cleared before any fade-out, so IsPlay and the id-based calls no
                // longer match this channel while it fades.
                PlayingAudioId = TypeUtils.GetEnumInvalid<AudioId>();

                // Forced stops, muted channels and templates without fade-out stop and drop the
                // clip at once, then run endAction in the same call.
                if (isForceImmediately || AudioSouce.mute || !audioTemplate.IsFadeOut) {
                    AudioSouce.Stop();
                    AudioSouce.clip = null;
                    endAction?.Invoke();
                } else {
                    // The fade closure stops the captured source and clears its clip only when the
                    // fade ends. Until then the channel still counts as playing, so Multiply mode
                    // does not hand it out as free.
                    AudioSource localAudioSource = AudioSouce;
                    ContextEntranceUtils.StaticStartCoroutine(Fade(localAudioSource, AudioManager.FadeTimeInSeconds, audioTemplate.DefaultVolume, 0.0f, delegate {
                        localAudioSource.Stop();
                        localAudioSource.clip = null;
                        endAction?.Invoke();
                    }));
                }
            }

            // 暂停播放本声道
            public void Pause() {
                // Only a playing channel is paused, so a second pause does nothing.
                if (null == AudioSouce || !AudioSouce.isPlaying) {
                    return;
                }
                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)PlayingAudioId);
                if (null == audioTemplate) {
                    LogManager.LogError("TableTemplateAudio not id :", (int)PlayingAudioId);
                    return;
                }
                // Set before any fade, so that once AudioSource.Pause runs, Tick finds a stopped
                // but paused source and keeps its clip.
                _isPause = true;
                if (AudioSouce.mute || !audioTemplate.IsFadeOut) {
                    AudioSouce.Pause();
                } else {
                    // Fades from DefaultVolume to 0 and pauses in the callback, which leaves the
                    // paused source at volume 0.
                    ContextEntranceUtils.StaticStartCoroutine(Fade(AudioSouce, AudioManager.FadeTimeInSeconds, audioTemplate.DefaultVolume, 0.0f, delegate {
                        AudioSouce.Pause();
                    }));
                }
            }

            // 恢复播放本声边
            public void UnPause() {
                // A channel with no clip, or one that is already playing, is left alone, so only a
                // paused clip resumes.
                if (null == AudioSouce || Empty || AudioSouce.isPlaying) {
                    return;
                }
                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)PlayingAudioId);
                if (null == audioTemplate) {
                    LogManager.LogError("TableTemplateAudio not id :", (int)PlayingAudioId);
                    return;
                }
                // Clearing the flag lets Tick release the clip again once it finishes.
                _isPause = false;
                // Fade-in is applied with the resume, and only when not muted and the template
                // allows it.
                if (!AudioSouce.mute && audioTemplate.IsFadeIn) {
                    if (audioTemplate.AudioType == AudioTypeSource.AudioType.Bgm && AudioSouce.isPlaying) {
                        return;
                    }
                    // Fade sets its start volume only after the next fixed update, so the UnPause
                    // below runs first and the ramp from 0 to DefaultVolume follows it.
                    ContextEntranceUtils.StaticStartCoroutine(Fade(AudioSouce, AudioManager.FadeTimeInSeconds, 0.0f, audioTemplate.DefaultVolume));
                }
                AudioSouce.UnPause();
            }

            public bool IsPlayAudio(AudioId audioID) {
                // Unlike AudioTypeSource.IsPlay, this also requires the AudioSource to be playing.
                return (audioID == PlayingAudioId && null != AudioSouce && AudioSouce.isPlaying);
            }

            #endregion

            #region private

            // 淡入淡出的处理(简单的插值处理及加协成处理)
            IEnumerator Fade(AudioSource source, float time, float startVolume, float targetVolume, UnityAction callback = null) {
                // The first wait puts off setting the start volume by one fixed update, so a Fade
                // started in the same frame as Play or UnPause takes effect after it.
                yield return new WaitForFixedUpdate();
                source.volume = startVolume;
                if (!MathUtils.IsEqual(startVolume, targetVolume)) {
                    while (time > 0) {
                        time -= Time.deltaTime;
                        // Each step closes the fraction deltaTime/time of the remaining gap, and
                        // Mathf.Lerp clamps that factor to [0, 1]. Example: going from 0 toward 1
                        // with time 1.0 and deltaTime 0.02, time becomes 0.98 and the volume about
                        // 0.02.
                        source.volume = Mathf.Lerp(source.volume, targetVolume, Time.deltaTime / time);
                        yield return new WaitForFixedUpdate();
                    }
                    // Snaps to the exact target after the last step.
                    source.volume = targetVolume;
                }
                if (null != callback) {
                    // The callback runs only when the volume reads back as equal to the target.
                    // When start and target are equal, the ramp is skipped but this check is still
                    // reached.
                    if (MathUtils.IsEqual(source.volume, targetVolume)) {
                        callback();
                    }
                }
            }

            #endregion

        }

        // 每种声音类型对应一个AudioTypeSource,用于控制场景,UI,模块的声音(包括Mute,Fade和播放时的音轨叠加数量即播放方式)
        public class AudioTypeSource {

            readonly AudioType _audioType; // 声源类型
            public PlayMode _playMode; // 声源播放模式(单播/叠加)
            /// <summary>
            /// Its length comes from AudioSourceCount for the type. Clear nulls the entries, so
            /// every loop over it skips null slots.
            /// </summary>
            readonly AudioSourceInfo[] _audioSources; // 一个声音类型的源可以创建多个声音轨道
            /// <summary>
            /// Kept so that each new clip starts with the type's mute state, not only the channels
            /// that exist when Mute is set.
            /// </summary>
            bool _mute; // 该声音类型是否静音

            // 创建改类型的AudioSource声音道数
            public AudioTypeSource(AudioType audioType, Transform modelTransform = null) {
                _audioType = audioType;
                // An undefined type leaves the channel array unset, and no GameObjects are
                // created.
                if (!TypeUtils.IsEnumDefined<AudioType>(_audioType)) {
                    return;
                }

                _audioSources = new AudioSourceInfo[AudioSourceCount[(int)_audioType]];
                for (int i = 0; i < _audioSources.Length; i++) {
                    // Creates one child GameObject per channel, placed at the parent's origin. The
                    // parent is the model transform if one is given, else the shared AudioRoot;
                    // Model gets 8 such children.
                    GameObject audioGameObject = new GameObject(StringUtils.LinkText(_audioType, i));
                    audioGameObject.transform.parent = modelTransform ?? _rootTransform;
                    audioGameObject.transform.localPosition = Vector3.zero;
                    _audioSources[i] = new AudioSourceInfo(audioGameObject.AddComponent<AudioSource>());
                }
                _playMode = AudioTypePlayMode[(int)_audioType];
            }

            #region 状态

            // 是否静音(所有声明轨道的静音)
            public bool Mute {
                get {
                    return _mute;
                }
                set {
                    _mute = value;
                    // Applies the flag to the current channels now, while Play reads _mute for
                    // clips started later.
                    foreach (var audioSource in _audioSources) {
                        if (null == audioSource) {
                            continue;
                        }
                        audioSource.Mute = value;
                    }
                }
            }

            #endregion

            // 遍历所有声源,Tick
            public void Tick(float deltaTimeInSecond) {
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i]) {
                        continue;
                    }
                    _audioSources[i].Tick(deltaTimeInSecond);
                }
            }

            // 根据当前所有的声源播放情况执行清理功能
            // 清理完毕之后会删除已经创建的GameObject,清空AudioClip数组,使得该AudioTypeSource失效
            public void Clear() {
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i]) {
                        continue;
                    }
                    // Each channel is stopped at once, detached, destroyed and its slot nulled.
                    // The type source stays but has no channels left.
                    _audioSources[i].Stop(true);
                    _audioSources[i].AudioSouce.transform.parent = null;
                    _audioSources[i].AudioSouce.gameObject.Destroy();
                    _audioSources[i] = null;
                }
            }

            // 传入AudioId,查出对应的AudioType,匹配合适类型的AudioSourceInfo,
            public void Play(AudioId audioId, AudioTypeSource audioTypeSource = null) {
                for (int i = 0; i < _audioSources.Length; i++) {
                    // A channel already playing this id is restarted from the beginning, so a
                    // playing id is not stacked on a second channel.
                    if (null != _audioSources[i] && _audioSources[i].PlayingAudioId == audioId && _audioSources[i].IsPlaying) {
                        _audioSources[i].AudioSouce.Play();
                        return;
                    }
                }
                if (null == audioTypeSource) {
                    // 找到一个可用的空声道
                    AudioSourceInfo foundEmptyAudio = GetEmptyAudioIndex(audioId);
                    if (null == foundEmptyAudio) { // 没有空声道
                        LogManager.LogError("Can't get empty audio of ", _audioType);
                        string currAudioString = string.Empty;
                        foreach (var audio in _audioSources) {
                            if (null == audio) {
                                continue;
                            }
                            currAudioString = StringUtils.LinkText(currAudioString, audio.ToString(), "\n");
                        }
                        LogManager.LogError("Current Audio Sources:", currAudioString);
                        return;
                    }

                    // Read once here, so a clip started after a fade-out uses the mute state from
                    // the time of the request.
                    bool isMute = Mute;

                    // 单播音轨切换声音时,需要先淡出前一个声道的声音,再播放新的声音
                    //   例如:
                    //   1. BGM的A切换到BGM的B
                    if (_playMode == PlayMode.Single) {
                        // Trace: BGM A plays on channel 0 and B is requested. Channel 0 fades A
                        // out over 1 s, or stops at once if muted or without fade-out, then clears
                        // its clip. Only then does PlayAsync load B onto the same channel.
                        AudioSourceInfo firstPlayingAudio = GetFirstPlayingAudio();
                        if (null != firstPlayingAudio) {
                            AudioId tempAudioId = audioId;
                            // 先停止对应的声音轨道
                            firstPlayingAudio.Stop(false, delegate {
                                // 再开启新的声音轨道
                                ContextEntranceUtils.StaticStartCoroutine(foundEmptyAudio.PlayAsync(tempAudioId, isMute));
                            });
                            // Nothing starts now; the new clip waits for the stop callback.
                            return;
                        }
                    }
                    // 直接开启新的声音轨道的异步协程
                    ContextEntranceUtils.StaticStartCoroutine(foundEmptyAudio.PlayAsync(audioId, isMute));
                } else {
                    // An external source plays on its first channel, and its mute flag is not
                    // used; an empty or cleared one plays nothing.
                    if (audioTypeSource._audioSources.Length == 0 || null == audioTypeSource._audioSources[0])
                        return;
                    ContextEntranceUtils.StaticStartCoroutine(audioTypeSource._audioSources[0].PlayAsync(audioId, false, audioTypeSource));
                }
            }

            //查询当前该type中,是否存在audioID的声音正在播放
            public bool IsPlay(AudioId audioId) {
                // Matches on PlayingAudioId alone, so a paused channel still counts.
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i] || audioId != _audioSources[i].PlayingAudioId) {
                        continue;
                    }
                    return true;
                }
                return false;
            }

            // 停止所有声音通道的声音
            public void Stop() {
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i]) {
                        continue;
                    }
                    _audioSources[i].Stop(true);
                }
            }

            // 停止audioId对应的播放通道
            public void Stop(AudioId audioId) {
                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
                // Ids whose template belongs to another type are ignored by this source.
                if (audioTemplate.AudioType != _audioType) {
                    return;
                }
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i] || audioId != _audioSources[i].PlayingAudioId) {
                        continue;
                    }
                    // Stop(false) lets each matching channel fade out when its template allows.
                    _audioSources[i].Stop(false);
                }
            }

            // 暂停所有声音通道的声音
            public void Pause() {
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i]) {
                        continue;
                    }
                    _audioSources[i].Pause();
                }
            }

            // 暂停
            public void Pause(AudioId audioId) {
                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
                if (audioTemplate.AudioType != _audioType) {
                    return;
                }
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i] || audioId != _audioSources[i].PlayingAudioId) {
                        continue;
                    }
                    _audioSources[i].Pause();
                }
            }

            // 恢复播放
            public void UnPause() {
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i]) {
                        continue;
                    }
                    _audioSources[i].UnPause();
                }
            }

            public void UnPause(AudioId audioId) {
                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
                if (audioTemplate.AudioType != _audioType) {
                    return;
                }
                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i] || audioId != _audioSources[i].PlayingAudioId) {
                        continue;
                    }
                    _audioSources[i].UnPause();
                }
            }

            // 找到当前第一个正在播放的声道
            AudioSourceInfo GetFirstPlayingAudio() {
                int playingIndex = -1;
                if (!TypeUtils.IsEnumDefined(_audioType) || _audioSources == null) {
                    return null;
                }

                for (int i = 0; i < _audioSources.Length; i++) {
                    if (null == _audioSources[i] || !_audioSources[i].IsPlaying) {
                        continue;
                    }
                    playingIndex = i;
                    break;
                }

                return (playingIndex < 0 || playingIndex >= _audioSources.Length) ? null : _audioSources[playingIndex];
            }

            // 找一个空的声道用于播放
            AudioSourceInfo GetEmptyAudioIndex(AudioId audioId) {
                int emptyIndex = -1;

                if (!TypeUtils.IsEnumDefined<AudioType>(_audioType) || _audioSources == null) {
                    LogManager.LogError("无法播放", audioId);
                    return null;
                }

                for (int i = 0; i < _audioSources.Length; i++) {
                    // In Multiply mode the first non-null channel that is not playing is taken; a
                    // paused or still-loading channel also qualifies, since IsPlaying is false for
                    // it. In Single mode the condition is false at i = 0, so channel 0 is chosen.
                    if ((null == _audioSources[i] || _audioSources[i].IsPlaying) && _playMode != PlayMode.Single) {
                        continue;
                    }
                    emptyIndex = i;
                    break;
                }

                if (emptyIndex == -1) {
                    LogManager.LogWarning("没有空音轨了", audioId);

                    // When every channel is busy, the fallback takes a channel with a known
                    // remaining time. PlayAsync then replaces its clip directly, without calling
                    // Stop.
                    float leftTime = -1.0f;
                    for (int i = 0; i < _audioSources.Length; i++) {
                        if (null == _audioSources[i]) {
                            continue;
                        }
                        float newLeftTime = _audioSources[i].LeftTime;
                        if (newLeftTime < 0) {
                            continue;
                        }
                        if (leftTime >= 0.0f && leftTime < newLeftTime) {
                            continue;
                        }
                        // Because of the break, the first channel with a non-looping clip is used.
                        // Example: with channel 0 looping and channel 1 at 0.4 s left, channel 1
                        // is taken.
                        leftTime = newLeftTime;
                        emptyIndex = i;
                        break;
                    }
                }
                // Null when every channel loops or is null, and Play then logs that no channel was
                // free.
                return (emptyIndex >= 0 && emptyIndex < _audioSources.Length) ? _audioSources[emptyIndex] : null;
            }

            #region Enum

            // Bgm -> 场景背景音(系统声音) UI-> UI的声音特效 Model -> 模块的声音特效 BattleVoice -> 战斗语音
            public enum AudioType {
                /// <summary>
                /// The enum order sets the index into AudioSourceCount, AudioTypePlayMode and the
                /// manager's source array.
                /// </summary>
                Bgm,
                UI,
                Model,
                BattleVoice,
            }

            // Single -> 后续播放的新声音会立刻切换 Multiply -> 声效叠加
            public enum PlayMode {
                Single,
                Multiply,
            }

            #endregion

        }

        #region Enum

        // 声音播放类型,目前只有Bgm和UI(包括模块的Model)
        public enum AudioSetType {
            /// <summary>
            /// Music maps to Bgm. Short maps to UI, Model and BattleVoice for mute, but only to
            /// Model and UI for stop, pause and resume.
            /// </summary>
            Music,
            Short,
        }

        #endregion

    }

}
