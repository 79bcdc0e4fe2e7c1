namespace com.bribevex.Common
{
    /// <summary>
    /// The explicit =0 initialisers match the default JsonUtility leaves for absent keys, so a
    /// missing constant reads as 0.
    /// </summary>
    public class BattleConstantsConfig : JsonData
    {
        /// <summary>
        /// 最大战斗回合数
        /// </summary>
        public int MAX_BATTLE_ROUNDS=0;

        /// <summary>
        /// 战报最大存储回合数
        /// </summary>
        public int MAX_BATTLE_RECORD_ROUNDS=0;

        /// <summary>
        /// 最大使用技能次数
        /// </summary>
        public int MAX_USING_SKILL_TIMES=0;

        /// <summary>
        /// 全局基础闪躲
        /// </summary>
        public int QUAN_JU_JI_CHU_SHAN_BI=0;

        /// <summary>
        /// 全局最大闪躲
        /// </summary>
        public int QUAN_JU_ZUI_DA_SHAN_BI=0;

        /// <summary>
        /// 全局未击穿伤害修正
        /// </summary>
        public int QUAN_JU_WEI_JI_CHUAN_SHANG_HAI_XIU_ZHENG=0;

        /// <summary>
        /// 全局基础暴击修正
        /// </summary>
        public int QUAN_JU_JI_CHU_BAO_JI=0;

        /// <summary>
        /// 全局暴击伤害修正系数
        /// </summary>
        public int QUAN_JU_BAO_JI_XIU_ZHENG_XI_SHU=0;

        /// <summary>
        /// 全局怒气删除修正系数
        /// </summary>
        public int NU_QI_QUAN_JU_XIU_ZHENG_XI_SHU=0;

        /// <summary>
        /// 标准怒气上限
        /// </summary>
        public int BIAO_ZHUN_NU_QI_SHANG_XIAN=0;

        /// <summary>
        /// 最大累计怒气值
        /// </summary>
        public int ZUI_DA_LEI_JI_NU_QI_ZHI=0;

        /// <summary>
        /// 全局伤害修正系数
        /// </summary>
        public int QUAN_JU_SHANG_HAI_XIU_ZHENG_XI_SHU=0;

        /// <summary>
        /// 全局穿甲伤害随机比例
        /// </summary>
        public int QUAN_JU_CHUAN_SHEN_SUI_JI_BI_LI=0;

        /// <summary>
        /// 全局装甲伤害随机比例
        /// </summary>
        public int QUAN_JU_ZHUANG_JIA_SUI_JI_BI_LI=0;

        /// <summary>
        /// 全局履带伤害等级
        /// </summary>
        public int QUAN_JU_LV_DAI_WEI_XIU_DENG_JI=0;

        /// <summary>
        /// 全局装甲伤害等级
        /// </summary>
        public int QUAN_JU_ZHUANG_JIA_WEI_XIU_DENG_JI=0;

        /// <summary>
        /// 全局炮管伤害等级
        /// </summary>
        public int QUAN_JU_PAO_GUAN_WEI_XIU_DENG_JI=0;

        /// <summary>
        /// 弹药架全局寻宝系数
        /// </summary>
        public int DAN_YAO_JIA_QUAN_JU_XUN_BAO_XI_SHU=0;

        /// <summary>
        /// 全局弹药架伤害等级
        /// </summary>
        public int QUAN_JU_DAN_YAO_JIA_WEI_XIU_DENG_JI=0;

        /// <summary>
        /// 全局炮塔伤害等级
        /// </summary>
        public int QUAN_JU_PAO_TA_WEI_XIU_DENG_JI=0;

        /// <summary>
        /// 全局火控伤害等级
        /// </summary>
        public int QUAN_JU_HUO_KONG_WEI_XIU_DENG_JI=0;

        /// <summary>
        /// 全局游向伤害等级
        /// </summary>
        public int QUAN_JU_YOU_XIANG_WEI_XIU_DENG_JI=0;
    }
}
