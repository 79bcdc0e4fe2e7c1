/*
 * Holds settings as public fields with no behaviour. Every field is an int except
 * TEAM_CURE_COST_ZHAN_GONG_MODULUS_1, a float, so only that one keeps a fractional value. Several
 * names also appear in GongChengZhanConstantsConfig, such as TEAM_MAX_ENDURANCE and
 * SETTLE_TASK_PERIOD, but the two classes are separate objects, so a value set in one never
 * reaches the other.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// Under UnityEngine.JsonUtility each field matches a JSON key with exactly its name and case.
    /// The lowercase capturePoint, capturePeriod and controlPoint therefore need lowercase keys,
    /// DAMAGE_TANK_COST__ZHAN_GONG needs its double underscore, and an absent key leaves its field
    /// at zero. The code fixes no units: the notes mix seconds and minutes, so check the reading
    /// code before changing any period or time value.
    /// </summary>
    public class CrossTerritoryConstantsConfig : JsonData
    {
        //据点占领积分
        public int capturePoint;
        //据点占领周期
        public int capturePeriod;
        //据点控制积分（分钟）
        public int controlPoint;
        //大厅最大耐久度
        public int HALL_MAX_ENDURANCE;
        //车队最大耐久度
        public int TEAM_MAX_ENDURANCE;
        //空间初始级别
        public int SPACE_INITIAL_LEVEL;
        //空间级别上限
        public int SPACE_LEVEL_LIMIT;
        //活动周期
        public int ACTIVITY_PERIOD;
        //结算时间单位（秒）
        public int SETTLE_TIME_UNIT;
        //结算任务周期（分钟）
        public int SETTLE_TASK_PERIOD;
        //轻伤战车折旧值
        public int INGURED_TANK_COST_ZHAN_GONG;
        //重伤战车折旧值
        public int DAMAGE_TANK_COST__ZHAN_GONG;
        //轻伤战车修复时间
        public int INGURED_TANK_REPAIR_TIME;
        //重伤战车修复时间
        public int DAMAGE_TANK_REPAIR_TIME;
        //修理战车消耗时间
        public int TANK_REPAIR_TIME_COST;
        //每日可补充的战公
        public int ZHAN_GONG_DAILY_RECEIVE_NUM;
        //行军战斗胜负条件ID
        public int BATTLE_WIN_LOSE_CONDITION_ID;
        //海盗胜负条件ID
        public int PIRATE_WIN_LOSE_CONDITION_ID;
        //战斗周期（秒）
        public int BATTLE_PERIOD;
        //出征花费能量值
        public int MARCH_COST_ENERGY_NUMBER;
        //行军撤退折旧值
        public int MARCH_WITHDRAW_COST_ZHAN_GONG;
        //一点能量折算经验
        public int ONE_ENERGY_CONVERT_EXP;
        //车队受伤获得经验系数1
        public int TEAM_INGURED_GAIN_EXP_MODULUS_1;
        //车队受伤获得经验系数2
        public int TEAM_INGURED_GAIN_EXP_MODULUS_2;
        //车队修复折旧值系数1
        public float TEAM_CURE_COST_ZHAN_GONG_MODULUS_1;
        //车队修复折旧值系数2
        public int TEAM_CURE_COST_ZHAN_GONG_MODULUS_2;
        //车队修复时间系数1
        public int TEAM_CURE_COST_TIME_MODULUS_1;
        //车队修复时间系数2
        public int TEAM_CURE_COST_TIME_MODULUS_2;
        //车队修复所需最小间隔时间
        public int TEAM_CURE_MIN_INTERVAL_TIME;
        //海盗巡逻随机周期（秒）
        public int PIRATE_RANDOM_PERIOD;
        //农场结算周期
        public int FARM_SETTLE_PERIOD;
        //海盗思考周期
        public int FARM_PIRATE_THINK_PERIOD;
        //海盗出动机率
        public int FARM_PIRATE_RATE;
        //征收周期
        public int FARM_COLLECT_PERIOD;
        //NPC城复活所需据点控制积分
        public int NPC_RECOVER_POINT;
        //攻击城 防守方最少车辆数量
        public int ATTACK_CITY_MIN_ARMY_NUM;
        //攻击城 防守方车辆数量倍数
        public int ATTACK_CITY_DEFENDERS_MULTIPLE;
        //产资源 双倍概率
        public int PRODUCE_REGION_ADDITION;
        //产资源 基本概率
        public int PRODUCE_REGION_BASE_COUNT;
        //躲避保护周期
        public int FARM_AVOID_PERIOD;
        //农场保护周期
        public int FARM_PROTECTED_PERIOD;
        //躲避保护消耗战公
        public int FARM_AVOID_PERIOD_COST_ZHAN_GONG;
        //征收消耗能量
        public int FARM_COST_ENERGY_NUMBER;
        //远程搜寻消耗战公
        public int MASS_SEARCH_COST_ZHAN_GONG;
        //躲避伤害减少比率
        public int FARM_AVOID_DAMAGE_RATE;
        //资源点 最大占领数
        public int FARM_MAX_OCCUPY_NUM;
    }
}
