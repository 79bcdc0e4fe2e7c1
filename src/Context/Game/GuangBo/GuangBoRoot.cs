/*
 * Scene entry point for the broadcast module: Awake creates the broadcast context with this
 * component as its view.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoRoot : ContextRoot<GuangBoRoot, GuangBoContext>
    {
        public GuangBoRoot() { }    

        void Awake()
        {
            Context = new GuangBoContext(this);
        }
    }
}
