/*
 * Keeps a set of pooled child objects under a Content RectTransform, one per data index from 0 to
 * DataCount - 1, and tells callers through two signals when each child should show or drop its
 * data. Init creates the pool, wires the callbacks and starts one spawn coroutine per missing
 * index. Each finished spawn registers its element in ActiveElements. Assigning DataIndex on a
 * UIContentElement moves it, renames it and fires the init or destroy signal. A reset version
 * counter and an in-flight index set keep late or duplicate spawns out of the list, while the
 * scroll, centring and size hooks here return 0 or keep the current size.
 */
using com.bribevex.Common;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Wintellect.PowerCollections;
namespace com.bribevex.SDK.UI
{
    [DisallowMultipleComponent()]
    public class UIContent : MonoBehaviour
    {
        /// <summary>
        /// Number of data items; SetDataCount changes it and resizes the content, and both trimming
        /// and spawning work over indices 0 to DataCount - 1.
        /// </summary>
        protected int DataCount;

        /// <summary>
        /// When set, this replaces the default size update in SetUpdateContentSize entirely.
        /// </summary>
        public Action SetUpdateContentSizeAction;

        public RectTransform Content;

        public strange.extensions.signal.impl.Signal<GameObject, int> OnInitializeElementSignal = new strange.extensions.signal.impl.Signal<GameObject, int>();

        public strange.extensions.signal.impl.Signal<GameObject, int> OnDestroyElementSignal = new strange.extensions.signal.impl.Signal<GameObject, int>();

        /// <summary>
        /// Live elements in the order set by the insertion rules in CreateElementAsync; Refresh
        /// assumes list position equals data index minus CalcStartDataIndex.
        /// </summary>
        [HideInInspector()]
        public readonly List<UIContentElement> ActiveElements = new List<UIContentElement>();

        /// <summary>
        /// When either cut flag is set, each new element gets a mask through
        /// RectTransformHelper.SetElementMask.
        /// </summary>
        public bool IsFixCut;

        public bool IsDynamicCut;

        /// <summary>
        /// Passed to the first update call and to FucusCenter on a full Init; a negative value
        /// makes both update methods return without doing anything.
        /// </summary>
        public int FocusLineIndex;

        /// <summary>
        /// Optional position provider; without it every element is placed at Vector3.zero.
        /// </summary>
        Func<int, Vector3> GetElementLocalPositionFunc;

        private PrefabPool _elementPrefabPool;

        /// <summary>
        /// Data indices whose spawn coroutine is still running, so a second request for the same
        /// index exits at once.
        /// </summary>
        private readonly Set<int> _dataIndexs = new Set<int>();

        /// <summary>
        /// Reset increments this, and each spawn compares it with the value it saw at start so
        /// objects made for old data are discarded.
        /// </summary>
        private int _resetVersion;

        /// <summary>
        /// On a full Init, picks DelaySetUpdateRectElement instead of SetUpdateRectElement.
        /// </summary>
        public bool IsDelayShowOneByOne;

        [UnityEngine.Serialization.FormerlySerializedAs("AsynTimeInterval")]
        [SerializeField()]
        protected float DelayShowTime = 0;

        /// <summary>
        /// When true, AlignCenter runs right after the data count is set on a full Init.
        /// </summary>
        [SerializeField()]
        private bool _isAlignCenter;

        #region 暂停界面刷新, 比如 当界面关闭时， 背后界面，会自动触发滚动， 就会导致  界面已经显示， 却还在触发滚动刷新UI。
        public bool IsPause;

        public bool IsHiddenViewDelay = true;
        #endregion

