// Host side of the engine stand-in (not Unity's API): ties the UI, input, web and media stand-ins to the player
// loop of UnityStandIn.Engine (at the start of each frame: canvases fitted, input fed and pointer events
// delivered, web requests completed, audio/video/animation time advanced) and clears their state on reset.
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Video;

namespace UnityStandIn
{
    internal static class FrameHooks
    {
        [ModuleInitializer]
        internal static void Attach()
        {
            Engine.FrameStarting += OnFrameStarting;
            Engine.Resetting += OnResetting;
        }

        private static void OnFrameStarting()
        {
            Canvas.FitAll();
            InputFeed.OnFrameStarting();
            WebJob.UpdateAll();
            AudioSource.AdvanceAll(Time.unscaledDeltaTime);
            VideoPlayer.AdvanceAll(Time.unscaledDeltaTime);
            Animation.AdvanceAll(Time.deltaTime);
            Animator.AdvanceAll(Time.deltaTime);
        }

        private static void OnResetting()
        {
            InputFeed.Reset();
            EventSystem.ResetAll();
            GraphicRaycaster.ResetAll();
            WebJob.AbortAll();
            AudioSource.ResetAll();
            VideoPlayer.ResetAll();
            Animation.ResetAll();
            Animator.ResetAll();
            Screen.Reset();
            AndroidDevice.Clear();
        }
    }
}
