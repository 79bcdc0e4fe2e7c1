using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
/// <summary>
/// 【编译符号】Var_IdiomTiaoZhanMainUIMediator
/// 【Mediator类名】IdiomTiaoZhanMainUIMediator
/// 【View类名】IdiomTiaoZhanMainUIView
/// 【元素类名】IdiomTiaoZhanAnswerElementView
/// 【UI名称】Game.Idiom.IdiomTiaoZhanMainUIView
/// </summary>
public class IdiomTiaoZhanAnswerElementView : AutoInjectUI
{
    /// <summary>
    /// 点击事件
    /// </summary>
    [AutoUIInject(true)]
    public EventTriggerListener Click;

    /// <summary>
    /// 文字
    /// </summary>
    [AutoUIInject("Tween/Word")]
    public Text Word;

    /// <summary>
    /// Tween
    /// </summary>
    [AutoUIInject("Tween")]
    public Tween Tween;

    /// <summary>
    /// 数据
    /// </summary>
    private IdiomData _data;

    /// <summary>
    /// 成语
    /// </summary>
    public IdiomWord IdiomWord;


    /// <summary>
    /// 选择区域主界面
    /// </summary>
    private IdiomTiaoZhanMainUIView _view;

    /// <summary>
    /// 构造函数
    /// </summary>
    public IdiomTiaoZhanAnswerElementView()
    {
    }

    /// <summary>
    /// 注册当前视图
    /// </summary>
    protected override void OnRegister()
    {
        // The base creates ViewEventTriggerActions, so Add can only follow it.
        base.OnRegister();

        // A tile already placed in the answer ignores taps until Show clears IsUsed.
        ViewEventTriggerActions.Add(Click, () =>
        {
            //若成语已使用过了，那就不能在点击了
            if (IdiomWord.IsUsed)
            {
                return;
            }
            //播放点击音效
            ManagerMediator.AudioManager.PlayAudio(AudioId.WordSign);
            
            //单选玩家的选择
            SetAnswer();
        });
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="view">主界面</param>
    /// <param name="data">成语信息</param>
    /// <param name="word">表达身份标识</param>
    public void Init(IdiomTiaoZhanMainUIView view,IdiomData data, IdiomWord word)
    {
        // Fields are set before any use so a pooled tile holds only the new word's state.
        _view = view;
        _data = data;
        IdiomWord = word;
        
        Word.SetText(IdiomWord.Word);
        
        //检查是否是答案
        _data.IsAnswer(IdiomWord.Index);
        // Reused tiles start unused and unhinted regardless of their last round.
        IdiomWord.IsUsed = false;
        //重置提示
        IdiomWord.IsHint = false;
        //设置缩放(因为战胜UI会统一播放缩放动画，为了防止多次缩放，特地设置归为初始状态)
        Tween.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 单选
    /// </summary>
    public void SetAnswer(bool isHint = false)
    {
        // Placing the word must come before Hide, and the check after both, so CheckIdiom sees the
        // filled slot.
        _view.SelectedIdiomWord.SetAnswer(this,isHint);
        Hide();
        //检测成语
        _view.CheckIdiom(_view.SelectedIndex);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        // Marked used before the animation so a quick second tap is already blocked.
        IdiomWord.IsUsed = true;
        //播放缩放动画
        Tween.PerformActing();
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        IdiomWord.IsUsed = false;
        // Reverses the hide animation; IsUsed is cleared first so the tile accepts taps again.
        Tween.PerformReverseActing();
    }
}
}
