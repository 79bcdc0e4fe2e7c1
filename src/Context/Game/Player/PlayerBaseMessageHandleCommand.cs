/*
 * Player command base that also receives the incoming message payload, injected as an untyped
 * object.
 */
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Player
{
    public abstract class PlayerBaseMessageHandleCommand : PlayerBaseCommand, IMessageHandleCommand
    {
        [Inject]
        public object MessageContent { get; set; }
    }
}
