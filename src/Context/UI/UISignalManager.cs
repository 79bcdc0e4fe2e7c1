/*
 * Declares the UI signals as readonly fields on one singleton, plus UIStartSignal, the start
 * signal of the UI context. Callers dispatch a signal with its parameters. UIContext binds each
 * signal to the command that handles it, so a new signal does nothing until it is bound there.
 */
using UnityEngine;

using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.UI
{
    #region Signal
    /// <summary>
    /// Parameterless signal, used as the UI context's start signal.
    /// </summary>
    public class UIStartSignal : strange.extensions.signal.impl.Signal { }
    #endregion

    /// <summary>
    /// Signal管理类
    /// </summary>
    public class UISignalManager : Singleton<UISignalManager>
    {
        /// <summary>
        /// 发送开打UI界面消息，之后由对应的处理器处理.
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<OpenUICommand.CommandParam> OpenUISignal = new strange.extensions.signal.impl.Signal<OpenUICommand.CommandParam>();

        /// <summary>
        /// 发送打开界面的命令，会打开被关掉的所有目标界面之前存在的界面
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<UIDefine.Name> BackOpenFormerUIsSignal = new strange.extensions.signal.impl.Signal<UIDefine.Name>();
        /// <summary>
        /// 发送关闭界面的命令。会同时从界面堆栈中移除这个界面。
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<UIDefine.Name> CloseUISignal = new strange.extensions.signal.impl.Signal<UIDefine.Name>();
        /// <summary>
        /// 发送关闭界面的命令，并且如果关掉以后界面堆栈为空则会弹出提示切换到主界面的对话框。
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<UIDefine.Name> CloseUIAndPromptSignal = new strange.extensions.signal.impl.Signal<UIDefine.Name>();        
        /// <summary>
        /// 发送关闭界面的命令，以关闭全部已经打开的界面。关闭后，堆栈也会被清空。全部关闭的时候会额外检测是否存在不被关闭的UI元素，如果存在，则会讲其重新摆放。
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal CloseAllUIBeforeChangeSceneSignal = new strange.extensions.signal.impl.Signal();
        /// <summary>
        /// 命令所有界面显示或者隐藏(用于加载新场景后隐藏所有界面)
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<bool> ShowHideAllUISignal = new strange.extensions.signal.impl.Signal<bool>();
        /// <summary>
        /// 发送信息提示。
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<string> ShowPromptSignal = new strange.extensions.signal.impl.Signal<string>();
        /// <summary>
        /// 显示气泡对话，需要指出目标transform
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<string, Transform> QiPaoSignal = new strange.extensions.signal.impl.Signal<string, Transform>();
        /// <summary>
        /// 发送打开对话框界面的信号。（只需要提供消息文本查看）
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<OpenMessageBoxCommand.CommandParam> OpenMessageBoxSignal = new strange.extensions.signal.impl.Signal<OpenMessageBoxCommand.CommandParam>();
        /// <summary>
        /// 关闭所有打开的界面并提示返回到主界面。
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal ReturnToMainUISignal = new strange.extensions.signal.impl.Signal();

        #region 3dPlayer

        /// <summary>
        /// Carries the 3D actor controller to show; HideUI3DActorSignal below takes the same type
        /// to hide it.
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<IUI3DActorController> ShowUI3DActorSignal = new strange.extensions.signal.impl.Signal<IUI3DActorController>();

        public readonly strange.extensions.signal.impl.Signal<IUI3DActorController> HideUI3DActorSignal = new strange.extensions.signal.impl.Signal<IUI3DActorController>();

        /// <summary>
        /// (true,SpriteId) 切换背景sprite，(false,SpriteId) 关闭背景
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<bool, SpriteId> ShowOrHideSceneBackgroundSignal = new strange.extensions.signal.impl.Signal<bool, SpriteId>();

        /// <summary>
        /// The parameter types are nested in their commands, so a signal and the command bound to
        /// it share one argument type.
        /// </summary>
        public readonly strange.extensions.signal.impl.Signal<AddExpPromptCommand.CommandParam> AddExpPromptSignal = new strange.extensions.signal.impl.Signal<AddExpPromptCommand.CommandParam>();

        public readonly strange.extensions.signal.impl.Signal<ZhanLiChangePromptCommand.CommandParam> ZhanLiChangePromptSignal = new strange.extensions.signal.impl.Signal<ZhanLiChangePromptCommand.CommandParam>();

        #endregion
    }
}
