using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Login
{
    // 登录context的启动信号
    public class LoginStartSignal : Signal
    {
    }
}
