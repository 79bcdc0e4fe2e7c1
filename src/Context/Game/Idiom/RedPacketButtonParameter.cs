/*
 * Options read by RedPacketButtonElementView.Refresh; both start as false.
 */
namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// 红包按钮刷新参数
    /// </summary>
    public class RedPacketButtonParameter
    {
        public bool IsCanPlayRedPacketAnimation;
        public bool IsRefreshButton;
    }
}
