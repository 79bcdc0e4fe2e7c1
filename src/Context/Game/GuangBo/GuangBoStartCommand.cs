/*
 * Start command for the broadcast context; Execute is empty, so starting the module runs no setup
 * here.
 */
using strange.extensions.command.impl;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoStartCommand : CommandBase
    {
        public GuangBoStartCommand(){}

        public override void Execute()
        {
        }
    }
}
