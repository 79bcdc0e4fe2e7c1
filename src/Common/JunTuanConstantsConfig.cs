/*
 * Holds settings as public int fields with no behaviour or range checks. Each value is whatever
 * the loaded JSON supplies, or zero when its key is absent.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// The notes on the time fields mix seconds, minutes and days, while the code stores each one
    /// as a bare int.
    /// </summary>
    public class JunTuanConstantsConfig : JsonData
    {
        //创建军团需要花费的钻石数量 
        public int CREATE_JUN_TUAN_COST_DIAMOND;
        //退出军团多久之类不能加入新军团，秒数 
        public int CAN_NOT_JOIN_JUN_TUAN_TIME;
        //申请列表最大数量 
        public int JUN_TUAN_SHEN_QING_LIE_BIAO_MAX_AMOUNT;
        //玩家最大申请军团数量 
        public int PLAYER_SHEN_QING_JUN_TUAN_MAX_AMOUNT;
        //军团改名消耗的钻石数量 
        public int JUN_TUAN_RENAME_COST_DIAMOND;
        //军团公告写的最大长度 
        public int JUN_TUAN_KAI_CHU_MAX_AMOUNT;
        //军团副团长最大数量 
        public int FU_TUAN_ZHANG_MAX_AMOUNT;
        //军团精英最大数量 
        public int JING_YING_MAX_AMOUNT;
        //军团攻打关卡数量 
        public int JUN_TUAN_ATTACK_STAGE_COUNT;
        //修改密码的冷却时间（秒） 
        public int JUN_TUAN_RESET_PASSWORD_TIME;
        //副团长、精英掉线多久进入弹劾列表（分钟） 
        public int FU_TUAN_JING_YING_TAN_HE_OFFLINE_TIME;
        //成员掉线多久之类可以被弹劾（天） 
        public int MEMBER_TAN_HE_OFFLINE_TIME;
        //军团突击胜负条件的id 
        public int JUN_TUAN_STAGE_WIN_LOSE_ID;
    }
}
