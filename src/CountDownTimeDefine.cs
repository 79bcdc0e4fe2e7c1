/// <summary>
/// Names the shared UI countdowns. CountDownTimeManager uses each member's ToString() as its key,
/// so renaming a member changes its key. The numeric values count on from the explicit 0, 1 and 2,
/// so inserting a member shifts the values after it.
/// </summary>
public class CountDownTimeDefine
{
    public enum CountDownType
    {
        // 战车賞寶
        DrawCardZiTank = 0,
        // 战车池抽抽抽
        DrawCardHotTankBatch=1,
        DrawCardHotTankFreeTimes=2,
        
        DrawCardRedTankBatch ,
        DrawCardRedTankFreeTimes ,
    
        HaoYouRecommendRefreshTimes ,
    
        HumanAutoRecoveryPropTiLi ,
        HumanAutoRecoveryPropNaiLi ,
        HumanAutoRecoveryPropTiaoZhanCiShu ,
    
    
        ZhanKuangInfo,
        OtherZhanKuangInfo ,
    
        NoBattleEndTime ,

        YouTianBox ,
    
        HallTankMove ,
        // 基地自动建造倒计时
        CenterCityAutoBuildTime ,
        
        XianShiZhuanHuan ,
        XianShiShenZhuang ,
        
        // 世界地图-阵营战倒计时
        WorldMapZhenYingZhanTime,
        // 世界地图-军团战倒计时
        WorldMapJunTuanZhanTime,
    }
}
