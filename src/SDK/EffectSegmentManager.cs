/*
 * Creates and tracks effect segments. Each public entry point builds a request EffectSegment, and
 * Play copies that request into a fresh segment that is kept in the managed list, then starts it
 * under the request's parent transform. Tick must be called each frame to advance and prune the
 * held segments. The world overloads parent to the effect manager's root, or to a UI canvas for UI
 * effects. The PlayEffect overloads attach to a parent the caller gives. The request object is
 * never stored; only the segment that Play returns is ticked.
 */
using System.Collections.Generic;
using DG.Tweening.Plugins;
using UnityEngine;
using com.bribevex.Context;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Owns every segment it hands out; each played segment is ticked every frame and leaves the
    /// list once it is no longer playing.
    /// </summary>
    public class EffectSegmentManager
    {
        /// <summary>
        /// Filled only by GetNewSegment and pruned only in Tick.
        /// </summary>
        private readonly List<EffectSegment> _segments = new List<EffectSegment>();

        public  EffectSegmentManager()
        {
        }

        public EffectSegment Play(EffectSegment effectSegment)
        {
            // The segment joins the ticked list before validation, so even an invalid request
            // returns a segment that is never played; the next tick drops it.
            var newSegment = GetNewSegment();
            // The new segment works on the result of DeepCopy, not on the request's own
            // EffectDatabase. If the cast fails, the value is null and the check below catches it.
            newSegment.EffectDatabaseValue  = effectSegment.EffectDatabaseValue.DeepCopy() as EffectDatabase;
            if (null == newSegment.EffectDatabaseValue || string.IsNullOrEmpty(newSegment.EffectDatabaseValue.EffectResourcePath))
            {
                LogManager.LogError("无效特效");
                return newSegment;
            }
            // These fields, together with the copied data, are what the new segment plays with.
            newSegment.SourceActorGuid = effectSegment.SourceActorGuid;
            newSegment.IsSetLayerByParent = effectSegment.IsSetLayerByParent;
            newSegment.Layer = effectSegment.Layer;
            newSegment.ParentTransform = effectSegment.ParentTransform;
            // Plays under the request's ParentTransform, which is the same value just stored on
            // the new segment.
            newSegment.Play(effectSegment.ParentTransform);
            return newSegment;
        }

        public void Tick(float deltaTimeInSecond)
        {
            // Count is read once before the loop, so any segment added while this loop runs is not
            // ticked in this frame.
            for (int i = 0, size = _segments.Count; i < size; ++i)
            {
                _segments[i].Tick(deltaTimeInSecond);
            }
            // Removal runs after every segment has ticked. A segment that stops during its Tick
            // still gets that tick and leaves the list in the same frame.
            _segments.RemoveAll(segment => !segment.IsPlaying);
        }

        /// <summary>
        /// A null or empty path does nothing. The position becomes PositionOffset under the effect
        /// root. The played segment is not returned to the caller.
        /// </summary>
        public void PlayWorldEffect(string path,Vector3 postion, Vector3 rotationEulerAngle, Vector3 bornScale, ulong sourceActorGuid = ulong.MaxValue )
        {
            if (string.IsNullOrEmpty(path)){
                return ;
            }
            // The nested initializer sets properties on the EffectDatabase that EffectSegment's
            // own constructor created. It does not assign a new object, so it needs that instance
            // to exist.
            var segment = new EffectSegment()
                {
                    EffectDatabaseValue =
                        {
                            EffectResourcePath = path,
                            EffectType = EffectType.BornInWorld,
                            PositionOffset = postion,
                            RotationEulerAngle = rotationEulerAngle,
                            EffectScale = bornScale
                        },
                    ParentTransform = ManagerMediator.EffectManager.RootTransform,
                    SourceActorGuid = sourceActorGuid
                };
            Play(segment);
        }

        /// <summary>
        /// Table-driven world effect. The record for effectID is copied, forced to BornInWorld at
        /// the given position and rotation with scale (1,1,1), and parented to the default UI
        /// canvas when IsUIEffect is set.
        /// </summary>
        public EffectSegment PlayWorldEffect(EffectId effectID, Vector3 postion, Vector3 rotationEulerAngle,
            ulong sourceActorGuid = ulong.MaxValue)
        {
            var effectRecord = ManagerMediator.DataManager.GetTableData<TableTemplateEffect>((int)effectID);
            // The overrides below are written to this copy, not to the table record's own data.
            var effectDatabase = effectRecord.EffectDatabaseValue.DeepCopy() as EffectDatabase;
            if (null == effectDatabase)
            {
                // A null result means the copy was not an EffectDatabase. In that case the caller
                // gets null rather than a segment that never plays.
                return null;
            }
            effectDatabase.EffectType = EffectType.BornInWorld;
            effectDatabase.PositionOffset = postion;
            effectDatabase.RotationEulerAngle = rotationEulerAngle;
            effectDatabase.EffectScale = Vector3.one;
            var segment = new EffectSegment()
                {
                    EffectDatabaseValue = effectDatabase,
                    ParentTransform = effectDatabase.IsUIEffect
                        ? Singleton<Context.UI.UIModel>.Instance.GetCanvas(SortingLayerType.Default).transform
                        : ManagerMediator.EffectManager.RootTransform,
                    IsSetLayerByParent = true,
                    SourceActorGuid = sourceActorGuid
                };
            // Play copies the database once more before using it.
            return Play(segment);
        }

        /// <summary>
        /// A null or empty path returns null. Unlike PlayWorldEffect, no position is set, so
        /// PositionOffset stays at whatever value the new segment's database starts with.
        /// </summary>
        public EffectSegment PlayEffect(string path,Transform parent,EffectType effectType, Vector3 rotationEulerAngle, Vector3 bornScale, ulong sourceActorGuid = ulong.MaxValue )
        {
            if (string.IsNullOrEmpty(path)){
                return null;
            }
            var segment = new EffectSegment()
                {
                    EffectDatabaseValue =
                        {
                            EffectResourcePath = path,
                            EffectType = effectType,
                            RotationEulerAngle = rotationEulerAngle,
                            EffectScale = bornScale
                        },
                    ParentTransform = parent,
                    SourceActorGuid = sourceActorGuid,
                    IsSetLayerByParent = true
                };
            return Play(segment);
        }

        /// <summary>
        /// A null parent returns null before the table is read.
        /// </summary>
        public EffectSegment PlayEffect(EffectId effectID, Transform parent, ulong sourceActorGuid = ulong.MaxValue)
        {
            if (null == parent)
            {
                return null;
            }
            var effectRecord = ManagerMediator.DataManager.GetTableData<TableTemplateEffect>((int)effectID);
            // If DeepCopy's result is not an EffectDatabase, this becomes null. Play then logs an
            // error and returns a segment that never plays.
            var segment = new EffectSegment()
                {
                    EffectDatabaseValue = effectRecord.EffectDatabaseValue.DeepCopy() as EffectDatabase,
                    ParentTransform = parent,
                    SourceActorGuid = sourceActorGuid,
                    IsSetLayerByParent = true
                };
            return Play(segment);
        }

        /// <summary>
        /// Play stores a DeepCopy of the caller's database rather than the caller's object itself.
        /// </summary>
        public EffectSegment PlayEffect(EffectDatabase effectDatabase, Transform parent,
            ulong sourceActorGuid = ulong.MaxValue)
        {
            if (null == parent)
            {
                return null;
            }
            var segment = new EffectSegment()
            {
                EffectDatabaseValue = effectDatabase,
                ParentTransform = parent,
                SourceActorGuid = sourceActorGuid,
                IsSetLayerByParent = true
            };
            return Play(segment);
        }

        /// <summary>
        /// Every segment Play hands out is created here, so every returned segment is in the list
        /// that Tick advances and prunes.
        /// </summary>
        private EffectSegment GetNewSegment()
        {
            var segment = new EffectSegment();
            _segments.Add(segment);
            return segment;
        }
    }
}
