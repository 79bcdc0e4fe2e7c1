/*
 * Connects the challenge main screen's buttons to actions. Quit asks UISignalManager to close this
 * screen by its UIName, ResetTiaoZhan calls the view's TiaoZhanRestart and Hint calls its
 * TiaoZhanHintEvent, while the base OnClick handler listens on the view's click signal.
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
/// 【编译符号】Var_IdiomTiaoZhanMainUIMediator
/// 【Mediator类名】IdiomTiaoZhanMainUIMediator
/// 【View类名】IdiomTiaoZhanMainUIView
/// 【UI名称】Game.Idiom.IdiomTiaoZhanMainUIView
/// 【UI描述】就是想发
/// </summary>
public class IdiomTiaoZhanMainUIMediator : IdiomBaseUIMediator
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public IdiomTiaoZhanMainUIMediator()
    {
    }

    /// <summary>
    /// 视图
    /// </summary>
    [Inject]
    public com.bribevex.Context.Game.Idiom.IdiomTiaoZhanMainUIView View { get; set; }

    /// <summary>
    /// 注册
    /// </summary>
    public override void OnRegister()
    {
        View.OnClickSignal.AddListener(OnClick);

        // Each entry is keyed by the view's listener field, so these three fields must already be
        // set on the view when registration runs.
        ViewEventTriggerActions = new Dictionary<com.bribevex.SDK.UI.EventTriggerListener, Action>()
        {
            {
                View.Quit, () =>
                {
                     // 关闭当前UI界面
                     UISignalManager.CloseUISignal.Dispatch(View.UIName);
                }
            },
            {
                View.ResetTiaoZhan, () =>
                {
                    View.TiaoZhanRestart();
                }
            },
            {
                View.Hint, () =>
                {
                    View.TiaoZhanHintEvent();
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
        // Removal undoes registration in order: the base teardown runs first, then the click
        // listener is detached and the action map is dropped, and the next OnRegister builds a new
        // map.
        base.OnRemove();
        View.OnClickSignal.RemoveListener(OnClick);

        ViewEventTriggerActions = null;
    }
}
}
