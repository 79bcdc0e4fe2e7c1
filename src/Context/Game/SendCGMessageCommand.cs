/*
 * Command bound to SendCGMessageSignal; the dispatched CommandParam arrives through the injected
 * Param property.
 */
using System;
using com.bribevex.Common;

namespace com.bribevex.Context.Game
{
    public class SendCGMessageCommand : GameBaseCommand
    {
        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
        }
        
        /// <summary>
        /// Carries the message object, an optional response callback and flags for the minimum send
        /// interval and reconnect.
        /// </summary>
        public class CommandParam
        {
            public object Message;
            public Action ResponseCallback;
            public bool IgnoreMinSendMessageInterval;
            public bool IgnoreReconnect;
        }
    }
}
