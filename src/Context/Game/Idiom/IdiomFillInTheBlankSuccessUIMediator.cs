/*
 * Mediator for the level-complete screen. OnRegister subscribes view methods to three view-signal
 * channels for refresh, word reward and native ad display, and maps each button to an action.
 * OnRemove removes those listeners and clears the map. Home, PromotePopupSure and Finish each
 * close this screen plus a different set of the puzzle and challenge screens behind it. The popup
 * and explanation close buttons bring the native ad back.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections.Generic;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomFillInTheBlankSuccessUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomFillInTheBlankSuccessUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Each listener added here is removed in OnRemove with the same method; one left
            // behind could still be invoked after this mediator is removed.
            SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessUIRefreshSignal.AddListener(View.Refresh);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessGetWordSignal.AddListener(View.GetWordReward);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessShowNativeSignal.AddListener(View.ShowNative);
            
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
            {
                {
                    View.Home,
                    () =>
                    {
                        // Home closes this screen, then closes the puzzle and challenge main
                        // screens, each only if UIModel reports it active.
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        if (Singleton<UIModel>.Instance.IsUIActive(UIDefine.Name.IdiomFillInTheBlank))
                        {
                            UISignalManager.CloseUISignal.Dispatch(UIDefine.Name.IdiomFillInTheBlank);
                        }
                        
                        if (Singleton<UIModel>.Instance.IsUIActive(UIDefine.Name.IdiomTiaoZhanMain))
                        {
                            UISignalManager.CloseUISignal.Dispatch(UIDefine.Name.IdiomTiaoZhanMain);
                        }
                        
                    }
                },

                {
                    View.NextLevel,
                    () => { View.NextLevelEvent(); }
                },
                {
                    View.PromotePopupSure,
                    () =>
                    {
                        // Unlike Home, this closes the puzzle screen without checking whether it
                        // is active and leaves the challenge main screen open.
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        UISignalManager.CloseUISignal.Dispatch(UIDefine.Name.IdiomFillInTheBlank);
                    }
                },
                {
                    View.PromotePopupCancel, () =>
                    {
                        // Closing the promote popup hides it and its mask, then shows the native
                        // ad only if native ads are enabled and one is ready.
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        View.PromotePopup.SetActiveSilent(false);
                        View.Mask.SetActiveSilent(false);
                        if (IdiomSDKManager.isShowNative && IdiomSDKManager.readyNative()) {
                            IdiomSDKManager.showNative();
                        }
                    }
                },
                {
                    View.IdiomExplainView.Cancel, () =>
                    {
                        // Closing the explanation shows the native ad whenever native ads are
                        // enabled, without the readiness check used for the popup.
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        View.IdiomExplainView.RectTransform.gameObject.SetActiveSilent(false);
                        View.IdiomExplainMask.SetActiveSilent(false);
                        if (IdiomSDKManager.isShowNative)
                        {
                            IdiomSDKManager.showNative();
                        }
                    }
                },
                {
                    View.Continue, () => { View.ContinueEvent();}
                },
                {
                   View.Finish,()=>
                   {
                       // Finish closes this screen and the challenge main screen if it is active,
                       // but never the puzzle screen.
                       UISignalManager.CloseUISignal.Dispatch(View.UIName);
                       if (Singleton<UIModel>.Instance.IsUIActive(UIDefine.Name.IdiomTiaoZhanMain))
                       {
                           UISignalManager.CloseUISignal.Dispatch(UIDefine.Name.IdiomTiaoZhanMain);
                       }
                   }
                }  
              
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessUIRefreshSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessGetWordSignal.RemoveListener(View.GetWordReward);
            SignalManager.ViewSignalManager.IdiomFillInTheBlankSuccessShowNativeSignal.RemoveListener(View.ShowNative);
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
