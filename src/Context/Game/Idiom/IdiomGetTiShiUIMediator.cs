/*
 * Wires the get-tip popup's two buttons through its mediator. The skip button sets
 * TiaoZhanTiShiTimes to 0 and then opens the challenge screen through the view. The get-tip button
 * starts the video flow in the view, and that flow sets the count to 2 when it succeeds.
 */
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
/// <summary>
/// 【编译符号】Var_IdiomGetTiShiUIMediator
/// 【Mediator类名】IdiomGetTiShiUIMediator
/// 【View类名】IdiomGetTiShiUIView
/// 【UI名称】Game.Idiom.IdiomGetTiShiUIView
/// 【UI描述】获取技巧
/// </summary>
public class IdiomGetTiShiUIMediator : IdiomBaseUIMediator
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public IdiomGetTiShiUIMediator()
    {
    }

    /// <summary>
    /// 视图
    /// </summary>
    [Inject]
    public com.bribevex.Context.Game.Idiom.IdiomGetTiShiUIView View { get; set; }

    /// <summary>
    /// 注册
    /// </summary>
    public override void OnRegister()
    {
        View.OnClickSignal.AddListener(OnClick);

        ViewEventTriggerActions = new Dictionary<com.bribevex.SDK.UI.EventTriggerListener, Action>()
        {
            {
                View.TiaoGuo, () =>
                {
					// The count is cleared before OpenUI, so it is already 0 when the open request
					// is dispatched, against 2 after a watched video.
					Model.IdiomActivity.TiaoZhanTiShiTimes=0;
					View.OpenUI();
                }
            },
            {
                View.GetTiShi, () =>
                {
					View.ShowVideoEvent();
                }
            },
        };

        base.OnRegister();
    }

    /// <summary>
    /// 移除
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();
        View.OnClickSignal.RemoveListener(OnClick);

        ViewEventTriggerActions = null;
    }
}
}
