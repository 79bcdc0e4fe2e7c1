/*
 * Holds integer settings as public fields, registered in ConfigManager as "idiom_constants" and
 * copied into its IdiomConstantsConfig field during ReInit.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// JSON keys must match these mixed-case names exactly.
    /// </summary>
    public class IdiomConstantsConfig : JsonData
    {
        //General
        public int WordMaxLengthOfSide;
        public int WordSize;
        public int WordInterval;
        public int AnswarMaxLengthOfSide;
        public int AnswarSize;
        public int AnswarInterval;
        public int IdiomWordCount;
        public int MaxTiLiCount;
        public int LookVideoGetTiLiCount;
        public int EveryoneTiLiRecoverTime;
        public int EachFileLevelCount;
        public int MaxLevelCount;
        public int MaxTimesTurntableEveryDay;
        //TiaoZhan
        public int MaxTiaoZhanLevelCount;
        //XiuLian
        public int MaxXiuLianLevelCount;
    }
}
