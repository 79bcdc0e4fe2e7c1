/*
 * Holds the data types for a progress bar with reward boxes, and sets the slider to current
 * divided by total. The array constructor of BoxProgressData copies the box array and raises Total
 * to at least the highest box requirement, so the bar spans every box threshold. Init reads only
 * Current and Total.
 */
using com.bribevex.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    public class UIBoxProgress : AutoInjectUI
    {
        public class BoxOpenData
        {
            //开启需求的量
            public int Requirement;

            //是否已经解锁
            public bool IsOpened;

            //是否只是展示，不显示效果，不可以打开
            public bool IsOnlyShow;

            public string ShowText;

            /// <summary>
            /// A box can open once the count reaches its requirement and it is not opened yet. For
            /// example, requirement 30 with 30 stars gives true; with 29 stars it gives false.
            /// </summary>
            public bool CanOpen(int currentStarCount)
            {
                return !IsOpened && currentStarCount >= Requirement;
            }
        }

        public class BoxProgressData
        {
            public int Total;

            public int Current;

            public BoxOpenData[] BoxesOpenData;

            public int MaxRequirement;

            public BoxProgressData(BoxOpenData[] boxsOpen, int current, int total = 0)
            {
                // With a null array, every field keeps its default, including Current, which then
                // stays 0 whatever was passed.
                if (boxsOpen == null) return;
                // Clone copies only the array. The BoxOpenData objects are still shared with the
                // caller.
                BoxesOpenData = boxsOpen.Clone() as BoxOpenData[];
                MaxRequirement = 0;
                foreach (var boxOpenData in boxsOpen)
                {
                    MaxRequirement = Math.Max(boxOpenData.Requirement, MaxRequirement);
                }
                Current = current;
                // For example, requirements 10, 20 and 30 with total 25 give MaxRequirement 30 and
                // Total 30.
                Total = System.Math.Max(total, MaxRequirement);
            }


            // 没有配置宝箱信息
            public BoxProgressData(int current, int total = 0)
            {
                Current = current;
                // MaxRequirement is still 0 here, so Total is the given total raised to at least
                // 0.
                Total = System.Math.Max(total, MaxRequirement);
            }
        }

        #region editor

        [HideInInspector]
        [SerializeField]
        StringSerializable2DArray _boxSpriteIds;

        [AutoUIInject(true)]
        public Slider Progress;
        [AutoUIInject]
        public UIContent BoxPanel;

        #endregion

        private BoxProgressData _boxProgressData;

        public void Init(UIBoxProgress.BoxProgressData boxProgressData)
        {
             // For example, Current 15 and Total 30 set the slider value to 0.5.
             Progress.value = MathUtils.SafeDivideFloat(boxProgressData.Current, boxProgressData.Total);
        }

        // 获取宝箱图标
        SpriteId GetBoxSpriteId(BoxProgressData boxProgressData, int elementIndex)
        {
            return TypeUtils.GetEnumInvalid<SpriteId>();
        }
    }
}
