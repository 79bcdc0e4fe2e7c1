/*
 * Holds constants as public int fields, plus two string fields, on a JsonData subclass with no
 * logic and no Serializable attribute. Nothing here checks any value's range, unit or consistency
 * with the others.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class ZhenYingConstantsConfig : JsonData
    {
        public int YUAN_SHUAI_XUAN_JU_NEED_JUN_TUAN_LEVEL;
        public int YUAN_SHUAI_XUAN_JU_BAO_MING_MAX_AMOUNT;
        public int YUAN_SHUAI_XUAN_JU_TOU_PIAO_WEI_WANG;
        public int JING_YING_JUN_TUAN_NEED_JUN_TUAN_LEVEL;
        public int DA_BEN_YING_DEFAULT_PAGE;
        public int ZHAN_YOU_DU_ZHAN_LING;
        public int TOU_ZI_DEFAULT_AMOUNT;
        public int BU_SHU_MAX;
        public int XUAN_YAN_MAX;
        public int ZHU_FANG_DEFAULT_AMOUNT;
        public int CHAI_FANG_DEFAULT_AMOUNT;
        public int ZHAN_YOU_DU_TOU_ZI_DAILY_MAX;
        public int ZHAN_YOU_DU_ZHU_FANG_DAILY_MAX;
        public int ZHAN_YOU_DU_CHAI_FANG_DAILY_MAX;
        public int ZHAN_YOU_DU_KUANG_LVE_DUO_DAILY_MAX;
        public int CENTER_CITY_OPEN_TIME;
        public int ZHEN_YING_ZHAN_PAI_DUI_MAX_AMOUNT;
        public int ZHEN_YING_ZHAN_CHU_ZHAN_MAX_AMOUNT;
        public int ZHEN_YING_ZHAN_RU_CHANG_TIME;
        public int ZHEN_YING_ZHAN_ZHAN_QIAN_ZHUN_BEI_TIME;
        public int ZHEN_YING_ZHAN_CHOU_BEI_TIME;
        public int ZHEN_YING_ZHAN_ZHAN_DOU_JIE_SUAN_TIME;
        public int ZHEN_YING_ZHAN_DEFAULT_LIAN_SHENG_TIME;
        public int JUN_TUAN_ZHAN_DEFAULT_LIAN_SHENG_TIME;
        public int ZHEN_YING_ZHAN_CAN_YU_REWARD;
        /// <summary>
        /// This scene id and DA_BEN_YING_BATTLE_SCENE_ID are separate fields and may hold different
        /// values.
        /// </summary>
        public int ZHEN_YING_ZHAN_BATTLE_SCENE_ID;
        public int JUN_TUAN_ZHAN_PAI_DUI_MAX_AMOUNT;
        public int JUN_TUAN_ZHAN_BAO_MING_END_HOUR;
        public int JUN_TUAN_ZHAN_CHOU_BEI_TIME;
        public int JUN_TUAN_ZHAN_RU_CHANG_TIME;
        public int JUN_TUAN_ZHAN_ZHAN_QIAN_ZHUN_BEI_TIME;
        public int JUN_TUAN_ZHAN_ZHAN_DOU_JIE_SUAN_TIME;
        /// <summary>
        /// These two values stay raw strings; their format is neither parsed nor checked in this
        /// class.
        /// </summary>
        public string JUN_TUAN_ZHAN_JIE_SHU_END_TIME;
        public string JUN_TUAN_ZHAN_CHONG_ZHI_START_TIME;
        public int JUN_TUAN_ZHAN_CHONG_ZHI_TIME_LENGTH;
        public int JUN_TUAN_ZHAN_CAN_YU_REWARD;
        public int DA_BEN_YING_ATTACK_WIN_WEI_WANG;
        public int DA_BEN_YING_ATTACK_LOST_WEI_WANG;
        public int DA_BEN_YING_LVE_DUO_COST_TI_LI;
        public int DA_BEN_YING_HUMAN_AMOUNT_ON_PAGE;
        public int DA_BEN_YING_BATTLE_SCENE_ID;
        public int DA_BEN_YING_LVE_DUO_ADD_EXP;
        public int KUANG_ZHAN_LVE_DUO_ADD_CHOU_HEN;
        public int KUANG_ZHAN_QIANG_ZHAN_ADD_CHOU_HEN;
        public int KUANG_ZHAN_DA_BAO_ADD_CHOU_HEN;
        /// <summary>
        /// A plain int; this class does not clamp the other CHOU_HEN values against it.
        /// </summary>
        public int CHOU_HEN_VALUE_MAX;
        public int TONG_MENG_KUANG_BUFF_VALUE;
        public int JU_DIAN_KUANG_AMOUNT;
        public int KUANG_BATTLE_COST_TI_LI;
        public int KUANG_BATTLE_ADD_EXP;
        public int KUANG_ZHAN_LING_TIME;
        public int KUANG_MORE_TIME_1_COST_DIAMOND;
        public int KUANG_MORE_TIME_2_COST_DIAMOND;
        public int KUANG_LVE_DUO_COST_TI_LI;
        public int ZHAN_YOU_DU_KUANG_LVE_DUO;
        public int KUANG_NO_BATTLE_TIME;
        public int BAO_KUANG_TIME;
        public int KUANG_LVE_DUO_ADD_EXP;
        public int KUANG_LVE_DUO_ADD_WEI_WANG;
        public int KUANG_LVE_DUO_PERIOD_RECOVER_SECOND;
        public int KUANG_LVE_DUO_MAX_POINT;
        public int RECOVER_KUANG_LVE_DUO_POINT_EVERY_TIME;
        public int JING_YING_JING_SAI_TIME_LENGTH;
    }


}
