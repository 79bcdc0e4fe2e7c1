/*
 * A command outside the login base whose Execute does no work.
 */
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    public class LoginStartCommand : CommandBase
    {
        public override void Execute()
        {
        }
    }
}
