namespace jalrorio
{
    /// <summary>
    /// Told by RedPacketManager when the login reply has arrived and when the player taps to open a
    /// waiting red packet; the listener decides how the packet is opened.
    /// </summary>
    public interface RedPacketListener
    {
        void onInitSuccess();
        void onOpen();
    }
}
