/*
 * Gathers the idiom feature's signals into one singleton, grouped into command, view and service
 * holders, so every caller reaches the same Signal objects. Only the view holder has members:
 * plain refresh and step signals, plus two that carry a RedPacketButtonParameter. All of these
 * fields are readonly and created at construction, so listeners stay attached until they are
 * removed.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomStartSignal : Signal
    {
    }

    public class IdiomSignalManager : Singleton<IdiomSignalManager>
    {
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();
        public class CommandManager
        {
        }

        public class ViewManager
        {
            public readonly Signal IdiomFillInTheBlankNextLevelSignal = new Signal();
            public readonly Signal IdiomMainUIRefreshSignal = new Signal();
            public readonly Signal<RedPacketButtonParameter> IdiomMainUIRedPacketRefreshSignal = new Signal<RedPacketButtonParameter>();
            public readonly Signal IdiomFillInTheBlankUIRefreshSignal = new Signal();
            public readonly Signal<RedPacketButtonParameter> IdiomFillInTheBlankUIRedPacketRefreshSignal = new Signal<RedPacketButtonParameter>();
            public readonly Signal IdiomFillInTheBlankSuccessUIRefreshSignal = new Signal();
            public readonly Signal IdiomXiuLianInitPanel = new Signal();
            public readonly Signal IdiomFillInTheBlankSuccessGetWordSignal = new Signal();
            public readonly Signal IdiomFillInTheBlankSuccessShowNativeSignal = new Signal();
        }

        public class ServiceManager
        {
        }
    }
}
