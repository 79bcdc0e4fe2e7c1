// Stand-in for DOTween's public enums (DG.Tweening): the ease types, loop types and log levels the game names.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        OutQuad,
        InExpo,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }
}
