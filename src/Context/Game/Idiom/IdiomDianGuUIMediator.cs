/*
 * Binds the tips popup view to its mediator: registration subscribes the base OnClick handler to
 * the view's click signal and maps the Quit listener to a request that closes this UI by its
 * UIName, and removal unsubscribes and drops that map.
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
/// 【编译符号】Var_IdiomDianGuUIMediator
/// 【Mediator类名】IdiomDianGuUIMediator
/// 【View类名】IdiomDianGuUIView
/// 【UI名称】Game.Idiom.IdiomDianGuUIView
/// 【UI描述】考考技巧点击弹窗
/// </summary>
public class IdiomDianGuUIMediator : IdiomBaseUIMediator
{
    /// <summary>
    /// 构造函数
    /// </summary>
    public IdiomDianGuUIMediator()
    {
    }

    /// <summary>
    /// 视图
    /// </summary>
    [Inject]
    public com.bribevex.Context.Game.Idiom.IdiomDianGuUIView View { get; set; }

    /// <summary>
    /// 注册
    /// </summary>
    public override void OnRegister()
    {
        View.OnClickSignal.AddListener(OnClick);

        // The map is built before base.OnRegister is called, so anything the base registration
        // reads from ViewEventTriggerActions already includes the Quit entry.
        ViewEventTriggerActions = new Dictionary<com.bribevex.SDK.UI.EventTriggerListener, Action>()
        {
            {
                View.Quit, () =>
                {
					// 关闭当前UI界面
					UISignalManager.CloseUISignal.Dispatch(View.UIName);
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
