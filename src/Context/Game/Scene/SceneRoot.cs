/*
 * Unity component that creates its scene context in Awake.
 */
namespace com.bribevex.Context.Game.Scene
{
    public class SceneRoot : ContextRoot<SceneRoot, SceneContext>
    {
        private void Awake()
        {
            Context = new SceneContext(this);
        }
    }
}
