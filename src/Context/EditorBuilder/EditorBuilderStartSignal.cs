/*
 * Parameterless signal that marks the start of the EditorBuilder context.
 */
using strange.extensions.signal.impl;

namespace com.bribevex.Context.EditorBuilder
{
    public class EditorBuilderStartSignal : Signal
    {
        public EditorBuilderStartSignal() : base()
        { }
    }
}
