/*
 * A scene start command whose Execute does no work when it runs.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Scene
{
    public class SceneStartCommand : CommandBase
    {
        public SceneStartCommand()
        {
        }

        public override void Execute()
        {
        }
    }
}
