/*
 * A quantity picker whose four buttons add or subtract a small or a large step. Every button
 * change goes through the CurrentCount setter, which clamps the value, refreshes the label and
 * fires the change callback. Init writes the button captions and the starting state directly,
 * without clamping. The label shows either current/max, or the count alone, coloured red once the
 * count reaches a threshold.
 */
using com.bribevex.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 计数器UI
    /// 通常用于购买东西时候的数量选择
    /// </summary>
    public class UICountSelector : AutoInjectUI
    {
        public delegate void MyonClickDelegate();

        private MyonClickDelegate _myonClickDelegate;

        [AutoUIInject]
        public Text Value;

        [AutoUIInject]
        public EventTriggerListener IncreaseSmall;

        [AutoUIInject]
        public EventTriggerListener IncreaseBig;

        [AutoUIInject]
        public EventTriggerListener DecreaseSmall;

        [AutoUIInject]
        public EventTriggerListener DecreaseBig;

        [AutoUIInject("IncreaseSmall/Text")]
        public Text IncreaseSmallText;

        [AutoUIInject("IncreaseBig/Text")]
        public Text IncreaseBigText;

        [AutoUIInject("DecreaseSmall/Text")]
        public Text DecreaseSmallText;

        [AutoUIInject("DecreaseBig/Text")]
        public Text DecreaseBigText;
        /// <summary>
        /// The step sizes are read both on click and when Init writes the captions. Set them before
        /// Init so the captions match the steps.
        /// </summary>
        public int SmallCount = 1;
        public int BigCount = 10;
        //购买物品的实际限制上限
        private int _maxCount;

        public int MaxCount
        {
            get { return _maxCount; }
            set
            {
                // This only refreshes the label. The current count is clamped against the new
                // maximum on its next assignment.
                _maxCount = value;
                UpdateValue();
            }
        }

        //是否设置最大值到显示数量栏真 假 是显示数量栏文本就是数量
        private bool _isShowMaxCoune;

        //当显示数量为该值时数量栏文本显示为红色
        private int _textChangeColorValue;

        private int _currentCount;
        public int CurrentCount
        {
            get { return _currentCount; }
            set
            {
                _currentCount = value;
                // Values below 1 fall back to the default count, not to 1. For example, with
                // default 1 and max 20, pressing minus 10 at count 3 gives -7, which becomes 1.
                if (_currentCount < 1)
                {
                    _currentCount = _defaultCount;
                }
                // Values over the maximum snap to it, but never below 1, so a maximum of 0 still
                // leaves a count of 1. For example, count 15 plus 10 with max 20 gives 20.
                if (_currentCount > _maxCount)
                {
                    _currentCount = Math.Max(1, _maxCount);
                }
                UpdateValue();
                // The callback fires on every assignment, even when clamping leaves the value the
                // same.
                if (_myonClickDelegate != null)
                {
                    _myonClickDelegate();
                }
            }
        }

        private int _defaultCount;
        /// <summary>
        /// Handlers are added with +=, so they stack if Start runs more than once. They go through
        /// the property so that clicks get clamping and the callback.
        /// </summary>
        private void Start()
        {
            IncreaseSmall.OnClickDelegate += (go, data) => { CurrentCount += SmallCount; };
            IncreaseBig.OnClickDelegate += (go, data) => { CurrentCount += BigCount; };
            DecreaseSmall.OnClickDelegate += (go, data) => { CurrentCount -= SmallCount; };
            DecreaseBig.OnClickDelegate += (go, data) => { CurrentCount -= BigCount; };
        }

        /// <summary>
        /// 初始化CountSelector
        /// </summary>
        /// <param name="maxCount">选择的数量上限</param>
        /// <param name="defaultCount">选择器的数量在初始化的时候默认为1</param>
        /// <param name="isShowMaxValue">当超出可购买上限的时候是否显示选择器上限而非选择器实际数量 默认显示</param>
        /// <param name="textChangeColorValue">当选择数量超出数值时候改变文本颜色</param>
        public void Init(int maxCount, int defaultCount = 1, MyonClickDelegate myonClickDelegate = null, bool isShowMaxValue = true, int textChangeColorValue = int.MaxValue)
        {
            IncreaseSmallText.text = ManagerMediator.TextDict.GetString(TextDictType.Plus, SmallCount.ToString());
            DecreaseSmallText.text = ManagerMediator.TextDict.GetString(TextDictType.Minus, SmallCount.ToString());
            IncreaseBigText.text = ManagerMediator.TextDict.GetString(TextDictType.Plus, BigCount.ToString());
            DecreaseBigText.text = ManagerMediator.TextDict.GetString(TextDictType.Minus, BigCount.ToString());

            _isShowMaxCoune = isShowMaxValue;
            _textChangeColorValue = textChangeColorValue;
            _defaultCount = defaultCount;
            // These fields are written directly, bypassing the setter. So defaultCount is not
            // clamped against maxCount, and the callback has to be invoked by hand below.
            _currentCount = _defaultCount;
            _maxCount = maxCount;
            UpdateValue();
            // The new callback is invoked once before it is stored, which gives the caller an
            // initial notification. Storing it replaces any earlier callback.
            if (myonClickDelegate != null)
            {
                myonClickDelegate();
            }
            _myonClickDelegate = myonClickDelegate;
        }

        /// <summary>
        /// 更新selector的值
        /// </summary>
        private void UpdateValue()
        {
            // The check uses <=. With a threshold of 5, a count of 5 is already red, while the
            // default int.MaxValue keeps the text white.
            string str = _textChangeColorValue <= _currentCount ? "#FF0000" : "#FFFFFF";
            string valueText = StringUtils.FormatColor(_currentCount.ToString(), str);
            // In max mode the plain current/max text is shown, and the colour is not applied.
            Value.text = _isShowMaxCoune ? StringUtils.LinkText(_currentCount, "/", _maxCount) : valueText;
        }
    }
}