        /// <summary>
        /// Does a full setup when forced, when no pool exists yet, or when the prefab path differs
        /// from the current pool's name. Otherwise it only updates the count, spawns missing
        /// elements from the current scroll index and re-sends the init callback to every live
        /// element.
        /// </summary>
        virtual public void Init(string elementPrefabResourcePath,
            int dataCount,
            Action< GameObject,  int> onInitializeElementAction,
            Action< GameObject,  int> onDestroyElementAction = null,
            Action setUpdateContentSizeAction = null,
            Func< int,  int> getElementIndexFunc = null,
            bool isNeedDestroyWhenDespawn = false,
            Func< int,  Vector3> getElementLocalPositionFunc = null,
            bool isReinit = false)
        {
            if (null == Content || string.IsNullOrEmpty(elementPrefabResourcePath))
            {
                //异常检测
                LogManager.LogError("异常:请检测<", gameObject.name, ">对象上UIWarpContent对应Content、elementPrefabResourcePath 是否存在值....", Content, "__", elementPrefabResourcePath);
                return;
            }

            var isReInit = isReinit || this._elementPrefabPool == null || !elementPrefabResourcePath.Equals(_elementPrefabPool.Name);

            if (isReInit)
            {
                // Reset drops all listeners and elements first, so the callbacks added below are
                // the only ones left.
                Reset();

                if (null != getElementLocalPositionFunc)
                {
                    GetElementLocalPositionFunc = getElementLocalPositionFunc;
                }
                SetUpdateContentSizeAction = setUpdateContentSizeAction;

                OnInitializeElementSignal.RemoveAllListeners();
                OnInitializeElementSignal.AddListener(onInitializeElementAction);

                // A null destroy callback leaves the destroy signal empty, since Reset has already
                // cleared it.
                if (null != onDestroyElementAction)
                {
                    OnDestroyElementSignal.RemoveAllListeners();
                    OnDestroyElementSignal.AddListener(onDestroyElementAction);
                }

                // AddChildAsync waits frame by frame while this pool is null, so no element can
                // spawn before this line.
                _elementPrefabPool = ManagerMediator.PrefabPoolManager.NewPrefabPool(elementPrefabResourcePath, null, null, null, isNeedDestroyWhenDespawn, -1, PrefabPoolManager.PrefabPriority.Medium, null);

                // After Reset the count is 0, so any positive count passes the early return in
                // SetDataCount and resizes the content.
                SetDataCount(dataCount);

                if (_isAlignCenter)
                {
                    AlignCenter();
                }

                if (IsDelayShowOneByOne)
                {
                    DelaySetUpdateRectElement(FocusLineIndex);
                }
                else
                {
                    SetUpdateRectElement(FocusLineIndex);
                }


                this.FucusCenter(FocusLineIndex);
            }
            else
            {
                SetDataCount(dataCount);

                SetUpdateRectElement(GetCurrentScrollDataIndex());

                // Existing elements keep their objects but get the init callback again so they
                // show current data.
                RefreshAll();
            }
        }


        /// <summary>
        /// Starts spawning from the current scroll index, then yields once per frame for as long as
        /// fewer than DataCount elements are active.
        /// </summary>
        public IEnumerator RefreshUIContent()
        {
            SetUpdateRectElement(GetCurrentScrollDataIndex());

            while (ActiveElements.Count < DataCount)
            {
                yield return null;
            }
        }

        virtual protected void AlignCenter()
        {
        }

        /// <summary>
        /// Only a positive count has any effect, and that effect is a content size update;
        /// DataCount and the elements stay as they are.
        /// </summary>
        virtual public void AddElements(int addDataCount = 1)
        {
            if (addDataCount <= 0)
            {
                return;
            }

            SetUpdateContentSize();
        }

        virtual protected void FucusCenter(int lineIndex)
        {
        }

        virtual protected int GetCurrentScrollDataIndex()
        {
            return 0;
        }

        /// <summary>
        /// Listeners are removed before DataIndex is set to -1, so clearing elements here fires no
        /// destroy callback.
        /// </summary>
        virtual public void Reset()
        {
            OnInitializeElementSignal.RemoveAllListeners();
            OnDestroyElementSignal.RemoveAllListeners();

            ActiveElements.ForEach((item) =>
            {
                if (null != item)
                {
                    item.DataIndex = -1;
                    _elementPrefabPool.Despawn(item.gameObject);
                }
            });

            ActiveElements.Clear();

            DataCount = 0;

            // The new version makes spawns still in flight despawn their objects instead of
            // registering them, and clearing the set lets the same indices be requested again.
            _resetVersion++;
            _dataIndexs.Clear();
        }

