/*
 * Holds settings as public int fields with no behaviour; every value comes straight from the
 * loaded JSON, with zero for any absent key.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// The code gives the many *_ALIVE_TIME fields no unit, and only the notes on
    /// FU_LI_FANG_SONG_ALIVE_TIME and ZHUAN_HUAN_ALIVE_TIME say minutes. Confirm the unit in the
    /// reading code before changing any of them.
    /// </summary>
    public class LimitTimeHuodongConstantsConfig : JsonData
    {
        //积分转盘每天免费抽取的次数 
        public int JI_FEN_ZHUAN_PAN_FREE_AMOUNT;
        //积分轮盘钻石抽取一次的价格 
        public int JI_FEN_ZHUAN_PAN_DIAMOND_AMOUNT;
        //积分转盘的持续时间 
        public int JI_FEN_ZHUAN_PAN_ALIVE_TIME;
        //福利放送的持续时间（分钟） 
        public int FU_LI_FANG_SONG_ALIVE_TIME;
        //连充豪礼的持续时间 
        public int LIAN_CHONG_HAO_LI_ALIVE_TIME;
        //连连冲豪礼奖励的物品ID 
        public int LIAN_CHONG_HAO_LI_GIVE_ID;
        //积分转盘圈3道具 
        public int JI_FEN_ZHUAN_PAN_3_ITEM_ID;
        //积分转盘圈4道具 
        public int JI_FEN_ZHUAN_PAN_4_ITEM_ID;
        //兑换的持续时间（分钟） 
        public int ZHUAN_HUAN_ALIVE_TIME;
        //迎财神的持续时间 
        public int WELCOME_CAI_SHEN_ALIVE_TIME;
        //单充回馈的持续时间 
        public int DAN_CHONG_HUI_KUI_ALIVE_TIME;
        //云游商人的持续时间 
        public int YUN_YOU_SHANG_REN_ALIVE_TIME;
        //云游优惠的持续时间 
        public int YUN_YOU_YOU_HUI_ALIVE_TIME;
        //积分兑换的持续时间 
        public int JI_FEN_DUI_HUAN_ALIVE_TIME;
        //充值放送的持续时间 
        public int CHONG_ZHI_FANG_SONG_ALIVE_TIME;
        //折扣的持续时间 
        public int ZHE_KOU_ALIVE_TIME;
        //神装的持续时间 
        public int SHEN_ZHUANG_ALIVE_TIME;
        //神装发奖的最低积分 
        public int SHEN_ZHUANG_FA_JIANG_MIN_POINT;
        //神装积分 
        public int SHEN_ZHUANG_JI_FEN;
    }
}
