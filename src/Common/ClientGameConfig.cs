/*
 * Hall, draw-card, story and world-map presentation values, shadow resource paths, default tank
 * ids and a few VIP limits. Values are public fields. The only logic is the computed hall camera
 * field of view.
 */
using System;
using System.Collections.Generic;
using LogUtility;

namespace com.bribevex.Common
{
    [Serializable]
    public class ClientGameConfig : JsonData
    {
        /// <summary>
        /// Always adds ten times ScreenRatioDiff to HallCameraFieldOfView. For example, 30 with a
        /// difference of 0.2 gives 32. Unlike BattleConfig.CameraAmendFieldOfView there is no
        /// over-scale check, and it is recomputed on each read.
        /// </summary>
        public float HallCameraAmendFieldOfView { get { return HallCameraFieldOfView + ManagerMediator.ScreenDevice.ScreenRatioDiff * 10; } }

        public float StageScrollViewContentExtraWidth;
        public float TankSpeedShaderValueRate;
        /// <summary>
        /// The twelve shadow paths cover base and turret, attack and defend, each at morning, noon
        /// and dusk, giving one path per combination.
        /// </summary>
        public string TankBaseAttackMorningShadowResourcePath;
        public string TankTurretAttackMorningShadowResourcePath;
        public string TankBaseAttackNoonShadowResourcePath;
        public string TankTurretAttackNoonShadowResourcePath;
        public string TankBaseAttackDuskShadowResourcePath;
        public string TankTurretAttackDuskShadowResourcePath;
        public string TankBaseDefendMorningShadowResourcePath;
        public string TankTurretDefendMorningShadowResourcePath;
        public string TankBaseDefendNoonShadowResourcePath;
        public string TankTurretDefendNoonShadowResourcePath;
        public string TankBaseDefendDuskShadowResourcePath;
        public string TankTurretDefendDuskShadowResourcePath;
        public int ArenaRankPosWidth;
        public int ArenaRankPosHight;
        public float BattleReportMinSendIntervalTime;
        public float ModelHeadHeightOffset;
        public bool EnableBeginnerGuide;
        public string LoginAndHallFlagPath;
        /// <summary>
        /// A fixed-size array, while the similar DefaultZhuanJingTankTemplateIds is a List.
        /// </summary>
        public int[] DefaultHallTankTemplateIds;
        public List<int> DefaultZhuanJingTankTemplateIds;
        public int DefaultTankJinJieLevel;
        public int DefaultShowQuataTiaTemplateId;
        public float HallCameraSwipeSpeedRate;
        public float HallCameraSwipeMoveTime;
        public float HallCameraFieldOfView;
        public float UITankMoveSpeed;
        public float HallTankAppearTime;
        public float HallTankMoveTime;
        public float DrawCardTankMoveTime;
        public float DrawCardTankMoveToStopPointTime;
        public float DrawCardTankStayTime;
        public float StoryOnePlayDelayTime;
        public float StoryOnePlayTime;
        public float StoryOnePlayStayTime;
        public float JiaoFeiRewardShowTime;
        public float TankArrayTankRotationSpeed;
        public float WorldMapZoomSensitivity;
        public int FirstBattlePlayRoundId;
        public int MingJiangBoxId;//100006_初级名将箱子ID
        public int GlodBoxKeyId;//3000012_金币钥匙
        public int SkipVipLimit; //背包跳过个数VIP等级限制
        public int ShiLianSkipVipLimit; //背包名将试炼VIP等级限制	
        public int RequestTickTime; //请求间隔	
    }
}
