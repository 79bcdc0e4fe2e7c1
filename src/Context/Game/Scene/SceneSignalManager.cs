/*
 * Singleton holder for the scene context's signals, grouped into command, view and service sets.
 * Only the command set has members. These are signals for changing, loading and preloading scenes,
 * for two load-finish steps and an after-camera step, and for showing or hiding the loading
 * screen. SceneContext binds four of them to commands. The finish-step and after-camera signals
 * are not bound there and act as plain listener signals.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Scene
{
    public class SceneSignalManager : Singleton<SceneSignalManager>
    {
        /// <summary>
        /// Readonly and created once with the singleton, so every holder of the manager shares the
        /// same signal objects and their listeners.
        /// </summary>
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        /// <summary>
        /// Command信号管理器
        /// </summary>
        public class CommandManager
        {
            /// <summary>
            /// 切换场景
            /// </summary>
            public readonly Signal<ChangeSceneCommand.CommandParam> ChangeSceneSignal = new Signal<ChangeSceneCommand.CommandParam>();

            /// <summary>
            /// 加载场景（应该只被切换场景的时候调用）
            /// </summary>
            public readonly Signal LoadSceneSignal = new Signal();

            /// <summary>
            /// 预加载场景资源
            /// </summary>
            public readonly Signal PreloadSceneSignal = new Signal();

            /// <summary>
            /// 加载场景完成的第一步
            /// </summary>
            public readonly Signal OnLoadSceneFinishStep1Signal = new Signal();

            /// <summary>
            /// 加载场景完成的第二步
            /// </summary>
            public readonly Signal OnLoadSceneFinishStep2Signal = new Signal();

            /// <summary>
            /// 在展示摄像机之后
            /// </summary>
            public readonly Signal OnAfterShowCameraSignal = new Signal();

            /// <summary>
            /// 显示或隐藏场景界面
            /// </summary>
            public readonly Signal<bool> ShowOrHideSceneLoadingSignal = new Signal<bool>();
        }

        /// <summary>
        /// View信号管理器
        /// </summary>
        public class ViewManager
        {
        }

        /// <summary>
        /// 服务端请求信号
        /// </summary>
        public class ServiceManager
        {
        }
    }
}
