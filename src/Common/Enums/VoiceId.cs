/*
 * Names the voice table rows that code refers to by id.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// voice表的行id，成员名为该行的VoiceId
    /// </summary>
    public enum VoiceId
    {
        XianYouWenHou = 1,
    }
}
