/*
 * A quantity picker with buttons for ±1, ±10 and ±50. Every button change goes through the
 * CurrentCount setter, which keeps the count at least 1 and caps it when a maximum is set. The
 * setter then updates the label and fires the callback. Init stores the limits and the starting
 * value without clamping and sends one notification.
 */
using com.bribevex.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 计数器UI
    /// 功能：
    /// 1.设置最大值
    /// 2.改变计数器内容时回调通知
    /// </summary>
    public class UICountSelectorBig : AutoInjectUI
    {
        public delegate void MyonClickDelegate();
        private MyonClickDelegate _myonClickDelegate;
        /// <summary>
        /// Caps the change limit in Init, and also serves as the step of the two fifty buttons.
        /// </summary>
        private const int GlobalMaxCount = 50;

        [AutoUIInject]
        public Text Value;

        [AutoUIInject]
        public EventTriggerListener IncreaseOne;

        [AutoUIInject]
        public EventTriggerListener IncreaseTen;

        [AutoUIInject]
        public EventTriggerListener DecreaseOne;

        [AutoUIInject]
        public EventTriggerListener DecreaseTen;

        [AutoUIInject]
        public EventTriggerListener DecreaseFifty;

        [AutoUIInject]
        public EventTriggerListener IncreaseFifty;

        //计数器上限
        private int _maxCount;

        //更改计数器后的最大值
        private int _maxChangeCount;

        private int _currentCount;
        public int CurrentCount
        {
            get { return _currentCount; }
            set
            {
                _currentCount = value;
                if (_currentCount < 1)
                {
                    _currentCount = 1;
                }
                // A maxCount of 0 turns off the upper cap. Otherwise the cap is _maxChangeCount,
                // not _maxCount. For example, maxCount 100 and maxChangeCount 80 give a cap of 50,
                // so 45 plus 10 becomes 50.
                if (_maxCount != 0 && _currentCount > _maxChangeCount)
                {
                    // Math.Max keeps the count at 1 even when the cap is 0 or negative.
                    _currentCount = Math.Max(1, _maxChangeCount);
                }

                UpdateValue();
                if (_myonClickDelegate != null)
                {
                    _myonClickDelegate();
                }
            }
        }

        private void Start()
        {
            IncreaseOne.OnClickDelegate += (go, data) => { CurrentCount += 1; };
            IncreaseTen.OnClickDelegate += (go, data) => { CurrentCount += 10; };
            IncreaseFifty.OnClickDelegate += (go, data) => { CurrentCount += GlobalMaxCount; };
            DecreaseOne.OnClickDelegate += (go, data) => { CurrentCount -= 1; };
            DecreaseTen.OnClickDelegate += (go, data) => { CurrentCount -= 10; };
            DecreaseFifty.OnClickDelegate += (go, data) => { CurrentCount -= GlobalMaxCount; };
        }

        public void Init(int maxCount, int maxChangeCount, int defaultCount = 1, MyonClickDelegate myonClickDelegate = null)
        {
            // Written directly, so defaultCount is shown as given, even above the cap, until the
            // next button press.
            _currentCount = defaultCount;
            _maxCount = maxCount;
            // For example, a maxChangeCount of 80 is stored as 50, and 30 stays 30.
            _maxChangeCount = Math.Min(maxChangeCount, GlobalMaxCount);
            UpdateValue();
            if (myonClickDelegate != null)
            {
                myonClickDelegate();
            }
            _myonClickDelegate = myonClickDelegate;
        }

        private void UpdateValue()
        {
            Value.text = _currentCount.ToString();
        }
    }
}
