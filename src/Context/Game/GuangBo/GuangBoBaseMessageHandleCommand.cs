/*
 * Adds an injected, untyped MessageContent to GuangBo message-handling commands.
 */
using com.bribevex.Common;
namespace com.bribevex.Context.Game.GuangBo
{
    public abstract class GuangBoBaseMessageHandleCommand : GuangBoBaseCommand, IMessageHandleCommand
    {
        [Inject]
        public object MessageContent { get; set; }
    }
}
