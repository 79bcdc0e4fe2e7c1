/*
 * Scene entry point for the idiom module: Awake creates the idiom context with this component as
 * its view.
 */
using strange.extensions.context.impl;
using UnityEngine;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomRoot : ContextRoot<IdiomRoot, IdiomContext>
    {
        public IdiomRoot() { }    

        void Awake()
        {
            Context = new IdiomContext(this);
        }
    }
}
