// Stands in for StrangeIoC's MVCSContext: a context built on a MonoBehaviour root. The constructor adds the
// core binders and starts the context; Start binds the root GameObject under CONTEXT_VIEW and maps the
// bindings. The first live context owns the cross-context binder that every later context shares.
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using InjectionBinderImpl = strange.extensions.injector.impl.InjectionBinder;
using CommandBinderImpl = strange.extensions.command.impl.CommandBinder;
using MediationBinderImpl = strange.extensions.mediation.impl.MediationBinder;

namespace strange.extensions.context.impl
{
    public class MVCSContext : IContext
    {
        private static MVCSContext s_FirstContext;

        private readonly InjectionBinderImpl _crossContextBinder;

        public MVCSContext(MonoBehaviour view)
        {
            ContextView = view.gameObject;
            if (null == s_FirstContext || s_FirstContext.IsDestroyed)
            {
                s_FirstContext = this;
                _crossContextBinder = new InjectionBinderImpl(null, null);
            }
            else
            {
                _crossContextBinder = s_FirstContext._crossContextBinder;
            }
            InjectionBinder = new InjectionBinderImpl(this, _crossContextBinder);
            AddCoreComponents();
            Start();
        }

        public IInjectionBinder InjectionBinder { get; private set; }

        public ICommandBinder CommandBinder
        {
            get { return InjectionBinder.GetInstance<ICommandBinder>(); }
        }

        public IMediationBinder MediationBinder
        {
            get { return InjectionBinder.GetInstance<IMediationBinder>(); }
        }

        public object ContextView { get; private set; }

        internal bool IsDestroyed
        {
            get { return (ContextView as GameObject) == null; }
        }

        public virtual IContext Start()
        {
            ((InjectionBinderImpl)InjectionBinder).Bind(typeof(GameObject), ContextKeys.CONTEXT_VIEW).ToValue(ContextView);
            // StrangeIoC's Start also runs postBindings and Launch. Here no launch step or start
            // event follows MapBindings.
            MapBindings();
            return this;
        }

        /// <summary>
        /// Only these three are bound. StrangeIoC's MVCSContext also binds an event dispatcher, a
        /// sequencer and an implicit binder, so asking this stub for those fails.
        /// </summary>
        protected virtual void AddCoreComponents()
        {
            InjectionBinder.Bind<IInjectionBinder>().ToValue(InjectionBinder);
            InjectionBinder.Bind<ICommandBinder>().To<CommandBinderImpl>().ToSingleton();
            InjectionBinder.Bind<IMediationBinder>().To<MediationBinderImpl>().ToSingleton();
        }

        protected virtual void MapBindings()
        {
        }

        internal void AddView(View view)
        {
            ((MediationBinderImpl)MediationBinder).Add(view);
        }

        internal void RemoveView(View view)
        {
            ((MediationBinderImpl)MediationBinder).Remove(view);
        }
    }
}
