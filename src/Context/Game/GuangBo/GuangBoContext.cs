/*
 * Wires the broadcast module into the signal-driven context. The shared model, signal manager and
 * start command are mapped first. Then the bar signal is bound to GuangBoColumnCommand and the top
 * notice signal to TopNoticeCommand, so each dispatch runs a new command with the string it
 * carries.
 */
using strange.extensions.context.impl;
using strange.extensions.command.api;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoContext : SignalMVCSContext<GuangBoStartSignal>
    {
        public GuangBoContext (MonoBehaviour view) : base(view){}

        protected override void MapBindings()
        {
            MapBindings<GuangBoSignalManager, GuangBoModel, GuangBoStartCommand>(Singleton<GuangBoSignalManager>.Instance, Singleton<GuangBoModel>.Instance);

            /* -----Command映射-START----- */
            CommandBinder.Bind(Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal).To<GuangBoColumnCommand>();
            CommandBinder.Bind(Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.TopNoticeSignal).To<TopNoticeCommand>();
            /* -----Command映射-END----- */
        }
    }
}
