namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// The Android channel the SDK reports on init and login ("yyb", "uc", ...); NONE when unknown.
    /// </summary>
    public enum Platform
    {
        NONE,
        YYB,
        UC,
        HuaWei,
        OPPO,
        MI,
        MeiZu,
        VIVO,
        XIEHONG,
        YOUCHENG,
        XUANZANG,
        LUOBOWAN,
        QUICK,
    }
}
