/*
 * Adds no members; all of its behaviour comes from TweenBase.
 */
using com.bribevex.SDK;

namespace com.bribevex.Context.UI
{
    public class UIHideTween : TweenBase
    {
    }
}