        /// <summary>
        /// Sends the destroy callback for every live element without despawning or removing any.
        /// </summary>
        public void OnDestroyAllElements()
        {
            foreach (var item in ActiveElements)
            {
                OnDestroyElementSignal.Dispatch(item.gameObject, item.DataIndex);
            }
        }

        /// <summary>
        /// Unity teardown: returns live elements to the pool, tolerating a null pool, then deletes
        /// the pool itself.
        /// </summary>
        void OnDestroy()
        {
            ActiveElements.ForEach((item) =>
            {
                if (null != item)
                {
                    item.DataIndex = -1;
                    _elementPrefabPool?.Despawn(item.gameObject);
                }
            });

            ManagerMediator.PrefabPoolManager.DeletePrefabPool(_elementPrefabPool);
            _elementPrefabPool = null;
        }

        public void RefreshAll()
        {
            foreach (var item in ActiveElements)
            {
                OnInitializeElementSignal.Dispatch(item.gameObject, item.DataIndex);
            }
        }

        /// <summary>
        /// Maps the data index to a list position by subtracting CalcStartDataIndex; with start 0
        /// and five live elements, index 2 reaches ActiveElements[2] and index 5 is ignored.
        /// </summary>
        virtual public void Refresh(int dataIndex)
        {
            int startDataIndex = CalcStartDataIndex();
            if (dataIndex < startDataIndex || dataIndex - startDataIndex >= ActiveElements.Count)
            {
                return;
            }

            OnInitializeElementSignal.Dispatch(ActiveElements[dataIndex - startDataIndex].gameObject, dataIndex);
        }

        /// <summary>
        /// Linear search over live elements; returns null when nothing matches, including for an
        /// index whose spawn is still in flight.
        /// </summary>
        virtual public UIContentElement GetByDataIndex(int dataIndex)
        {
            if (null == ActiveElements || ActiveElements.Count <= 0)
                return null;

            for (int i = 0; i < ActiveElements.Count; i++)
            {
                if (ActiveElements[i].DataIndex == dataIndex)
                {
                    return ActiveElements[i];
                }
            }

            return null;
        }

        protected bool IsExistDataByDataIndex(int dataIndex)
        {
            return null != GetByDataIndex(dataIndex);
        }

        virtual public Vector3 GetLocalPositionByDataIndex(int dataIndex)
        {
            if (null != GetElementLocalPositionFunc)
            {
                return GetElementLocalPositionFunc(dataIndex);
            }
            return Vector3.zero;
        }

        protected void SetDataCount(int count)
        {
            if (DataCount == count)
            {
                return;
            }

            DataCount = count;

            SetUpdateContentSize();
        }

        virtual protected int CalcStartDataIndex()
        {
            return 0;
        }

        virtual protected int CalcEndDataIndex()
        {
            return 0;
        }

