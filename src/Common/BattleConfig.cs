/*
 * Battle presentation tuning: audio source ranges, combat speed options, bullet and camera
 * timings, and boss template ids. Values are public fields set from outside. The only logic is the
 * icon parsing in CombatTimeScaleData and the screen-adjusted field of view.
 */
using LogUtility;
using System;

namespace com.bribevex.Common
{
    public class BattleConfig : JsonData
    {
        [Serializable]
        public class CombatTimeScaleData
        {
            public float TimeScale;
            /// <summary>
            /// The getter parses _iconString again on every read and overwrites _icon, so
            /// _iconString is what actually matters. Text that does not parse yields the enum's
            /// invalid value. The setter writes both fields so that the serialized string stays in
            /// step.
            /// </summary>
            public SpriteId Icon { get { _icon = StringUtils.ToEnum<SpriteId>(_iconString, TypeUtils.GetEnumInvalid<SpriteId>()); return _icon; } set { _icon = value; _iconString = value.ToString(); } }
            private SpriteId _icon = TypeUtils.GetEnumInvalid<SpriteId>();
            [UnityEngine.SerializeField]
            private string _iconString;
            public string ShowString;  
            public int RequiredHumanLevel;
            public int RequiredVipLevel;
        }

        public float AudioSouceSpatialBlend;
        public float AudioSouceMinDistance;
        public float AudioSouceMaxDistance;
        /// <summary>
        /// Each entry pairs a time scale with its icon, label and the human and VIP levels it
        /// requires.
        /// </summary>
        public CombatTimeScaleData[] CombatTimeScales;
        public float MingJiangCombatPlayTime;
        public float MingJiangCombatPlayOpenBackTime;
        public float TankHeadRightShowTimeAfterUpOfAttributeAndBuff;
        public float TankBuffShowTimeAfterDamageOfHit;
        public float TankBuffShowTimeAfterAction;
        public float DifferentTypeBuffShowIntervalTime;
        public float TejihpTriggerShowIntervalTime;
        public float TankRotateSpeedBeforeFire;
        public float NonTankRotateSpeedBeforeFire;
        public float ActionIntervalTime;
        public float SkillLiHuiDelayTime;
        public float SkillLiHuiDurationTime;
        public float BaoDouDurationTime;
        public float SPGBulletAppearTimeAfterFire;
        public float NonSPGBulletAppearTimeAfterFire;
        public float BossSPGBulletAppearTimeAfterFire;
        public string SPGBulletFlyCurvyPrefabResourcePath;
        public string NonSPGBulletFlyCurvyPrefabResourcePath;
        public float SPGBulletFlyDurationTime;
        public float NonSPGBulletFlyDurationTime;
        public float BulletKeepTimeAfterHit;
        public float SPGBulletKeepTimeAfterHit;
        public string BaoJiCameraShakeResourcePath;
        public float BaoJiCameraShakeTime;
        public int CameraMotionExcuteCountPerFrame;
        public float CameraBornFieldOfView;
        public float NonTeXieDelayTime;
        public float NonTeXieActionDelayTime;
        /// <summary>
        /// On over-scaled screens this returns CameraBornFieldOfView unchanged. Otherwise it adds
        /// ten times ScreenRatioDiff, so a base of 40 with a difference of 0.5 gives 45. It is
        /// recomputed on every read.
        /// </summary>
        public float CameraAmendFieldOfView { get { if (ManagerMediator.ScreenDevice.IsOverScale) { return CameraBornFieldOfView; } return CameraBornFieldOfView + ManagerMediator.ScreenDevice.ScreenRatioDiff * 10; } }
        public int BossTemplateId;
        public int WorldBossTemplateId;
        /// <summary>
        /// Holds several values, unlike the single distance field in BattleTeXieSPGConfig.
        /// </summary>
        public float[] DistanceFromSPGBulletFlyHighestPointToMuzzle;
        public float CombatStartPreBuffPlayTime;
    }
}
