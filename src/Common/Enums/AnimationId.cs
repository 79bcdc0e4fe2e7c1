/*
 * Each value is an animation table row id, numbered from 1 without gaps.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// animation表的行id，成员名为该行的动作名
    /// </summary>
    public enum AnimationId
    {
        Stand = 1,
        Walk = 2,
        Stop = 3,
        Turn = 4,
        Walk_ZhuiJi = 5,
        DeathStand = 6,
        DeathWeak = 7,
        DeathStrong = 8,
    }
}
