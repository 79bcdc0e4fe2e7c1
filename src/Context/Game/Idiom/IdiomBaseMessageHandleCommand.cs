/*
 * Abstract base for idiom commands that handle a message: on top of the base injections, the
 * incoming message arrives as an untyped object.
 */
using strange.extensions.command.impl;
using com.bribevex.Context.Game.Idiom;

namespace com.bribevex.Context.Game.Idiom
{
    public abstract class IdiomBaseMessageHandleCommand : IdiomBaseCommand, IMessageHandleCommand
    {
        protected IdiomBaseMessageHandleCommand() : base() { }

        [Inject]
        public object MessageContent { get; set; }
    }
}
