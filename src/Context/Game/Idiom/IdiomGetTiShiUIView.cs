/*
 * Runs the get-tip popup's reward video flow. After showing, it reloads the native ad when
 * IdiomSDKManager flags one, and ShowVideoEvent either plays a ready video with success and
 * failure callbacks or starts loading one. Success reports the reward, sets TiaoZhanTiShiTimes to
 * 2 and goes to the challenge screen, while failure only closes this popup.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;
//项目命名空间
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Idiom
{
/// <summary>
/// 【编译符号】Var_IdiomGetTiShiUIMediator
/// 【Mediator类名】IdiomGetTiShiUIMediator
/// 【View类名】IdiomGetTiShiUIView
/// 【UI名称】Game.Idiom.IdiomGetTiShiUIView
/// 【UI描述】获取技巧
/// </summary>
public class IdiomGetTiShiUIView : IdiomBaseUIView
{
    /// <summary>
    /// 跳过
    /// </summary>
    [AutoUIInject("Panel/TiaoGuo")]
    public EventTriggerListener TiaoGuo;
    /// <summary>
    /// 获取技巧
    /// </summary>
    [AutoUIInject("Panel/GetTiShi")]
    public EventTriggerListener GetTiShi;

    /// <summary>
    /// 界面打开后进行初始化
    /// 通过倒叙调用，调用顺序为：Fix¬InitAfterShow¬InitBeforeShow
    /// 【注意：在此代码块中请不要更改本对象binding的gameObject的层级排序！】
    /// </summary>
    protected override void InitAfterShow()
    {
        base.InitAfterShow();
        //检查是否显示原生
        if (IdiomSDKManager.isShowNative){
          IdiomSDKManager.cleanNative();
          IdiomSDKManager.loadNative();
        }
    }

    public void ShowVideoEvent()
    {
      if (IdiomSDKManager.isVideoReady()){
        IdiomSDKManager.showVideo(ShowVideoSuccess,ShowVideoFail);
      }else{
        // When no video is ready, nothing is shown and the popup stays open, and nothing in this
        // method plays the video once loading finishes.
        IdiomSDKManager.loadVideo();
      }
    }

    public void ShowVideoSuccess()
    {
      AllSDKManager.RewardReport("rewardSuccess", "tiaoZhanGetTiShi");
      Model.IdiomActivity.TiaoZhanTiShiTimes=2;
      OpenUI();
    }
    
    public void OpenUI()
    {
      // The challenge screen is opened before this popup is closed by its own UIName.
      Common.Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
      {
          UIName = UIDefine.Name.IdiomTiaoZhanMain,
      });
      Common.Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
    }
    
    private void ShowVideoFail()
    {
      Common.Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
    }
}
}
