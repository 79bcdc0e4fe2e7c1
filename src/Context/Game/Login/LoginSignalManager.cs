/*
 * Groups the login scene's signals into three readonly sets that share one singleton instance. The
 * command signals are bound to commands in LoginContext, so dispatching one runs its command. The
 * view signals are listened to by LoginUIMediator, which forwards them to LoginUIView methods. The
 * service set declares no signals.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using com.bribevex.Common;


namespace com.bribevex.Context.Game.Login
{
    //登陆界面信号发送和广播
    public class LoginSignalManager : Singleton<LoginSignalManager>
    {
        /// <summary>
        /// Readonly, so the signal objects that commands are bound to and mediators listen on
        /// cannot be swapped out, which would leave those bindings on stale objects.
        /// </summary>
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        //逻辑相关的signal
        public class CommandManager {
            //进入login界面的第一个signalcommand
            public readonly Signal<bool> LoginEnterSignal = new Signal<bool>();
			//创建角色
			public readonly Signal<int,string> CreateHumanSignal = new Signal<int, string>();
			//显示重新登录提示
			public readonly Signal ShowReloginMessageBoxSignal = new Signal();
			//重新登录
			public readonly Signal ReloginSignal = new Signal();
			//登录界面退出游戏
			public readonly Signal LoginQuitGameSignal = new Signal();
            //显示登录界面的塔
		    public readonly Signal<bool> ShowTankInLoginSignal = new Signal<bool>();
            

		}
        //UI 相关的signal
        public class ViewManager
        {
            //登陆界面选服
            public readonly Signal<int> LoginRefreshChooseServerSignal = new Signal<int>();

            //显示选服里的服务器信息（有创建角色的服务器存在时显示）
            public readonly Signal<bool> LoginShowServerInfoSignal = new Signal<bool>();

            //切回登录界面的见面（开关）
            public readonly Signal LoginYYBSignal = new Signal();

            //切回登录界面的见面（开关）
            public readonly Signal<bool> LoginJintTouState = new Signal<bool>();

            //洗白登录界面UI的显示状态
            public readonly Signal LoginSetUIState = new Signal();

            //等待自己去设置名字
            public readonly Signal LoginChoseHumanWaitSignal = new Signal();
        } 
        //Service 相关的signal
        public class ServiceManager
        {
            
        }
    }
}
