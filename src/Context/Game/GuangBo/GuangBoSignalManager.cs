/*
 * Shared holder of the broadcast signals, grouped by listener kind. Only the command group has
 * members: the bar signal and the top notice signal. Both carry the text to show, and the
 * broadcast context binds them to their commands.
 */
using strange.extensions.signal.impl;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using pb = global::Google.Protobuf;
using UnityEngine;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoSignalManager : Singleton<GuangBoSignalManager>
    {
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        public class CommandManager
        {
            /// <summary>
            /// /广播栏
            /// </summary>
            public readonly Signal<string> GuangBoColumnSignal = new Signal<string>();
            /// <summary>
            /// /全屏公告
            /// </summary>
            public readonly Signal<string> TopNoticeSignal = new Signal<string>();
        }

        public class ViewManager {}

        public class ServiceManager {}
    }
}
