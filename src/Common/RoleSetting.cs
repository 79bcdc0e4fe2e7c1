/*
 * Holds one role's saved progress as public fields on a JsonData subclass, with a nested
 * serializable record for each collected word group. Most fields start at their type defaults.
 * ServerId starts at -1 and LastLevelIsPass at true, and the list and dictionaries start empty
 * rather than null, so readers can use them without a null check.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public class RoleSetting : JsonData
    {
        /// <summary>
        /// -1 is the same value SystemSetting.GetDefaultServerID returns when the server list has
        /// no first server.
        /// </summary>
        public int ServerId = -1;

        public int Level;

        public int RandomLevel;
        
        public long RecoverTiLiEndTime;

        public int Gold;

        public int TiLi;

        public int HintCount;

        public int DeblockingCount;

        public bool FirstRedPacketIsGet;

        public ChatPrivateSerializableDictionary ChatPrivateDictionary = new ChatPrivateSerializableDictionary();

        public long LastTimeTurntable;

        //转盘分享奖励要走一个回调，因此先存好弹出id，
        //找一个统一入口弹出对应弹窗  ItemID_BOX.cs->ClickClose
        public int PromotePopupId;

        //转盘剩余次数，视频失败不扣次数，视频成功去掉一次次数，3次后消失
        public int RemainTimesTurntable;

        //新手引导是否出现这个是为了控制只出现一次，只用于限时免费道具，你可以自己看
        public bool BeginnerGuidFirstLevel;

        //新手引导是否出现这个是为了控制只出现一次，只用于限时免费道具，你可以自己看
        public bool BeginnerGuidFirstDeblocking;

        //新手引导是否出现这个是为了控制只出现一次，只用于提示，你可以自己看
        public bool BeginnerGuidFirstError;

        //新手引导是否出现这个是为了控制只出现一次，只用于提示，你可以自己看
        public bool BeginnerGuidFirstAnswer;


        //斗龙
        //玩家斗龙等级
        public int RoleLevel;

        
        //玩家道场等级（未用）
        public int HomeLevel;

        //玩家已进行扫荡次数
        public int XunXianTimes;

        //挑战等级
        public int TiaoZhanLevel;

        //上次挑战时间
        public long PreTiaoZhanTime;

        //挑战累计用时
        public long TiaoZhanUseTime;

        //挑战次数
        public int TiaoZhanTimes;

        //挑战提示次数
        public int TiaoZhanTiShiTimes;

        //修炼等级
        public int XiuLianLevel;

        //上次修炼时间
        public long PreXiuLianTime;

        //修炼次数
        public int XiuLianTimes;

        //修炼累计用时
        public int XiuLianUseTime;

        public int XiuLianRandomLevel;
        
        //新增龙珠页面上次关闭为血的一关
        public bool LastLevelIsPass = true;

        //记录淬炼界面棋子随机摆放使用过的下标
        public List<int> GodFriends = new List<int>();

        //点谷数据
        public IdiomDianGuCollectionSerializableDictionary IdiomDianGuDictionary =
            new IdiomDianGuCollectionSerializableDictionary();

     

        [Serializable]
        public class IdiomDianGuData
        {
            // 是否第一次获取
            public bool IsCollected;
            
            // 词语（isDuplicate为false时是上一个格子中点亮的字作为这个词的首位
            // isDuplicate为true是这个词重复出现xNum的次数
            // ---------其实并不是xNum的次数，而是id连起来的字符串，比如123就是这个词重复出现3次----------
            public List<int> WordNums = new List<int>();
            
            // 进入词库的时候，检查有没有可以更新的词语，第一次进去是true代表第一次获取点谷新增的字词
            public bool IsFirstGet = true;

            // 是否第一次获得奖励，用于弹出第一个奖励弹出飞出状态
            public bool IsFirstReward = true;

            /// <summary>
            /// The constructor keeps the caller's list itself, not a copy, so later changes to that
            /// list show up in WordNums. By default a new record counts as first-get and
            /// first-reward but not yet collected.
            /// </summary>
            public IdiomDianGuData(List<int> wordNums, bool isFirstGet = true, bool isCollected = false, bool isFirstReward = true)
            {
                WordNums = wordNums;
                IsFirstGet = isFirstGet;
                IsCollected = isCollected;
                IsFirstReward = isFirstReward;
            }
        }
    }
}
