/*
 * Parameterless Strange signal that GameContext.Start dispatches to begin game start-up.
 */
namespace com.bribevex.Context.Game
{
    public class GameStartSignal : strange.extensions.signal.impl.Signal
    {
    }
}
