/*
 * Checks which clips sound on the AudioRoot channels under UnitySDKManager while the tests click
 * toggles, call AudioManager and wait in simulated time. Sounding reads the playing channels as
 * channel:clip pairs. The first test expects music off and sound effects on when it starts.
 * Dispose returns both settings to that state and waits for fades to end. CollectErrors gathers
 * the error and exception logs raised during a test.
 */
using System;
using System.Collections.Generic;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J21: the audio table's clips on their channels (the AudioSources under AudioRoot), driven by the
    /// main screen's music and sound toggles, AudioManager's own calls and an AutoPlayAudio component.
    /// </summary>
    [Collection("Game")]
    public class J21AudioTests : IDisposable
    {
        /// <summary>
        /// The shared settings whose music and sound flags the main screen's toggles flip.
        /// </summary>
        private readonly SystemSetting _system = ManagerMediator.GameRecord.System;
        /// <summary>
        /// Error and exception messages logged while this instance exists; only the first test
        /// asserts that none came.
        /// </summary>
        private readonly List<string> _errors = new List<string>();

        public J21AudioTests(GameFixture game)
        {
            Application.logMessageReceived += CollectErrors;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= CollectErrors;
            // Turns music off and sound effects on again, then waits 1.1 seconds for sounds and
            // fades to end.
            if (_system.IsMusicOn)
            {
                GameFixture.Do("click IdiomMain(Clone)/Music");
            }
            if (!_system.IsSoundEffectOn)
            {
                GameFixture.Do("click IdiomMain(Clone)/SoundEffect");
            }
            GameFixture.Do("wait 1.1");
        }

        [Fact]
        public void ClicksTogglesAndCallsPlayTheirTableClipsOnTheirChannelsWithFadesMutingAndPause()
        {
            Assert.False(_system.IsMusicOn);
            Assert.True(_system.IsSoundEffectOn);
            var bgm = Channel("Bgm0");
            // Up to 1.1 seconds for sounds left over from earlier tests to end.
            Assert.True(GameFixture.WaitUntil(() => Sounding() == "", 1.1f), Sounding());

            GameFixture.Do("click IdiomMain(Clone)/Music");
            Assert.True(_system.IsMusicOn);
            // Turning music on starts the main track on Bgm0 and the click sound on UI0.
            Assert.True(GameFixture.WaitUntil(() => Sounding() == "Bgm0:main UI0:button", 0.2f), Sounding());
            Assert.True(bgm.loop);
            GameFixture.Do("wait 0.1");
            // The track fades in: it is under 0.3 after a tenth of a second and reaches 0.6 after
            // a further 1.2 seconds, by which time the click has ended.
            Assert.InRange(bgm.volume, 0f, 0.3f);
            GameFixture.Do("wait 1.2");
            Assert.Equal("Bgm0:main", Sounding());
            Assert.Equal(0.6f, bgm.volume, 3);

            // Pausing fades the track out: between 0.1 and 0.5 halfway through, then silent at
            // volume 0 after 1.2 seconds; unpausing fades it back up to 0.6.
            ManagerMediator.AudioManager.PauseAudio(AudioManager.AudioSetType.Music);
            GameFixture.Do("wait 0.5");
            Assert.InRange(bgm.volume, 0.1f, 0.5f);
            GameFixture.Do("wait 0.7");
            Assert.Equal("", Sounding());
            Assert.Equal(0f, bgm.volume, 3);
            ManagerMediator.AudioManager.UnPauseAudio(AudioManager.AudioSetType.Music);
            GameFixture.Do("wait 1.2");
            Assert.Equal("Bgm0:main", Sounding());
            Assert.Equal(0.6f, bgm.volume, 3);

            // The voice picks one of two clips, so either one is accepted.
            ManagerMediator.AudioManager.PlayVoice(VoiceId.XianYouWenHou);
            GameFixture.Do("wait 0.1");
            Assert.Contains(Sounding(), new[] { "Bgm0:main BattleVoice0:xianyou_lvdongbin_1", "Bgm0:main BattleVoice0:xianyou_hexiangu_1" });
            var autoPlay = new GameObject("AutoPlayAudio").AddComponent<AutoPlayAudio>();
            autoPlay.SetAudioId(AudioId.Hint.ToString());
            GameFixture.Do("wait 0.1");
            Assert.Contains("UI0:hint", Sounding());
            UnityEngine.Object.Destroy(autoPlay.gameObject);
            GameFixture.Do("wait 1.1");

            // The click that turns effects off is still heard and the click that turns them back
            // on is not. Right, played while effects are off, never sounds.
            GameFixture.Do("click IdiomMain(Clone)/SoundEffect");
            Assert.False(_system.IsSoundEffectOn);
            GameFixture.Do("wait 0.1");
            Assert.Equal("Bgm0:main UI0:button", Sounding());
            GameFixture.Do("wait 1.1");
            ManagerMediator.AudioManager.PlayAudio(AudioId.Right);
            GameFixture.Do("click IdiomMain(Clone)/SoundEffect");
            Assert.True(_system.IsSoundEffectOn);
            GameFixture.Do("wait 0.1");
            Assert.Equal("Bgm0:main", Sounding());

            GameFixture.Do("click IdiomMain(Clone)/Music");
            Assert.False(_system.IsMusicOn);
            GameFixture.Do("wait 0.1");
            Assert.Equal("UI0:button", Sounding());
            // With music switched off, UnPauseAudio does not start the track again.
            ManagerMediator.AudioManager.UnPauseAudio(AudioManager.AudioSetType.Music);
            GameFixture.Do("wait 0.1");
            Assert.Equal("UI0:button", Sounding());
            Assert.Empty(_errors);
        }

        [Fact]
        public void APausedSoundResumesAndATypeClearedOfItsChannelsTakesLaterCallsQuietly()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Right);
            GameFixture.Do("wait 0.1");
            Assert.Contains(":right", Sounding());
            // Pausing the UI type silences Right, and unpausing it resumes the same clip.
            ManagerMediator.AudioManager.PauseAudio(AudioManager.AudioTypeSource.AudioType.UI);
            GameFixture.Do("wait 0.1");
            Assert.DoesNotContain(":right", Sounding());
            ManagerMediator.AudioManager.UnPauseAudio(AudioManager.AudioTypeSource.AudioType.UI);
            GameFixture.Do("wait 0.1");
            Assert.Contains(":right", Sounding());

            // A channel set of its own, cleared through AudioManager; every later call on it must
            // return without logging an error, and Right must not be playing afterwards.
            var cleared = new AudioManager.AudioTypeSource(AudioManager.AudioTypeSource.AudioType.UI, new GameObject("J21 model").transform);
            ManagerMediator.AudioManager.Clear(cleared);
            cleared.Mute = true;
            cleared.Play(AudioId.Right);
            cleared.Pause();
            cleared.Pause(AudioId.Right);
            cleared.UnPause(AudioId.Right);
            ManagerMediator.AudioManager.StopAudio(AudioId.Right, cleared);
            Assert.False(cleared.IsPlay(AudioId.Right));
        }

        private void CollectErrors(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                _errors.Add(condition);
            }
        }

        /// <summary>
        /// The AudioSource of one named channel under AudioRoot.
        /// </summary>
        private static AudioSource Channel(string name)
        {
            return UnitySingletonPersistent<UnitySDKManager>.Instance.transform.Find("AudioRoot/" + name).GetComponent<AudioSource>();
        }

        private static string Sounding()
        {
            // Lists each playing child of AudioRoot as name:clip, in child order and joined with
            // spaces; an empty string means nothing is sounding.
            var root = UnitySingletonPersistent<UnitySDKManager>.Instance.transform.Find("AudioRoot");
            var playing = new List<string>();
            for (int i = 0; i < root.childCount; i++)
            {
                var source = root.GetChild(i).GetComponent<AudioSource>();
                if (source.isPlaying)
                {
                    playing.Add(root.GetChild(i).name + ":" + source.clip.name);
                }
            }
            return string.Join(" ", playing);
        }
    }
}
