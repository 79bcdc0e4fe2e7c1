/*
 * Keeps a tree of red-dot flags keyed by integer id. Each node stores its parent id (LastId; 0 or
 * less ends the chain) and its child ids. InitRedPoint must build the tree first, because other
 * calls log an error and change nothing for an unknown id. Turning a node on lights it and every
 * ancestor. Turning one off recomputes each ancestor from the leaves under it, so a parent stays
 * lit while any leaf below it is lit. The recursion has no visited check, so the tree must contain
 * no cycles.
 */
using com.bribevex.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 红点数据管理
    /// </summary>
    public class UIRedPointManager : Singleton<UIRedPointManager>
    {
        /// <summary>
        /// Flat map from id to node. Parent and child links are ids looked up here, not object
        /// references.
        /// </summary>
        private readonly Dictionary<int, RedPoint> RedPointsDictionary = new Dictionary<int, RedPoint>();

        /// <summary>
        /// 点亮红点
        /// </summary>
        /// <param name="id"></param>
        /// <param name="show"></param>
        public void SetRedPoint(RedPointNameDefine.RedPointNameType id, bool show)
        {
            SetRedPoint((int) id, show);
        }
        public void SetRedPoint(int id, bool show)
        {
            // Example with tree 1 -> 10 -> {11, 12}: SetRedPoint(11, true) lights 11, 10 and 1.
            // SetRedPoint(12, true) lights 12 and again 10 and 1. SetRedPoint(11, false) turns 11
            // off, but 10 and 1 stay on because leaf 12 is still lit.
            RedPointsDictionary.TryGetValue(id, out RedPoint currentRedPoint);
            if (currentRedPoint != null)
            {
                if (currentRedPoint.IsShow == show)   //判断状态是否一致的
                {
                    // A call that repeats the current state returns early, so ancestors are not
                    // walked again.
                    return;
                }
                else
                {
                    currentRedPoint.IsShow = show;    //设置状态
                    //通知自己父节点红点状态改变
                    if (show)
                    {
                        SetRedPointShow(currentRedPoint.SelfId);
                    }
                    else
                    {
                        // The walk starts at the parent, since this node's flag was already set
                        // just above.
                        SetRedPointFalse(currentRedPoint.LastId);
                    }
                }
            }
            else
            {
                LogManager.LogError("找不到红点Id = " + id);
            }
        }

        /// <summary>
        /// 递归设置自己节点红点状态为false,用于重置行为
        /// </summary>
        /// <param name="id"></param>
        public void SetAllRedPointFalseFromSelfId(int id)
        {
            RedPointsDictionary.TryGetValue(id, out RedPoint currentRedPoint);
            if (currentRedPoint != null)
            {
                // Descent stops at a node that is already off. This assumes a lit node always has
                // a lit parent, so nothing lit can sit below an unlit node. Ancestors of the start
                // node are not updated.
                if (!currentRedPoint.IsShow)
                {
                    return;
                }
                currentRedPoint.IsShow = false;
                for (int i = 0; i < currentRedPoint.NodeIdList.Count; i++)
                {
                    SetAllRedPointFalseFromSelfId(currentRedPoint.NodeIdList[i]);
                }
            }
        }

        /// <summary>
        /// 初始化红点结构
        /// </summary>
        /// <param name="id">自身Id</param>
        /// <param name="nodeId">节点Id</param>
        /// <param name="lastNode">父节点Id</param>
        public void InitRedPoint(int id, int nodeId, int lastNode)
        {
            // Called once per parent-child link. Example: InitRedPoint(10, 11, 1) then
            // InitRedPoint(10, 12, 5) gives node 10 the children [11, 12]. Its parent stays 1,
            // because lastNode is ignored for an existing id.
            RedPointsDictionary.TryGetValue(id, out RedPoint currentRedPoint);

            if (currentRedPoint != null)
            {
                // nodeId 0 or less registers a node without a child. A duplicate child id is not
                // added twice.
                if (nodeId > 0 && !currentRedPoint.NodeIdList.Contains(nodeId))
                {
                    currentRedPoint.NodeIdList.Add(nodeId);
                }
            }
            else
            {
                // A child id added here still needs its own InitRedPoint call to get an entry.
                // Until then lookups treat it as off.
                var redPoint = new RedPoint
                {
                    LastId = lastNode,
                    SelfId = id,
                    IsShow = false,
                    NodeIdList = new List<int>()
                };
                if (nodeId > 0)
                {
                    redPoint.NodeIdList.Add(nodeId);
                }
                RedPointsDictionary.Add(id, redPoint);
            }
        }


        public void Clear()
        {
            // Resets only the flags and keeps the tree, so InitRedPoint does not need to be called
            // again.
            foreach (var item in RedPointsDictionary)        //清除所有红点数据为false
            {
                item.Value.IsShow = false;
            }
        }
        /// <summary>
        /// 点亮自己所在数据红点
        /// </summary>
        /// <param name="selfId"></param>
        private void SetRedPointShow(int selfId)
        {
            RedPointsDictionary.TryGetValue(selfId, out RedPoint currentRedPoint);
            if (currentRedPoint != null)
            {
                currentRedPoint.IsShow = true;
                // Climbs parent ids until one is 0 or less, lighting each node on the way.
                if (currentRedPoint.LastId > 0)
                    SetRedPointShow(currentRedPoint.LastId);
            }
            else
            {
                LogManager.LogError("找不到红点Id = " + selfId);
            }
        }
        /// <summary>
        /// 根据子节点状态刷新自己及父节点红点
        /// </summary>
        /// <param name="selfId"></param>
        private void SetRedPointFalse(int selfId)
        {
            RedPointsDictionary.TryGetValue(selfId, out RedPoint currentRedPoint);
            if (currentRedPoint != null)
            {
                // A node's own flag is overwritten by the recomputed value. For an inner node,
                // only the leaves under it decide that value.
                currentRedPoint.IsShow = GetRedPointStateById(currentRedPoint.SelfId);
                if (currentRedPoint.LastId > 0)
                    SetRedPointFalse(currentRedPoint.LastId);
            }
        }
        /// <summary>
        /// 根据红点Id返回状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private bool GetRedPointStateById(int id)
        {
            RedPointsDictionary.TryGetValue(id, out RedPoint currentRedPoint);
            if (currentRedPoint != null)
            {
                // Nodes with children ignore their own IsShow. They are lit only if some leaf
                // below them is lit, and a child id with no entry counts as off.
                if (currentRedPoint.NodeIdList.Count > 0)   //遍历子节点状态
                {
                    for (int i = 0; i < currentRedPoint.NodeIdList.Count; i++)
                    {
                        bool showStat = GetRedPointStateById(currentRedPoint.NodeIdList[i]);
                        if (showStat)
                        {
                            return true;
                        }
                    }
                }
                else                      //返回自己状态
                {
                    return currentRedPoint.IsShow;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据红点Id返回状态
        /// </summary>
        /// <param name="selfId"></param>
        /// <returns></returns>
        public bool GetShowOrHideRedPointByRedId(RedPointNameDefine.RedPointNameType selfId)
        {
            return GetShowOrHideRedPointByRedId((int) selfId);
        }
        public bool GetShowOrHideRedPointByRedId(int selfId)
        {
            
            RedPointsDictionary.TryGetValue(selfId, out RedPoint currentRedPoint);
            if (currentRedPoint != null)
            {
                // Returns the stored flag without recomputing it from children.
                return currentRedPoint.IsShow;
            }
            else
            {
                LogManager.LogError("找不到红点Id = " + selfId);
                return false;
            }
        }

        /// <summary>
        /// Debug walk that logs, at error level, every lit id in the subtree. It visits all
        /// children even below unlit nodes.
        /// </summary>
        public void CheckRedPointIsTrueId(int selfId)
        {
            RedPointsDictionary.TryGetValue(selfId, out RedPoint currentRedPoint);
            if (currentRedPoint == null)
            {
                LogManager.LogError("找不到红点Id = " + selfId);
                return;
            }

           if(currentRedPoint.IsShow)
            {
                LogManager.LogError("显示true的Id = " + selfId);
            }

            for (int i = 0; i < currentRedPoint.NodeIdList.Count; i++)
            {
                CheckRedPointIsTrueId(currentRedPoint.NodeIdList[i]);
            }
        }

        /// <summary>
        /// 红点单元结构
        /// </summary>
        private class RedPoint
        {
            /// <summary>
            /// Parent id; 0 or less marks a root and stops the upward walks.
            /// </summary>
            public int LastId;
            public int SelfId;
            public bool IsShow;

            /// <summary>
            /// Child ids; an empty list marks a leaf, whose own IsShow is its state.
            /// </summary>
            public List<int> NodeIdList;
        }
    }
}
