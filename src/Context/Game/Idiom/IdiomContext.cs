/*
 * Wires the idiom module into the signal-driven context. The shared idiom model, signal manager
 * and start command are mapped first, then each listed idiom view type is paired with its mediator
 * type. No command signals are bound here, unlike the broadcast context.
 */
using strange.extensions.context.impl;
using strange.extensions.command.api;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomContext : SignalMVCSContext<IdiomStartSignal>
    {
        public IdiomContext (MonoBehaviour view) : base(view){}

        protected override void MapBindings()
        {
            // The existing singleton instances are passed in rather than new ones.
            MapBindings<IdiomSignalManager, IdiomModel, IdiomStartCommand>(Singleton<IdiomSignalManager>.Instance, Singleton<IdiomModel>.Instance);

            /* -----UI映射-START----- */
            BindUIView<IdiomMainUIView, IdiomMainUIMediator>();
            // Each pair has the same shape: the view type first, the mediator type second, with
            // matching names apart from the suffix.
            BindUIView<IdiomFillInTheBlankUIView, IdiomFillInTheBlankUIMediator>();
            BindUIView<IdiomFillInTheBlankSuccessUIView, IdiomFillInTheBlankSuccessUIMediator>();
            BindUIView<IdiomBuyUIView, IdiomBuyUIMediator>();
            BindUIView<IdiomGetTiLiUIView, IdiomGetTiLiUIMediator>();
            BindUIView<IdiomGetSomethingSuccessUIView, IdiomGetSomethingSuccessUIMediator>();
            BindUIView<IdiomRoleLevelUpUIView, IdiomRoleLevelUpUIMediator>();
            BindUIView<IdiomRoleInfoUIView, IdiomRoleInfoUIMediator>();
            BindUIView<IdiomXianYouTuJianUIView, IdiomXianYouTuJianUIMediator>();
            BindUIView<IdiomXianYouInfoUIView, IdiomXianYouInfoUIMediator>();
            BindUIView<IdiomXunXianUIView, IdiomXunXianUIMediator>();
            BindUIView<IdiomTiaoZhanUIView, IdiomTiaoZhanUIMediator>();
            BindUIView<IdiomTiaoZhanMainUIView, IdiomTiaoZhanMainUIMediator>();
            BindUIView<IdiomGetTiShiUIView, IdiomGetTiShiUIMediator>();
            BindUIView<IdiomXiuLianUIView, IdiomXiuLianUIMediator>();
            BindUIView<IdiomXiuLianEndUIView, IdiomXiuLianEndUIMediator>();
            BindUIView<IdiomXiuLianExplainUIView, IdiomXiuLianExplainUIMediator>();
            BindUIView<IdiomActivityUIView, IdiomActivityUIMediator>();
            BindUIView<IdiomDianGuUIView, IdiomDianGuUIMediator>();
            BindUIView<IdiomDianGuInfoUIView, IdiomDianGuInfoUIMediator>();
            BindUIView<IdiomXiuLianCloseTiShiUIView, IdiomXiuLianCloseTiShiUIMediator>();
            /* -----UI映射-END----- */
        }
    }
}
