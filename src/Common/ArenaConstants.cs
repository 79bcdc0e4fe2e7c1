/*
 * Holds arena tuning values as plain public fields, with no logic and no range checks of its own.
 * When UnityEngine.JsonUtility fills the object, as ConfigManager does for its registered types,
 * each field reads the JSON key with exactly its name, and an absent key leaves the field at zero.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// Renaming a field changes the JSON key it reads; ARENA_ROBOT_EQUIP_GROW_RATIO is the only
    /// float here.
    /// </summary>
    public class ArenaConstants : JsonData 
    {
        //竞技场机器人装备最大等级
        public int ARENA_ROBOT_EQUIP_MAX_LEVEL;
        //竞技场机器人装备最小等级
        public int ARENA_ROBOT_EQUIP_MIN_LEVEL;
        //竞技场机器人装备增长系数
        public float ARENA_ROBOT_EQUIP_GROW_RATIO;
        //竞技场每天免费次数
        public int ARENA_DAILY_ATTACK_TIMES;
        //装备强化公式里边的一个系数
        public int ARENA_EQUIP_QIANG_HUA_RATIO;
        //竞技场装备等级随LVL的变化幅度
        public int ARENA_EQUIP_LEVEL_AMEND;
        //竞技场买挑战次数的次数
        public int ARENA_BUY_ATTACK_COUNTS;
        //竞技场战斗场景ID
        public int ARENA_BATTLE_SCENE_ID;
        //竞技场战斗胜利掉落库ID
        public int ARENA_BATTLE_WIN_GIVE_RANDOM_ID;
        //竞技场战斗胜利基础金币奖励
        public int ARENA_BATTLE_WIN_BASIC_REWARD_GOLD;
        //竞技场战斗胜利奖励威望
        public int ARENA_BATTLE_WIN_REWARD_SHENG_WANG;
        //竞技场战斗奖励道具ID
        public int ARENA_BATTLE_REWARD_ITEM;
        //竞技场战斗胜利道具奖励数量
        public int ARENA_BATTLE_WIN_REWARD_ITEM_AMOUNT;
        //竞技场战斗失败道具奖励
        public int ARENA_BATTLE_LOSE_REWARD_ITEM_AMOUN;
        //竞技场战斗失败奖励威望
        public int ARENA_BATTLE_LOSE_REWARD_SHENG_WANG;
        //竞技场战斗重置次数
        public int ARENA_ATTACK_RESET_COUNT;
    }
}
