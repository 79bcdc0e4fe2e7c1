/*
 * Start command for the idiom context; its Execute is empty, so starting the module runs no setup
 * here.
 */
using strange.extensions.command.impl;
using com.bribevex.Common;
using UnityEngine;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomStartCommand : CommandBase
    {
        public IdiomStartCommand(){}
        public override void Execute()
        {

        }
    }
}
