namespace com.bribevex.Context.Game.Scene
{
    /// <summary>
    /// 场景开始时的信号
    /// </summary>
    public class SceneStartSignal : strange.extensions.signal.impl.Signal
    {
    }
}
