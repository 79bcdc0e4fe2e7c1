/*
 * Holds float timing values for UI effects as public fields on a JsonData subclass. It has no
 * logic and, unlike the neighbouring configs, no Serializable attribute.
 */
namespace com.bribevex.Common
{
    public class UIEffectConfig : JsonData
    {
        public float FuBenStageCombatSettlementFirstStarTime;
        public float FuBenStageCombatSettlementStarInterval;
        public float DanCiChouKaZiTankGlowFullScreenStartTime;
        public float DanCiChouKaZiTankBackGroundChangColorTime;
        public float DanChouBackGroundChangeColorTimeInterval;
        public float PlayJiZhuangXiangTime;
        public float PlayFullScreenTime;
        public float TankShowIntervalTime;
        public float NiuBiKaShowTime;
        public float HotAndRedTankShowIntervalTime;
        public float HotAndRedShowUITimeInterval;
    }
}
