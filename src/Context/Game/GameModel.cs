/*
 * Empty game-wide model, shared as a Singleton and injected into game mediators.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game
{
    public class GameModel : Singleton<GameModel>
    {
    }
}
