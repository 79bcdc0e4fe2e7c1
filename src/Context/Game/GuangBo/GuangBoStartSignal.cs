/*
 * Parameterless signal type that the broadcast context takes as its start signal.
 */
using strange.extensions.signal.impl;
using pb = global::Google.Protobuf;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoStartSignal : Signal
    {
        public GuangBoStartSignal(){}
    }
}
