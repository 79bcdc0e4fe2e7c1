/*
 * An empty JsonData subtype that adds no fields or behaviour.
 */
namespace com.bribevex.Common
{
    public class BattleRecordToolConstantsConfig : JsonData
    {
    }
}
