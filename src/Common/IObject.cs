/*
 * Objects are keyed by their ulong Guid, so two live objects must not share one.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 由ObjectManager按Guid管理、逐帧Tick的对象
    /// </summary>
    public interface IObject
    {
        ulong Guid { get; }

        /// <summary>
        /// 置为true后，管理器会在下一次Tick时移除并销毁它
        /// </summary>
        bool IsNeedDestroy { get; set; }

        void Tick(float deltaTimeInSecond);

        void FixedTick(float deltaTimeInSecond);

        void Destroy();
    }

    /// <summary>
    /// Declares no members; it only marks manager types.
    /// </summary>
    public interface IObjectManager
    {
    }
}
