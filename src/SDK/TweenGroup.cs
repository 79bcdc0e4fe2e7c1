/*
 * Drives a set of Tween components as one group. Init gathers them once, from the serialized array
 * or else from all children including inactive ones, and derives the group's duration. Play starts
 * each active tween forward or in reverse, StopPlay kills them, and GetUIActorsFromType filters
 * them by ActingType. Play and GetUIActorsFromType call Init themselves; StopPlay does not.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.SDK
{
    [Serializable]
    public class TweenGroup : MonoBehaviour
    {
        [SerializeField]
        [HideInInspector]
        private string _widgetActorGroupTypeString = UIActorGroupType.Default.ToString();
        private UIActorGroupType _uiActorGroupType;
        public UIActorGroupType UiActorGroupType
        {
            get
            {
                // _uiActorGroupType is not serialized, so after loading it is Default, and the
                // value is parsed from the serialized string instead.
                if (_uiActorGroupType == UIActorGroupType.Default)
                {
                    return _widgetActorGroupTypeString.ToEnum(UIActorGroupType.Default);
                }
                return _uiActorGroupType;
            }
            private set
            {
                _uiActorGroupType = value;
                _widgetActorGroupTypeString = _uiActorGroupType.ToString();
            }
        }
        /// <summary>
        /// -1 when any tween loops. Otherwise it is the longest TotalTime among the tweens, e.g.
        /// 0.5 and 1.2 give 1.2, and it is 0 when there are none.
        /// </summary>
        public float TimeInSeconds { get; private set; }
        public string UIDynamicEffectName { get; set; }

        [SerializeField]
        [HideInInspector]
        private Tween[] _tweens;
        private bool _isLoop { get; set; }
        private bool _isInited;

        private void Init()
        {
            // Runs only once per instance: after the first call, TimeInSeconds is not computed
            // again.
            if (_isInited)
            {
                return;
            }
            _isInited = true;
            // An empty serialized array counts as unset, so the children are searched instead.
            if (_tweens == null || _tweens.Length <= 0)
            {
                _tweens = transform.GetComponentsInChildren<Tween>(true);
            }
            float totalTime = 0;
            for (int i = 0; i< _tweens.Length; ++i)
            {
                var uiActor = _tweens[i];
                if (null == uiActor)
                {
                    continue;
                }
                if (uiActor.TweenData.IsLoop)
                {
                    _isLoop = true;
                    TimeInSeconds = -1.0f;
                    // Stops scanning at the first looping tween, since one loop makes the whole
                    // group endless.
                    break;
                }
                else
                {
                    totalTime = Math.Max(totalTime, uiActor.TotalTime);
                }
            }
            if (!_isLoop)
            {
                TimeInSeconds = totalTime;
            }
        }
        public void Play(bool isReverse = false)
        {
            Init();
            if (_tweens == null)
            {
                return;
            }
            for (int i = 0; i< _tweens.Length; ++i)
            {
                var uiActor = _tweens[i];
                // Tweens on inactive objects are skipped, so they receive neither the forward nor
                // the reverse call.
                if (null == uiActor || !uiActor.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!isReverse)
                {
                    uiActor.PerformActing();
                }
                else
                {
                    uiActor.PerformReverseActing();
                }
            }
        }
        public void StopPlay()
        {
            // Without an earlier Init, _tweens holds only the serialized array, which may be
            // empty, and then nothing is killed.
            if (_tweens == null)
            {
                return;
            }
            for (int i = 0; i< _tweens.Length; ++i)
            {
                var uiActor = _tweens[i];
                if (null == uiActor || !uiActor.gameObject.activeInHierarchy)
                {
                    continue;
                }
                uiActor.KillActing();
            }
        }
        public List<Tween> GetUIActorsFromType(ActingType type)
        {
            Init();
            // Returns null when there are no tweens, but an empty list when tweens exist and none
            // match.
            if (_tweens == null || _tweens.Length <= 0)
            {
                return null;
            }
            List<Tween> uiActors = new List<Tween>();
            for (int i = 0; i < _tweens.Length; i++)
            {
                if (type != _tweens[i].ActingType)
                {
                    continue;
                }
                uiActors.Add(_tweens[i]);
            }
            return uiActors;
        }
        public override string ToString()
        {
            return GameObjectHelper.ToString(gameObject);
        }
    }

}
