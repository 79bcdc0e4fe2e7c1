/*
 * Five effects, numbered 1 to 5; renaming a member changes the config key it looks up.
 */
namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// UIDynamicEffectConfig的条目名，成员名即配置的键
    /// </summary>
    public enum UIDynamicEffectName
    {
        Prompt = 1,
        QiPao = 2,
        ConsumeTiLi = 3,
        OpenDoor = 4,
        SmokePuff = 5,
    }
}
