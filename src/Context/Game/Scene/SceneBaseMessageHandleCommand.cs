/*
 * Scene command base that also receives the incoming message payload as an injected object.
 */
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Scene
{
    public abstract class SceneBaseMessageHandleCommand : SceneBaseCommand, IMessageHandleCommand
    {
        [Inject]
        public object MessageContent { get; set; }
    }
}
