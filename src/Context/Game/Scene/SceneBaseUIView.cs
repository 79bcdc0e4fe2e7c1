/*
 * Empty abstract base that places scene-context views under UIView.
 */
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Scene
{
    public abstract class SceneBaseUIView : UIView
    {
        protected SceneBaseUIView()
        {
        }
    }
}
