namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// The iOS channel: the App Store through the native interface, or the Quick SDK.
    /// </summary>
    public enum IOSPlatform
    {
        IOSAPPSTORE,
        IOSQUICK,
    }
}
