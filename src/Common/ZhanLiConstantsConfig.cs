/*
 * Holds settings as public fields with no behaviour or validation. Every field is a float, so JSON
 * integers and fractions alike load into them. An absent key leaves 0f, not a neutral value such
 * as 1f, so a missing entry hands zero to whatever reads it.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// Keys must match the field names exactly under JsonUtility, and unknown keys are ignored
    /// without an error. Many names differ only slightly, such as the three TANK_NEW_STAR_*_XI_SHU
    /// fields and the paired *_QIANG_HUA_* and *_JING_LIAN_* fields. A typo in one key therefore
    /// leaves its field at zero rather than raising an error, and only checking the loaded values
    /// against the JSON shows it.
    /// </summary>
    public class ZhanLiConstantsConfig : JsonData
    {
        //坦克等级系数 
        public float TANK_LEVEL_XI_SHU;
        //坦克星级系数 
        public float TANK_STAR_XI_SHU;
        //坦克改造等级系数 
        public float TANK_GAI_ZAO_LEVEL_XI_SHU;
        //坦克改造天赋系数 
        public float TANK_GAI_ZAO_TIAN_FU_XI_SHU;
        //坦克基板系数 
        public float TANK_JI_BAN_XI_SHU;
        //坦克专精系数 
        public float TANK_ZHUAN_JING_XI_SHU;
        //装备强化等级系数 
        public float EQUIP_QIANG_HUA_LEVEL_XI_SHU;
        //装备精炼等级系数 
        public float EQUIP_JING_LIAN_LEVEL_XI_SHU;
        //装备强化大师系数 
        public float EQUIP_QIANG_HUA_DA_SHI_XI_SHU;
        //装备精炼大师系数 
        public float EQUIP_JING_LIAN_DA_SHI_XI_SHU;
        //勋章强化等级系数 
        public float XUN_ZHANG_QIANG_HUA_LEVEL_XI_SHU;
        //勋章精炼等级系数 
        public float XUN_ZHANG_JING_LIAN_LEVEL_XI_SHU;
        //勋章强化大师系数 
        public float XUN_ZHANG_QIANG_HUA_DA_SHI_XI_SHU;
        //勋章精炼大师系数 
        public float XUN_ZHANG_JING_LIAN_DA_SHI_XI_SHU;
        //乘员强化等级系数 
        public float CHENG_YUAN_QIANG_HUA_LEVEL_XI_SHU;
        //乘员技能系数 
        public float CHENG_YUAN_JI_NENG_XI_SHU;
        //乘员精炼等级系数 
        public float CHENG_YUAN_JING_LIAN_LEVEL_XI_SHU;
        //乘员套装加成系数 
        public float CHENG_YUAN_TAO_ZHUANG_JIA_CHENG_XI_SHU;
        //名将强花等级系数 
        public float MING_JIANG_QIANG_HUA_LEVEL_XI_SHU;
        //名将精炼等级系数 
        public float MING_JIANG_JING_LIAN_LEVEL_XI_SHU;
        //涂装强化等级系数 
        public float QUATATIA_QANG_HUA_LEVEL_XI_SHU;
        //科技等级系数 
        public float KE_JI_LEVEL_XI_SHU;
        //科技等级之数系数 
        public float KE_JI_LEVEL_ZHI_SHU_XI_SHU;
        //战公勋章等级系数 
        public float ZHAN_GONG_XUN_ZHANG_LEVEL_XI_SHU;
        //战公等级之数系数 
        public float ZHAN_GONG_LEVEL_ZHI_SHU_XI_SHU;
        //特技强化等级系数 
        public float TE_JI_QIANG_HUA_LEVEL_XI_SHU;
        //特技精炼等级系数 
        public float TE_JI_JING_LIAN_LEVEL_XI_SHU;
        //特技技能系数 
        public float TE_JI_JI_NENG_XI_SHU;
        //坦克新星星数系数 
        public float TANK_NEW_STAR_XING_SHU_XI_SHU;
        //坦克新星技数系数 
        public float TANK_NEW_STAR_JI_SHU_XI_SHU;
        //坦克新星点数系数 
        public float TANK_NEW_STAR_DIAN_SHU_XI_SHU;
    }
}
