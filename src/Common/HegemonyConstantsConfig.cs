/*
 * Holds settings as public int fields with no behaviour; an absent JSON key leaves its field at
 * zero.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// The field names are lowercase, so JSON keys read through JsonUtility must be lowercase too,
    /// because matching is exact and case-sensitive.
    /// </summary>
    public class HegemonyConstantsConfig : JsonData
    {
        //报名人数 
        public int lw_sign_up_num;
        //报名攻击方的战力限制 
        public int lw_sign_attack;
        //报名防守方的战力限制 
        public int lw_sign_defend;
        //进攻方最大人数限制 
        public int lw_attack_max;
        //防守方最大人数限制 
        public int lw_defend_max;
        //每组人数 
        public int lw_group_num;
        //英灵争霸基情给与进攻次数 
        public int lw_attack_first_num;
        //恢复上限 
        public int lw_attack_restore_max_num;
        //恢复1次进攻次数消耗的时间（秒） 
        public int lw_recovery_time;
        //刷新玩家所用数量 
        public int refresh_player_number;
        //刷新玩家需要消耗的钻石数量 
        public int refresh_player_diamond_cost;
        //最大连胜奖励 
        public int win_streak_max_number;
        //消耗钻石进行挑战的额度 
        public int lw_attack_once_cost_diamond_cost;
    }
}
