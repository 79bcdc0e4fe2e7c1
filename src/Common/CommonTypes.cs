/*
 * Holds the shared enums of the Common namespace: GUID object types, scenes, day times, quality,
 * entrances and channels. It also holds a progress delegate and the CanBeNull marker attribute.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// GUID的类型位：GuidGenerator按值索引种子，所以值须从0连续
    /// </summary>
    public enum ObjectType
    {
        CountDown = 0,
        GroupId = 1,
        Observer = 2,
        TaskQueue = 3,
        Actor = 4,
    }

    /// <summary>
    /// 场景类型，scene表按成员名填写
    /// </summary>
    public enum SceneType
    {
        Login,
        Hall,
        Game,
        Combat,
        SceneLoader,
    }

    /// <summary>
    /// 场景时段，scene表按成员名填写
    /// </summary>
    public enum DayType
    {
        Noon,
    }

    /// <summary>
    /// 画面品质
    /// </summary>
    public enum QualityLevel
    {
    }

    /// <summary>
    /// 启动入口
    /// </summary>
    public enum Entrance
    {
        Game,
        /// <summary>
        /// ContextEntrance takes its Game and EditorBuilder values from these members, so changing
        /// them changes those too.
        /// </summary>
        EditorBuilder,
    }

    /// <summary>
    /// 渠道，值为channel表的行id，ClientConfig.Channel按成员名填写
    /// </summary>
    public enum Channel
    {
        Default = 1,
    }

    /// <summary>
    /// Called with the amount processed so far and the total size.
    /// </summary>
    public delegate void ProgressDelegate(long processSize, long size);

    /// <summary>
    /// 标明该字段或参数可以为null
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class CanBeNullAttribute : System.Attribute
    {
    }
}
