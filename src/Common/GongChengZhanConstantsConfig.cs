/*
 * Holds settings as public int fields with no behaviour or validation, so a zero from an absent
 * JSON key is passed on unchanged. It shares many field names with CrossTerritoryConstantsConfig,
 * such as HALL_MAX_ENDURANCE and BATTLE_WIN_LOSE_CONDITION_ID. Each class is loaded and held
 * separately, though, so editing one config leaves the other as it was.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// JSON keys must match the field names exactly, case included, so USE_gold_GARRISON_TIME and
    /// USE_gold_GARRISON_NUM need their mixed-case keys. The time fields carry no unit in code, and
    /// the notes give seconds, minutes and weeks for different ones, so read the consuming code
    /// before rescaling any of them.
    /// </summary>
    public class GongChengZhanConstantsConfig : JsonData
    {
        //单车支援旗上限
        public int ARMY_FLAG_MAX_NUM;
        //支援旗每固定小时回复1个
        public int ARMY_FLAG_PERIOD_RECOVER_SECOND;
        //每次间隔时间回复上限
        public int RECOVER_ARMY_FLAG_NUM_EVERY_TIME;
        //攻城战开战后几天固定不开启太空基地
        public int SERVER_OPEN_TIME_IGNORE_DAY;
        //车队最大耐久度
        public int TEAM_MAX_ENDURANCE;
        //大厅最大耐久度
        public int HALL_MAX_ENDURANCE;
        //战败后大厅调整时间
        public int HALL_REVIVE_ENDURANCE;
        //空间初始级别
        public int SPACE_INITIAL_LEVEL;
        //空间级别上限
        public int SPACE_LEVEL_LIMIT;
        //每级耐久度加成
        public int SPACE_UPGRADE_ADD_DURABLE;
        //据点攻击成功胜利积分
        public int BATTLE_WIN_INTEGRAL;
        //据点攻击失败胜利积分
        public int BATTLE_LOSE_INTEGRAL;
        //活动周期（周）
        public int ACTIVITY_PERIOD;
        //周结算
        public int SETTLE_TIME_UNIT;
        //结算任务周期（分钟）
        public int SETTLE_TASK_PERIOD;
        //轻伤战车折旧值
        public int INGURED_TANK_COST_SUPPLY;
        //重伤折旧
        public int DAMAGE_TANK_COST_SUPPLY;
        //轻伤战车修复时间
        public int INGURED_TANK_REPAIR_TIME;
        //重伤战车修复时间
        public int DAMAGE_TANK_REPAIR_TIME;
        //修理战车消耗时间
        public int TANK_REPAIR_TIME_COST;
        //补给初始数量
        public int SUPPLY_INITIAL_NUM;
        //补给每日领取数量
        public int SUPPLY_DAILY_RECEIVE_NUM;
        //耐久度修理基数
        public int PLAYER_REPAIR_ENDURANCE;
        //消耗消费点基数
        public int PLAYER_REPAIR_ENDURANCE_COST;
        //耐久度修理个数/钻石比例
        public int BUY_ARMY_FLAG_COST_DIAMOND;
        //排行榜长度
        public int PERSON_RANK_SIZE;
        //活动开始前多少时间不会被锁按活动NPC
        public int ACTIVITY_START_NOT_ATTACK_NPC_TIME;
        //每场活动内使用钻石抵挡攻击的次数
        public int USE_DIAMOND_GARRISON_TIME;
        //守卫所需消耗钻石额度
        public int USE_DIAMOND_GARRISON_NUM;
        //每场活动内使用金币抵挡攻击的次数
        public int USE_gold_GARRISON_TIME;
        //守卫所需消耗金币额度
        public int USE_gold_GARRISON_NUM;
        //攻占敌方太空基地所需补给
        public int OCCUPY_ENEMY_SPACE_COST_SUPPLY;
        //最后 X 分钟允许玩家发动攻击 
        public int ACTIVITY_BASE_ATTACK_LEFT_TIME;
        //X 分钟后 npc建筑连接
        public int ACTIVITY_BASE_ATTACK_REGION_CONNECT;
        //胜负条件判定id
        public int BATTLE_WIN_LOSE_CONDITION_ID;
        //车队出征消耗支援旗数量
        public int ATTACT_COST_ARMY_FLAG_NUM;
    }
}