        /// <summary>
        /// Starts one spawn per index from 0 to DataCount - 1 without checking existing elements;
        /// only spawns still in flight are filtered out, inside CreateElementAsync.
        /// </summary>
        virtual protected void DelaySetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            for (int dataIndex = 0; dataIndex < DataCount; dataIndex++)
            {
                if (dataIndex >= DataCount)
                {
                    continue;
                }
                ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(dataIndex));
            }
        }

        virtual protected void SetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            // Trims surplus elements from the list's end: with 5 active and DataCount 3, max is 2,
            // start 3 and end 4, so positions 4 then 3 go; with 2 active, start is 2 and end 1, so
            // nothing is removed.
            int max = Math.Max(ActiveElements.Count - DataCount, 0);
            int start = ActiveElements.Count - max;
            int end = ActiveElements.Count - 1;

            ElementRemove(start, end);


            // Spawns finish in later frames, so ActiveElements may still be short when this method
            // returns.
            for (int dataIndex = 0; dataIndex < DataCount; dataIndex++)
            {
                if (IsExistDataByDataIndex(dataIndex))
                {
                    continue;
                }

                ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(dataIndex));
            }
        }

        /// <summary>
        /// Polls once per frame until every index in the start-to-end range below DataCount has an
        /// element with a Transform; with the base start and end of 0 the range is empty and it
        /// ends on the first pass.
        /// </summary>
        virtual public IEnumerator WaitForSetUpdateRectElementAsync()
        {
            int startDataIndex = CalcStartDataIndex();
            int endDataIndex = CalcEndDataIndex();

            while (true)
            {
                bool isOK = true;
                for (int dataIndex = startDataIndex; dataIndex < endDataIndex; dataIndex++)
                {
                    if (dataIndex >= DataCount)
                    {
                        continue;
                    }
                    var element = GetByDataIndex(dataIndex);

                    if (null != element && null != element.Transform)
                        continue;

                    isOK = false;
                    break;
                }

                if (isOK)
                    break;
                else
                    yield return null;
            }
        }

        /// <summary>
        /// The in-flight check and mark both happen before the first yield, so two calls for the
        /// same index in one frame spawn only once.
        /// </summary>
        virtual protected IEnumerator CreateElementAsync(int dataIndex, Action<UIContentElement> completeAction = null)
        {
            if (_dataIndexs.Contains(dataIndex))
            {
                yield break;
            }

            _dataIndexs.Add(dataIndex);
            var version = _resetVersion;
            // Capturing the pool lets a late object go back to the pool it came from even after
            // Init has replaced it.
            var pool = _elementPrefabPool;

            GameObject child = null;
            yield return AddChildAsync(Content, (go) => child = go);

            // A spawn started before the last Reset is returned to the pool and not registered.
            if (version != _resetVersion)
            {
                if (null != child)
                {
                    (pool ?? _elementPrefabPool)?.Despawn(child);
                }
                yield break;
            }

            // child stays null when the parent was null or the pool returned nothing; the
            // in-flight mark then stays, so later requests for this index are skipped until Reset
            // clears the set.
            if (null == child)
            {
                LogManager.LogError("添加元素失败");
                yield break;
            }

            var element = child.GetComponent<UIContentElement>() ?? AutoInjectUI.TouchAutoInjectUI<UIContentElement>(child);

            // WrapContent must be set before DataIndex, because the DataIndex setter only
            // positions the element and fires the init callback once it has a content reference.
            element.WrapContent = this;
            element.DataIndex = dataIndex;

            if (IsFixCut || IsDynamicCut)
            {
                RectTransformHelper.SetElementMask(element.gameObject, true);
            }

            // Only the first two slots are checked. An index below the first goes to the front,
            // one between the first and second goes to slot 1 right after the first sibling, and
            // anything else is appended. With [3, 5], index 1 goes to slot 0 and 4 to slot 1.
            if (ActiveElements.Count > 0 && element.DataIndex < ActiveElements[0].DataIndex)
            {
                ActiveElements.Insert(0, element);
                element.RectTransform.transform.SetAsFirstSibling();
            }
            else if (ActiveElements.Count > 1 && element.DataIndex >= ActiveElements[0].DataIndex && element.DataIndex < ActiveElements[1].DataIndex)
            {
                ActiveElements.Insert(1, element);
                element.RectTransform.transform.SetSiblingIndex(ActiveElements[0].transform.GetSiblingIndex() + 1);
            }
            else
            {
                ActiveElements.Add(element);
            }
            // The mark is cleared only after registration, so from here on IsExistDataByDataIndex
            // takes over the duplicate check.
            _dataIndexs.Remove(dataIndex);
            completeAction?.Invoke(element);
        }

        /// <summary>
        /// The arguments are list positions, not data indices; walking from the end keeps the
        /// remaining positions valid while items are removed.
        /// </summary>
        virtual protected void ElementRemove(int startDataIndex, int endDataIndex)
        {
            for (int elementIndex = endDataIndex; elementIndex >= startDataIndex; elementIndex--)
            {
                DeleteElement(elementIndex);
            }
        }

        /// <summary>
        /// Setting DataIndex to -1 fires the destroy callback through the element's setter before
        /// the object goes back to the pool.
        /// </summary>
        virtual protected void DeleteElement(int elementIndex)
        {
            if (elementIndex < 0 || elementIndex >= ActiveElements.Count)
            {
                return;
            }

            UIContentElement element = ActiveElements[elementIndex];
            element.DataIndex = -1;

            _elementPrefabPool.Despawn(element.gameObject);
            ActiveElements.Remove(element);
        }

        /// <summary>
        /// The default path writes GetContentSize back to sizeDelta; here that is the current size,
        /// so nothing changes unless GetContentSize is overridden.
        /// </summary>
        virtual protected void SetUpdateContentSize()
        {
            if (null != SetUpdateContentSizeAction)
            {
                SetUpdateContentSizeAction();
                return;
            }

            Content.sizeDelta = GetContentSize();
        }

        virtual protected Vector2 GetContentSize()
        {
            return Content.sizeDelta;
        }

        /// <summary>
        /// completeAction is called only with a non-null object, after its layer is set to match
        /// the parent's.
        /// </summary>
        protected IEnumerator AddChildAsync(Transform parent, Action<GameObject> completeAction)
        {
            if (null == parent)
            {
                LogManager.LogError("异常。UIWarpContent.cs addChild(goPrefab = null  || parent = null)");
                yield break;
            }

            while (_elementPrefabPool == null)
            {
                yield return null;
            }

            yield return _elementPrefabPool.SpawnAsync(false, parent, (go) =>
            {
                if (null == go)
                {
                    LogManager.LogError("异常。UIWarpContent.cs addChild(goPrefab = null  || parent = null)");
                    return;
                }

                go.layer = parent.gameObject.layer;

                completeAction(go);
            });
        }

        /// <summary>
        /// Public removal by list position; unlike DeleteElement it scales the object to zero
        /// first, and because it is not virtual, overrides of DeleteElement do not apply.
        /// </summary>
        public void DeleteElementByIndex(int elementIndex)
        {
            if (elementIndex < 0 || elementIndex >= ActiveElements.Count)
            {
                return;
            }

            UIContentElement element = ActiveElements[elementIndex];
            element.transform.localScale = new Vector3(0, 0, 0);
            element.DataIndex = -1;

            _elementPrefabPool.Despawn(element.gameObject);
            ActiveElements.Remove(element);
        }
    }

    [DisallowMultipleComponent()]
    public class UIContentElement : AutoInjectUI
    {
        [SerializeField()]
        private int _dataIndex;
        /// <summary>
        /// Set by UIContent before DataIndex; while it is null, assigning DataIndex only stores the
        /// value.
        /// </summary>
        private UIContent _wrapContent;
        /// <summary>
        /// DataIndex 是从 0 开始
        /// </summary>
        public int DataIndex
        {
            get { return _dataIndex; }
            // Each assignment repositions, renames and silently activates the object, then sends
            // the init signal for 0 or more and the destroy signal for negatives. Names are padded
            // by one leading zero below 10: 7 gives "07", 12 gives "12", and -1 gives "0-1".
            set
            {
                _dataIndex = value;

                if (_wrapContent == null)
                    return;

                transform.localPosition = _wrapContent.GetLocalPositionByDataIndex(_dataIndex);
                gameObject.name = _dataIndex < 10 ? "0" + _dataIndex : string.Empty + _dataIndex;
                GameObjectHelper.SetActiveSilent(gameObject, true);
                if (_dataIndex >= 0)
                {
                    _wrapContent.OnInitializeElementSignal.Dispatch(gameObject, _dataIndex);
                }
                else
                {
                    _wrapContent.OnDestroyElementSignal.Dispatch(gameObject, _dataIndex);
                }
            }
        }
        private void OnDestroy()
        {
            // Dropping the reference means later DataIndex assignments only store the value.
            _wrapContent = null;
        }
        public UIContent WrapContent
        {
            set
            {
                _wrapContent = value;
            }
        }
    }
}
