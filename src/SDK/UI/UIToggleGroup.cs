/*
 * Turns a set of child Toggles into a tab group. The tabs are driven by clicks on each toggle's
 * Background child, because Awake makes the Toggles themselves non-interactable. A click calls
 * Switch, which skips out-of-range or repeated indices and asks the optional pre-click function
 * for permission. OnToggle then sets every toggle's isOn, recolours the labels and passes the
 * chosen index to OnToggleDelegate. ToggleCount hides toggles beyond the count, and a flag array
 * records which tabs have been selected since the last reset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.bribevex.Common;
using System;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// UIToggleGroup
    /// Toggle的组合，脚本挂载在包含所有Toggle的GameObject上。
    /// </summary>
    public class UIToggleGroup : MonoBehaviour
    {
        /// <summary>
        /// 切换Toggle的时候的处理
        /// eventData 参考程序--OnToggle
        /// </summary>
        public delegate void ToggleDelegate(GameObject go, int eventData);

        /// <summary>
        /// 拖拽的时候生成 根据Toggles生成。
        /// </summary>
        [SerializeField]
        private Toggle[] _toggles;
        public Toggle[] Toggles { get { return _toggles; } }

        /// <summary>
        /// Built in Awake with one listener per toggle. It is null before Awake.
        /// </summary>
        private EventTriggerListener[] _togglesEventTriggerListeners;

        /// <summary>
        /// 标签名
        /// </summary>
        [SerializeField]
        public Text[] ToggleNames;

        /// <summary>
        /// 是否需要文本选中变色
        /// </summary>
        [SerializeField]
        private bool _isNameColorChange = false;

        [SerializeField]
        private Color _toggleOnNameColor = new Color(0.87f, 0.88f, 0.878f);

        [SerializeField]
        private Color _toggleOffNameColor = new Color(0.14f, 0.14f, 0.14f);

        [SerializeField]
        private Color _toggleOutlineColor = new Color(0.32f, 0.37f, 0.41f);

        private Func<int, bool> _clickPreFunc;
        /// <summary>
        /// 当前显示的页签的索引
        /// </summary>
        public int ToggleIndex = -1;

        /// <summary>
        /// 当toggle被打开的时候调用，提供参数toggle和当前toggle索引
        /// </summary>
        public ToggleDelegate OnToggleDelegate;

        /// <summary>
        /// Holds one flag per visible tab. OnToggle sets the flag of each tab it selects, and
        /// InitStateReset clears them all.
        /// </summary>
        private bool[] _isIniteds;

        public RectTransform RectTransform { get; private set; }

        public void InitStateReset()
        {
            // Sized by ToggleCount, not by the toggle array, so SetInitState and GetInitState turn
            // away indices at or beyond the visible count.
            _isIniteds = new bool[ToggleCount];
            for (int i = 0; i < _isIniteds.Length; i++)
            {
                _isIniteds[i] = false;
            }
        }

        public void SetInitState(int index, bool stage = true)
        {
            // An out-of-range index is logged and ignored rather than thrown.
            if (index < 0 || index >= _isIniteds.Length)
            {
                LogManager.LogError("index out rang ,index = ", index);
                return;
            }
            _isIniteds[index] = stage;
        }

        public bool GetInitState(int index)
        {
            if (index < 0 || index >= _isIniteds.Length)
            {
                LogManager.LogError("index out rang ,index = ", index);
                // An out-of-range index reads as not yet selected.
                return false;
            }
            return _isIniteds[index];
        }

        /// <summary>
        /// 初始化，根据页签名设置页签文本和ToggleCount
        /// </summary>
        public void Init(string[] toggleNames, Func<int, bool> clickPreFunc = null, int toggleIndex = -1)
        {
            _clickPreFunc = clickPreFunc;
            // ToggleCount is set while the old index is still in place. If the old index is past
            // the new count, the setter first switches to tab 0, which can notify the delegate
            // before the requested tab is applied.
            ToggleCount = toggleNames.Length;
            InitStateReset();
            ToggleIndex = toggleIndex;
            // Labels beyond the number of names keep their text, and null label slots are skipped.
            for (int i = 0; i < ToggleNames.Length; i++)
            {
                if (null == ToggleNames[i])
                {
                    continue;
                }
                if (i < ToggleCount)
                {
                    ToggleNames[i].text = toggleNames[i];
                }
            }

            // isFirst forces the switch even when the index is unchanged, so the delegate and
            // visuals run for the first tab. The default -1 is out of range and switches nothing.
            Switch(ToggleIndex, true);
        }

        /// <summary>
        /// 切换Toggle前提供一个处理接口
        /// 处理通过返回值决定是否可以切换
        /// </summary>
        /// <param name="clickPreFunc"> 处理在触发Toggle点击的处理之前 </param>
        /// <param name="toggleIndex"> 初始切换到的窗口Id </param>
        /// <param name="toggleCount"> 显示窗口的数量 </param>
        public UIToggleGroup Init(Func<int, bool> clickPreFunc, int toggleIndex = 0, int toggleCount = 0)
        {
            _clickPreFunc = clickPreFunc;
            ToggleIndex = toggleIndex;
            // A toggleCount of 0 means every toggle in the array.
            ToggleCount = toggleCount == 0 ? _toggles.Length : toggleCount;
            InitStateReset();
            Switch(ToggleIndex, true);
            return this;
        }

        public void SetClickPreFunc(Func<int, bool> clickPreFunc)
        {
            _clickPreFunc = clickPreFunc;
        }

        private int _toggleCount;
        public int ToggleCount
        {
            get { return _toggleCount; }
            private set
            {
                // A count larger than the array is capped to its length, without hiding toggles or
                // checking the index again. A null array leaves the count unchanged.
                if (_toggles == null || value > _toggles.Length)
                {
                    if (_toggles != null)
                    {
                        _toggleCount = _toggles.Length;
                    }
                    return;
                }
                _toggleCount = value;
                // If the current tab would be hidden, tab 0 is selected first. This goes through
                // the pre-click function and fires the delegate.
                if (ToggleIndex >= value)
                {
                    Switch(0, false);
                }
                for (int i = 0; i < _toggles.Length; i++)
                {
                    // For example, with 5 toggles and a count of 3, toggles 0–2 stay active and 3
                    // and 4 are hidden.
                    _toggles[i].gameObject.SetActiveSilent(i < value);
                }
            }
        }

        /// <summary>
        /// 切换Toggles的工具函数，让代码隔离UIToggleGroup逻辑
        /// <param name="isFirst"> 是否是初始化 </param>
        /// </summary>
        public void Switch(int toggleIndex, bool isFirst = false)
        {
            // Bounds are checked against the whole toggle array, not ToggleCount, so code can
            // still select a hidden tab. Choosing the current tab again does nothing unless
            // isFirst is set.
            if (toggleIndex < 0 || toggleIndex >= _toggles.Length || (toggleIndex == ToggleIndex && !isFirst))
            {
                return;
            }
            // The pre-click function can veto the switch. A false return leaves the previous tab
            // and index unchanged.
            if (_clickPreFunc != null && !_clickPreFunc(toggleIndex))
            {
                return;
            }
            ToggleIndex = toggleIndex;
            OnToggle(toggleIndex);
        }

        public void Awake()
        {
            RectTransform = gameObject.GetComponent<RectTransform>();
            if (_toggles == null)
            {
                return;
            }

            // Writes the backing field directly, so Awake neither triggers the setter's Switch nor
            // hides any toggles.
            _toggleCount = _toggles.Length;
            InitStateReset();
            _togglesEventTriggerListeners = new EventTriggerListener[_toggles.Length];
            for (int i = 0; i < _toggles.Length; i++)
            {
                // Toggles are made non-interactable so clicking a Toggle itself does not change
                // isOn. Only Background clicks routed through Switch do.
                _toggles[i].interactable = false;
                // Each toggle needs a direct child named Background, because Transform.Find
                // returns null when it is missing.
                _togglesEventTriggerListeners[i] = _toggles[i].transform.Find("Background").gameObject.TouchComponent<EventTriggerListener>();
                // The loop variable is copied so that each closure captures its own index.
                int index = i;
                // Assigned, not added, so this replaces any click handler already on that
                // listener.
                _togglesEventTriggerListeners[i].OnClickDelegate = (go, data) => { Switch(index); };
                if (_isNameColorChange && ToggleNames.Length > i)
                {
                    ToggleNames[i].color = _toggles[i].isOn ? _toggleOnNameColor : _toggleOffNameColor;
                    ToggleNames[i].GetComponent<Outline>().effectColor = _toggleOutlineColor;
                }
                // The toggle that is on in the scene sets the starting index, and the last one
                // wins if several are on. No delegate fires here.
                if (_toggles[i].isOn)
                {
                    ToggleIndex = i;
                }
            }
        }

        public void OnToggle(int toggleIndex)
        {
            for (int i = 0; i < _toggles.Length; i++)
            {
                if (toggleIndex == i)
                {
                    _toggles[i].isOn = true;
                    ToggleIndex = i;
                    // The delegate runs before SetInitState and before later toggles are turned
                    // off. So a handler calling GetInitState sees whether this tab had been
                    // selected before.
                    if (OnToggleDelegate != null)
                    {
                        OnToggleDelegate(_toggles[i].gameObject, i);
                    }
                    SetInitState(ToggleIndex);
                }
                else
                {
                    _toggles[i].isOn = false;
                }
                // Recolouring needs an Outline component on each label.
                if (_isNameColorChange && ToggleNames.Length > i)
                {
                    ToggleNames[i].color = _toggles[i].isOn ? _toggleOnNameColor : _toggleOffNameColor;
                    ToggleNames[i].GetComponent<Outline>().effectColor = _toggleOutlineColor;
                }
            }
        }

        public EventTriggerListener GetEventTriggerListener(int index)
        {
            // Returns null before Awake or for an out-of-range index.
            if (_togglesEventTriggerListeners == null || index < 0 || index >= _togglesEventTriggerListeners.Length)
            {
                return null;
            }

            return _togglesEventTriggerListeners[index];
        }
    }
}
