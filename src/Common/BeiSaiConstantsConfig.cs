/*
 * Holds integer settings as public fields, with no behaviour or validation. The code fixes no
 * unit, even for fields whose notes speak of seconds, so what each number means is settled only by
 * the code that reads it.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// Because the fields are public and writable, any holder of the loaded object can change these
    /// values. JSON keys must match the field names exactly, case included.
    /// </summary>
    public class BeiSaiConstantsConfig : JsonData
    {
        //海选总轮次数 
        public int HAI_XUAN_TOTAL_ROUND;
        //第一轮海选开始时间距离当天零点的秒数 
        public int HAI_XUAN_START_TIME;
        //海选轮次间隔的时间秒数 
        public int HAI_XUAN_ROUND_INTERVAL;
        //本服持续天数 
        public int BEI_SAI_DAYS;
        //海选每一轮赢一次奖的积分 
        public int HAI_XUAN_REWARD_POINT;
        //海选钻石押注的钻石数 
        public int HAI_XUAN_REWARD_GOLD;
        //海选输了钻石押注的钻石数 
        public int HAI_XUAN_LOSE_REWARD_GOLD;
        //自动报名的战队等级元素 
        public int HAI_XUAN_BAO_MING_LEVEL;
        //进入决赛时间 
        public int JIN_JI_START_TIME;
        //自动报名的VIP等级 
        public int ZI_DONG_BAO_MING_VIP_LEVEL;
        //玩家进入战队等级元素 
        public int HUMAN_BAO_MING_LEVEL;
        //海选排名的个数 
        public int HAI_XUAN_RANK_AMOUNT;
        //海选报名时，没有报名玩家用0个机器人占位 
        public int HAI_XUAN_BAO_MING_NO_ROBOT_AMOUNT;
        //海选阶段，玩家获胜一次，能得到的积分 
        public int HAI_XUAN_WIN_HAI_XUAN_POINT;
        //海选阶段，玩家得到的北赛积分 
        public int HAI_XUAN_WIN_BEI_SAI_POINT;
        //海选阶段，玩家一直不参加战斗，第几轮可以获胜，不再交战 
        public int HAI_XUAN_TO_JIN_JI_BATTLE_TIME;
        //本服竞技战斗的场景ID 
        public int JIN_JI_BATTLE_SCENE_ID;
        //本服竞技押注的硬货数量 
        public int JIN_JI_JING_CAI_BET_DIAMONG;
        //本服竞技竞猜胜利奖励的硬货 
        public int JIN_JI_JING_CAI_REWARD_DIAMONG;
        //每轮次竞猜的次数 
        public int JING_CAI_TIMES;
    }
}
