/*
 * An empty JsonData subtype, registered in ConfigManager under "game_constants".
 */
namespace com.bribevex.Common
{
    public class GameConstantsConfig : JsonData
    {
    }
}
