/*
 * Defines UI identifiers, per-window configuration records and the bookkeeping for a window while
 * it loads. UIConfig stores UIData records keyed by the string form of a UIDefine.Name. Each
 * UIData keeps its settings as raw strings and parses them into enums on every property read,
 * falling back to a default when a string does not parse. UIDefine maps window names to view
 * types, and TypeNameDict is the reverse lookup, built on first use. UILoadState groups one
 * window's name, config record, view and resource loader, and its DoDispose tears the view down; a
 * separate enum lists red-point indicator identifiers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.bribevex.Common;
using com.bribevex.SDK;
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Holds only the red-point identifier enum and no state or behaviour.
    /// </summary>
    public class RedPointNameDefine
    {
        /// <summary>
        /// Every member has an explicit value, so reordering or inserting members leaves existing
        /// values unchanged. Adding a member without a value would silently take the previous
        /// member's value plus one.
        /// </summary>
        public enum RedPointNameType
        {
            ChouKaZhuJieMian = 1001,
            ChouKa2JiJieMianPuTong = 2001,
            ChouKa2JiJieMianRedCard = 2002,
            ChouKa3ZiKa = 3001,
            ChouKa3JinKa = 3002,
            ChouKa3HotKa = 3003,
            ChouKa3RedKa = 3004,
            ChouKaJinBox = 3005,
            ChouKaHotBox = 3096,
            ChouKaRedBox = 3097,

            ZhenRongZhuJieMian = 1002,
            ZhenRong1ChengYuanBtn = 32001,
            ZhenRong1ChengYuanKong1 = 42001,
            ZhenRong1ChengYuanKong1ZhuangBei = 50001,
            ZhenRong1ChengYuanKong1Change = 50002,
            ZhenRong1ChengYuanKong1JinJie = 50003,

            BagZhuJieMianRed = 1003,
            BagZhuJieMianNew = 1004,

            BagTankErJiJie = 2101,
            BagTankErJiJieNew = 2102,
            BagDaoJuErJiJie = 2103,
            BagDaoJuErJiJieNew = 2104,
            BagEquipErJiJie = 2105,
            BagEquipErJiJieNew = 2106,
            BagXunZhangErJiJie = 2107,
            BagXunZhangErJiJieNew = 2108,
            BagTuZhiErJiJie = 2109,
            BagTuZhiErJiJieNew = 2110,
            BagChengYuanErJiJie = 2111,
            BagChengYuanErJiJieNew = 2112,
            BagMingJiangErJiJie = 2113,
            BagMingJiangErJiJieNew = 2114,
            BagTeJiPopRedpoint = 2115,
            BagTeJiPopNew = 2116,


            /// <summary>
            /// The members carrying the label and new-item tags, 33001 through 33016, currently
            /// fill that range with no gap. A new bag category placed here must extend the range
            /// without leaving a hole.
            /// </summary>
            BagTeJiSuiPianBiaoQian = 33015,//场景显示，以下场景中显示的标签必须连续.

            BagTeJiInBagNew = 33016,

            BagTankNew = 33002,
            BagDaoJuNew = 33004,
            BagEquipNew = 33006,
            BagXunZhangNew = 33008,
            BagTuZhiNew = 33010,
            BagChengYuanNew = 33012,
            BagMingJiangNew = 33014,

            BagTankSuiPianBiaoQian = 33001,
            BagDaoJuSuiPianBiaoQian = 33003,
            BagEquipSuiPianBiaoQian = 33005,
            BagXunZhangSuiPianBiaoQian = 33007,
            BagTuZhiSuiPianBiaoQian = 33009,
            BagChengYuanSuiPianBiaoQian = 33011,
            BagMingJiangSuiPianBiaoQian = 33013,

            Email = 2114001,

            Mainshop = 1150,
            DuiHuanShop = 1151,
            ShopTank = 2115000,
            ShopEquipReward = 2115001,
            ShopShengWangReward = 2115002,
            ShopJunTuanReward = 2115003,
            ShopTuZhi = 2115004,
            ShopMingJiang = 2115005,
            ShopXingYun = 2115006,

            TankShiLian = 2101104,

            RenWuChengJiuZhuJieMian = 1005,
            RenWuBiaoQian = 2201,
            ChengJiuBiaoQian = 2202,

            TankDaShiFirst = 4008,
            TankDaShiSecond = 4020,
            
            HuoDongStatic = 1124,         
            HuoDongDynamic = 1120,
            
            HuiShou = 1130,

            KeJi = 1010,

			
			FuBen=1012,
            OtherFunction = 1140,

            ChatZhuJieMian = 1160,
            ChatSiLiaoBtn = 2116001,
            ChatJunTuanBtn = 2116002,
            ChatZhenYingBtn = 2116003,
            ChatSiLiaoCondition = 3116001,
            ChatSiLiaoChtFriendCondition = 31160010,
            ChatJunTuanCondition = 3116002,
            ChatZhenYingCondition = 3116003,

            WorldMain = 1170,
            ZhenYin = 2117000,
            YunBiao = 2117001,

            JiaLiNingMain = 1180,
            JiaLiNingZhenYing = 2118001,

            WorldListBtn = 2117002,
            ZhenYinCondition = 3117000,
            YunBiaoCondition = 3117001,
            JuDianTouZi = 3117002,
            JuDianChaiFang = 3117003,
            HuSongYaoQing = 3117004,


            TiaoZhanMain = 1011,

            QiangDiLaiXi = 2101105,
            QiangDiLaiXiShangHai = 310110501,
            QiangDiLaiXiCanYu = 310110502,

            ZhanGongMain = 1013,
            ZhanGongToggle = 2101301,
            ZhanGongCondition = 310130101,


            JinXiuMain = 1006,
            JinXiuMingJiang = 1014,
            MingJiangKong1 = 2101401,
            MingJiangKong1CanShangZhen = 310140101,
            MingJiangKong1CanExhangge=310140102,

            JiaoFei = 2101110,
            JiaoFeiQiYu = 3101111,
            JiaoFeiHasPaoDan = 3101112,
            JiaoFeiTreasureBox = 3101113,

            JingJiChang = 2101100,
            JingJiChangRemainAttackCount = 3101110,
            JingJiChangCanLingReward = 3101100,


            JunTuanMain = 1015,
            JunTuanBuild = 2101501,
            JunTuanBuildCondition = 310150101,
            JunTuanBuildBoxCondition = 310150102,


            JunTuanFuBen = 2101502,
            JunTuanFuBenConditon = 310150201,
            JunTuanFuBenBox1Conditon = 310150202,
            JunTuanFuBenBox2Conditon = 310150203,
            JunTuanShenQingList = 2101503,
            JunTuanShenQingBtnList = 310150301,


            EquipCanEquip = 41001,
            EquipCanChange = 41002,
            EquipCanShengJi = 41003,

            XunZhangCanEquip = 41013,
            XunZhangCanChange = 41014,
            XunZhangCanJingJie = 41015,
            EquipSlot1 = 31001,

   

            XunZhangSlot1 = 31005,
   

            Slot1TankShengJi = 400011,
            Slot1TankJinJie = 400017,
            GaiZao1Condition = 400023,
            Slot1TankShengXing = 400029,

            SlotTankShengJiToggle = 30011,
            SlotTankJinJieToggle = 30012,
            GaiZaoToggle = 30013,
            SlotTankShengXingToggle = 30014,
            Slot1Tank1 = 30001,
            Slot1Tank1Toggle = 2003,

            ZhuangJiaMonster = 2101101,
            JingYingFuBenMission = 2101200,
            PuTongFuBenMission = 2101201,
            RiChangFuBen = 2101202,
            RiChangFuBenChaoPiao = 3101202,
            RiChangFuBenJingYan = 3101203,
            RiChangFuBenZhanJi = 3101204,
            RiChangFuBenJingMiLingJian = 3101205,
            RiChangFuBenYouSeJinShu = 3101206,
            RiChangFuBenShuoMingShu = 3101207,
            RiChangFuBenXiYouGangCai = 3101208,
            DuoRenFuBen = 3101209,
            TankHuiShou = 2113000,
            BuJianShou=2113001,
            MingJiangShou=2113002,
            TuZhiShou=2113003,
            ChengYuanShou=2113004,
            PeiJianHeCheng=2113005,
            TeJiHuiShou=2113006,

            HaoYou = 2114002,
            HaoYouRequest = 3114003,
            HaoYouZengSongNaiLi = 3114002,
            RankingList=2114000,

            ShiZhanYanXi= 2101102,
            ShiZhanYanXiRemainChuZhengTimes=3101103,
            ShiZhanYanXiCanSaoDang=3101102,

            TankArrayKong1ZhuanJing=2009,
            DaShiTankArrayKong1 = 3016,
            DaShiTankArrayKong2 = 3017,
            DaShiTankArrayKong3 = 3018,
            DaShiTankArrayKong4 = 3019,
            DaShiTankArrayKong5 = 3020,
            DaShiTankArrayKong6 = 3021,

            //SKD
            DengJiLiBao = 3112000,
            BuJi = 3112001,
            MeiRiQianDao = 3112002,
            WuWanJinTiao = 3112003,
            ZhaoXianNaShi = 3112004,
            YueKa1 = 3112005,
            YueKa2 = 3112006,
            FuLiFangSong = 1121,
            JiFenZhuanPan1 = 3112008,
            JiFenZhuanPan2 = 3112009,
            XianShiZhuanHuan = 3112010,
            ChengZhangJiJin = 3112011,
            QuanMingFuLi = 3112012,
            FenXiangYouLi = 3112013,
            ShouChongDaLiBao = 3112014,
            HaoHuaQianDao = 3112015,
            XianShiShenZhuangMain = 1122,
            XianShiShenZhuang1 = 2112016, //只做开关展示
            XianShiShenZhuang2 = 2112017,//具体条目展示
            XingYunNvShenMain=1123,
            DanChongHuiKui = 3112018,
            XianShiZheKou = 3112019,
            YunYouShangRen1 = 3112020,
            YunYouShangRen2 = 3112021,
            LianChongHaoLi = 3112022,
            JiFenDuiHuan = 3112023,
            ZhouJiJin = 3112025,
            ChongZhiFangSong = 3112026,
            VipFuLiEveryDay = 3112027,
            VipFuLiWeekly = 3112028,
            TuanXiao = 3112029,

            DengJiLiBaoToggle = 2112000,
            BuJiToggle = 2112001,
            MeiRiQianDaoToggle = 2112002,
            WuWanJinTiaoToggle = 2112003,
            ZhaoXianNaShiToggle = 2112004,
            YueKaToggle = 2112005,
            FuLiFangSongToggle = 2112007, //点状
            JiFenZhuanPanToggle = 2112008,
            XianShiZhuanHuanToggle = 2112010,
            ChengZhangJiJinToggle = 2112011,
            QuanMingFuLiToggle = 2112012,
            FenXiangYouLiToggle = 2112013,
            ShouChongDaLiBaoToggle = 2112014,
            HaoHuaQianDaoToggle = 2112015,
            DanChongHuiKuiToggle = 2112018,
            XianShiZheKouToggle = 2112019,
            YunYouShangRenToggle = 2112020,
            LianChongHaoLiToggle = 2112022,
            JiFenDuiHuanToggle = 2112023,
            XingYunNvShenToggle= 2112024,
            ZhouJiJinToggle = 2112025,
            ChongZhiFangSongToggle = 2112026,
            VIPFuLi = 2112027,
            JunBeiJingSaiToggle = 2112028,
           
            ShopShenMi=2115007,
            ShopTeJi=2115008,

            ZhenRong1TeJiBtn=32101,
            ZhenRong1TeJi1 = 43001,
            ZhenRong1TeJi1ZhuangBei = 51001,
            ZhenRong1TeJi1Change = 51002,
            ZhenRong1TeJi1ShengJi = 51003,
            ZhenRong1TeJi1JinJie = 51004,


            FanJiZhan = 2101106,

            //跨服赛事
            RongYaoBeiSai=1180,
            RongYaoBeiSaiReward=2118001,
            RongYaoBeiSaiJingCaiTimes=2118002,
            RongYaoKuaFuSai=1181,
            RongYaoKuaFuSaiReward=2118101,
            RongYaoKuaFuSaiMoBai=1182,

            //巅峰之战主界面入口
            BossMaQiNuo=2119001,
        }
    }
    /// <summary>
    /// UI配置数据
    /// </summary>
    [System.Serializable]
    public class UIConfig : JsonData
    {
        /// <summary>
        /// Unity's serializer cannot store an open generic type, so this concrete subclass fixes
        /// the key and value types to string and UIData.
        /// </summary>
        [System.Serializable]
        public class UIDataSerializableDictionary : QuickSerializableSortedDictionary<string, UIData> { }

        /// <summary>
        /// The numeric value of each member is the cache time in seconds. For example, Cache30
        /// casts to 30. Delayed uses -1 as a marker rather than a duration.
        /// </summary>
        public enum CacheType
        {
            Cache0 = 0,         // 0秒.
            Cache1 = 1,         // 1秒.
            Cache30 = 30,       // 30秒.
            Cache999 = 999,     // 999秒.
            Delayed = -1,       // 关闭后下一帧销毁.
        }

        /// <summary>
        /// The member values are field-of-view angles in degrees, so casting to int gives the angle
        /// directly.
        /// </summary>
        public enum CameraFieldOfView
        {
            TelePhoto = 10,     // 长焦镜头.
            WideAngle = 45,     // 广角镜头.
        }
        
        [System.Serializable]
        public class UIData
        {
            /// <summary>
            /// Parsed by Id into a UIDefine.Name. UIConfig.Check expects this to equal the
            /// dictionary key exactly, compared ordinally.
            /// </summary>
            public string UIName;
            public float AutoHideTime;
            /// <summary>
            /// Parsed by the Type property into a UIDefine.OpenType.
            /// </summary>
            public string OpenOptionString;
            public string PrefabPath;
            public bool IsSortingLayerTypeCustom;
            public string SortingLayerTypeString;
            /// <summary>
            /// Parsed by UI3DCameraFieldOfView, so only strings naming a CameraFieldOfView member
            /// take effect.
            /// </summary>
            public string UI3DCameraFieldOfViewString;

            // 界面缓存管理.
            public string CacheTypeString;                  // 缓存类型.
            /// <summary>
            /// Uses the same unit as the CacheType values, which are seconds.
            /// </summary>
            public long ExtraCacheTime;                     // 额外增加缓存的时间.
            /// <summary>
            /// As a const, it belongs to the type, is not serialized per record and is the same for
            /// every window.
            /// </summary>
            public const long ExtraCacheTimePerOpen = 30;    // 每打开一次这个UI, 会额行地缓存加N秒.

            // 以下的功能和[界面缓存管理]的功能冲突.
            // 使用一个属性来控制界面的销毁是否和场景同步.
            // 首先切换场景. 然后销毁无用的成员变量. 如果场景没有切换, 则同一个界面又被使用, 则需要重新加载.
            // 这样, 场景中本来需要缓存的UI, 如果场景切换了就需要销毁了.
            public bool IsRecyleImmediatelyOnChangeScene;   // 场景切换时, 立刻销毁.

            /// <summary>
            /// Parses UIName again on every read rather than caching the result. An empty or
            /// unknown name yields the enum's invalid sentinel from TypeUtils rather than throwing,
            /// so callers must compare against that sentinel.
            /// </summary>
            public UIDefine.Name Id
            {
                get {
					return StringUtils.ToEnum<UIDefine.Name>(UIName, TypeUtils.GetEnumInvalid<UIDefine.Name>());
				}
            }

            /// <summary>
            /// Parses OpenOptionString on each read. An unparseable string gives the OpenType
            /// invalid sentinel, not FullScreen, even though FullScreen is 0.
            /// </summary>
            public UIDefine.OpenType Type
            {
                get {
                    return StringUtils.ToEnum<UIDefine.OpenType>(OpenOptionString, TypeUtils.GetEnumInvalid<UIDefine.OpenType>());
                }
            }
            /// <summary>
            /// Parses SortingLayerTypeString on each read and falls back to the invalid sentinel.
            /// IsSortingLayerTypeCustom is a separate flag that this property does not consult.
            /// </summary>
            public SortingLayerType SortingLayerType
            {
                get {
                    return StringUtils.ToEnum<SortingLayerType>(SortingLayerTypeString, TypeUtils.GetEnumInvalid<SortingLayerType>());
                }
            }
            /// <summary>
            /// Unlike the properties above, an unparseable string falls back to a real value,
            /// WideAngle (45), rather than an invalid sentinel.
            /// </summary>
            public CameraFieldOfView UI3DCameraFieldOfView
            {
                get {
                    return StringUtils.ToEnum<CameraFieldOfView>(UI3DCameraFieldOfViewString, UIConfig.CameraFieldOfView.WideAngle);
                }
            }
            /// <summary>
            /// An empty or unknown string falls back to Cache0, which casts to 0 seconds of
            /// caching.
            /// </summary>
            public CacheType CacheType
            {
                get {
                    return StringUtils.ToEnum<CacheType>(CacheTypeString, UIConfig.CacheType.Cache0);
                }
            }
            
        }

        /// <summary>
        /// The field is private but still serialized by Unity, and it is the only storage for all
        /// records. Count, Add, Remove, Foreach, Find and Check all work on it.
        /// </summary>
        [SerializeField]
        private UIDataSerializableDictionary _values = new UIDataSerializableDictionary();


		/// <summary>
		/// Counts stored records, including any with a null value or a bad key that Check would
		/// report.
		/// </summary>
		public int Count
        {
            get{
                return _values.Count;
            }
        }
		/// <summary>
		/// The key comes from the parsed Id, not from UIName directly. For example, a record whose
		/// UIName is "Login" is stored under "Login". A UIName that does not parse is stored under
		/// the invalid sentinel's name, so two such records would collide on the same key.
		/// </summary>
		public void Add(UIData value)
        {
            _values.Add(value.Id.ToString(), value);
        }

		/// <summary>
		/// Gives each Remove overload a distinct id for the IFix hotfix tooling. Both overloads end
		/// up removing by the same string key that Add uses.
		/// </summary>
		[IFix.Core.IDTag(0)]
        public void Remove(UIDefine.Name id)
        {
            _values.Remove(id.ToString());
        }
		/// <summary>
		/// Removes by the raw key. This is the only way to remove an entry whose key does not match
		/// any Name member.
		/// </summary>
		[IFix.Core.IDTag(1)]
		public void Remove(string idString)
			{
				_values.Remove(idString);
			}

		/// <summary>
		/// Visits entries in the sorted dictionary's key order. The callback returns true to keep
		/// going and false to stop early. For example, a callback that returns false on "Login"
		/// ends the loop before any later keys.
		/// </summary>
		public void Foreach(Func<string, UIData,bool> doAction)
        {
			foreach(KeyValuePair<string,UIData>pairs in _values){
				
				// Breaking here is the only early exit. A callback that always returns true visits
				// every entry.
				if (!doAction(pairs.Key, pairs.Value))
				{
					break;
				}
			}
        }
		/// <summary>
		/// Returns null and logs an error when no record exists, so every caller must check for
		/// null before using the result.
		/// </summary>
		public UIData Find(UIDefine.Name id){
            UIData uidata;
            // Looks up by id.ToString(), the same key form Add produced from UIData.Id.
            if (!this._values.TryGetValue(id.ToString(), out uidata))
            {
				LogManager.LogError("找不到配置",id);

                return null;
            }
            return uidata;
        }

        /// <summary>
        /// Only logs problems and never removes or repairs entries. Each entry is reported at most
        /// once, because each branch continues to the next entry.
        /// </summary>
        public void Check()
        {
            foreach (KeyValuePair<string, UIData> pair in _values)
            {
                // This test must come first. The key-only and value-only branches below assume the
                // other part is present; for example, the key branch reads pair.Value.UIName.
                if (string.IsNullOrEmpty(pair.Key) && null == pair.Value)
                {
                    LogManager.LogError("Null == Key && Null == Value");
                    continue;
                }
                // Here the value is known to be non-null, because the previous branch caught the
                // case where both key and value are missing.
                if (string.IsNullOrEmpty(pair.Key))
                {
                    LogManager.LogError("Null == Key : ", pair.Value.UIName);
                    continue;
                }
                if (null == pair.Value)
                {
                    LogManager.LogError("Null == Value : ", pair.Key);
                    continue;
                }
                // Ordinal comparison is case-sensitive. For example, key "Login" against UIName
                // "login" is reported as a mismatch.
                if (0 != String.Compare(pair.Key, pair.Value.UIName, StringComparison.Ordinal))
                {
                    LogManager.LogError("Key != Value : ", pair.Key, ", ", pair.Value.UIName);
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Holds the window name and open-mode enums and the static name-to-view-type tables, with no
    /// instances.
    /// </summary>
    public static class UIDefine
    {
        /// <summary>
        /// Only IdiomMain and the first three members have explicit values, and later members count
        /// up from IdiomMain = 3. For example, IdiomFillInTheBlank is 4 and AntiAddiction is 24.
        /// Inserting a member shifts every later value, while UIConfig keys, which use member
        /// names, are not affected.
        /// </summary>
        public enum Name
        {
            #region 默认界面.
            BeginnerGuide = 0,  // 新手引导.
            CreateHuman = 1,    // 创建角色.
            HallMain = 2,       // 大厅.
            #endregion

            #region 游戏-成语活动
            /// <summary>
            /// Anchors the implicit numbering of every member below at 3.
            /// </summary>
            IdiomMain = 3,
            IdiomFillInTheBlank,//成语填空.
            IdiomFillInTheBlankSuccess,//成语填空胜利.
            IdiomBuy,
            IdiomGetTiLi,
            IdiomRoleLevelUp,
            IdiomRoleInfo,
            IdiomGetSomethingSuccess,
            IdiomXianYouTuJian,
            IdiomXianYouInfo,
            IdiomXunXian,
            IdiomGetTiShi,
            IdiomTiaoZhan,
            IdiomTiaoZhanMain,
            IdiomXiuLian,
            IdiomXiuLianEnd,
            IdiomXiuLianExplain,
            IdiomActivity,
            IdiomDianGu,
            IdiomDianGuInfo,
            IdiomXiuLianCloseTiShi,

            #endregion

            #region 公共界面.
            /// <summary>
            /// Implicitly 24, being one past IdiomXiuLianCloseTiShi at 23.
            /// </summary>
            AntiAddiction,               // 防沉迷.
            RealNameAuthentication,      // 实名认证.
            LanguageSwitch,              // 语言切换.
            #endregion

            #region 模块登录.
            Login,                      // 登录主界面.
            LoginChooseServer,           // 登录选择服务器.
            #endregion

            #region MessageBox.
            MessageBox,                 // 消息框界面.
            MessageBox1,                // 消息框界面1.
            MessageBox2,                // 消息框界面2.
            MessageBox3,                // 消息框界面3.
            MessageTextBox,             // 消息框界面-带TextBox.
            MessageBoxBuy,              // 消息框界面-购买.
            MessageBoxConnection,       // 消息框界面-连接中.
            #endregion

            #region 游戏场景Loading UI
            SceneLoading,
            #endregion

            // EditorBuilder
            EditorBuilder,
        }
        /// <summary>
        /// Values are explicit, so UIData.Type parsing depends on the member names here and not on
        /// their order.
        /// </summary>
        public enum OpenType
        {
            FullScreen = 0,             // 全屏模式.
            PopUp = 1,                  // 小窗口.
            PassiveWaiting = 2,         // 被动等待服务器.
        }

        /// <summary>
        /// Maps a window name to its view class. Every entry shown pairs the type with a null
        /// GameObject. Some names, such as BeginnerGuide, HallMain, LanguageSwitch,
        /// LoginChooseServer and EditorBuilder, have no entry, so lookups for them must tolerate a
        /// miss.
        /// </summary>
        public static readonly IDictionary<Name, KeyValuePair<Type, GameObject>> NameDefineDict = new Dictionary<Name, KeyValuePair<Type, GameObject>>
        {
            {Name.IdiomMain, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomMainUIView),null) },
            {Name.IdiomFillInTheBlank, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomFillInTheBlankUIView),null) },
            {Name.IdiomFillInTheBlankSuccess, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomFillInTheBlankSuccessUIView),null) },
            {Name.IdiomBuy, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomBuyUIView),null) },
            {Name.IdiomGetTiLi, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomGetTiLiUIView),null) },
            {Name.IdiomGetSomethingSuccess, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomGetSomethingSuccessUIView),null) },
            {Name.IdiomRoleLevelUp, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomRoleLevelUpUIView),null) },
            {Name.IdiomRoleInfo, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomRoleInfoUIView),null) },
            {Name.IdiomXianYouTuJian, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomXianYouTuJianUIView),null) },
            {Name.IdiomXianYouInfo, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomXianYouInfoUIView),null) },
            {Name.IdiomXunXian, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomXunXianUIView),null) },
            {Name.IdiomTiaoZhan, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomTiaoZhanUIView),null) },
            {Name.IdiomTiaoZhanMain, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomTiaoZhanMainUIView),null) },
            {Name.IdiomGetTiShi, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomGetTiShiUIView),null) },
            {Name.IdiomXiuLian, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomXiuLianUIView),null) },
            {Name.IdiomXiuLianEnd, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomXiuLianEndUIView),null) },
            {Name.IdiomXiuLianExplain, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomXiuLianExplainUIView),null) },
            {Name.IdiomActivity, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomActivityUIView),null) },
            {Name.IdiomDianGu, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomDianGuUIView),null) },
            {Name.IdiomDianGuInfo, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomDianGuInfoUIView),null) },
            {Name.IdiomXiuLianCloseTiShi, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Idiom.IdiomXiuLianCloseTiShiUIView),null) },


            {Name.AntiAddiction, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Player.AntiAddictionUIView),null) },           
            {Name.RealNameAuthentication, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Player.RealNameAuthenticationUIView),null) },           

            {Name.Login, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Login.LoginUIView),null) },

            {Name.MessageBox, new KeyValuePair<Type, GameObject>(typeof(MessageBoxUIView),null) },
            {Name.MessageBox1, new KeyValuePair<Type, GameObject>(typeof(MessageBox1UIView),null) },
            {Name.MessageBox2, new KeyValuePair<Type, GameObject>(typeof(MessageBox2UIView),null) },
            {Name.MessageBox3, new KeyValuePair<Type, GameObject>(typeof(MessageBox3UIView),null) },
            
            {Name.MessageTextBox, new KeyValuePair<Type, GameObject>(typeof(MessageTextBoxUIView),null) },
            {Name.MessageBoxBuy, new KeyValuePair<Type, GameObject>(typeof(MessageBoxBuyUIView),null) },
            {Name.MessageBoxConnection, new KeyValuePair<Type, GameObject>(typeof(MessageBoxConnectionUIView),null) },

            {Name.SceneLoading, new KeyValuePair<Type, GameObject>(typeof(Context.Game.Scene.SceneLoadingUIView),null) },
        };
        /// <summary>
        /// Stays null until TypeNameDict is first read. After that it holds the reverse map for the
        /// rest of the process.
        /// </summary>
        static IDictionary<Type,Name>_typeNameDict;
        /// <summary>
        /// Builds the reverse map from view type to window name on first access and returns the
        /// same instance afterwards. Changes made to NameDefineDict after that first read are never
        /// reflected here.
        /// </summary>
        public static IDictionary<Type,Name> TypeNameDict{
            get{
                // Returns early once built, so the loop below runs only on the first call.
                if (null!=_typeNameDict) return _typeNameDict;
                _typeNameDict = new Dictionary<Type,Name>();
                foreach (var kvp in NameDefineDict)
                {
                    // When two names share a view type, the first one enumerated is kept and the
                    // later one is only logged, so that type maps to one name only.
                    if (_typeNameDict.ContainsKey(kvp.Value.Key))
                    {
                        LogManager.LogError(kvp.Value.Key);
                        continue;
                    }
                    // Each type appears at most once as a key, which the check above guarantees,
                    // so this Add cannot hit an existing key.
                    _typeNameDict.Add(kvp.Value.Key, kvp.Key);
                }
                return _typeNameDict;
            }
        }
    }

    

    /// <summary>
    /// Carries one window through loading. It pairs the requested name with its config record, the
    /// view once created and the loader that fetches its resources.
    /// </summary>
    public class UILoadState
    {
        public UIDefine.Name UIName;
        public UIConfig.UIData UIData;
        public UIView UIView;
        /// <summary>
        /// DoDispose does not touch the loader, so releasing it is left to whoever holds this
        /// state.
        /// </summary>
        public AbstractResourceLoader UIResourceLoader;

        /// <summary>
        /// Tears down only the view. The name, config record, loader and the UIView reference
        /// itself are left unchanged.
        /// </summary>
        public void DoDispose()
        {
            // The view may not exist yet when loading is cancelled early, so a null view makes
            // this a no-op.
            if (null == this.UIView) return;
            this.UIView.DestroyUI();  // 销毁UI的时候UI的Dispose也调用了.
        }
    }
}
