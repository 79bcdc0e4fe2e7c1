/*
 * Holds one row of effect settings: resource path, effect type, body point, timing, offsets,
 * fade-out flag and camera shake data. The row is filled column by column from a table through
 * MapData, or by Unity serialization. The three enum settings are serialized as strings next to a
 * cached enum value. Each getter re-parses the string when the cached value's name no longer
 * matches it case-insensitively, and the setters write both so they stay in step. Clear puts the
 * values back to their defaults so an instance can be refilled.
 */
using UnityEngine;
using System;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    [Serializable]
    public class EffectDatabase : ICopyInterface
    {
        public string EffectResourcePath;

        [SerializeField]
        private string _sortingLayerTypeString = SortingLayerType.Default.ToString();
        /// <summary>
        /// Cache of the parsed sorting layer; the string field above is what gets serialized and is
        /// the source the getter parses from.
        /// </summary>
        private SortingLayerType _sortingLayerType = SortingLayerType.Default;

        [SerializeField]
        private string _effectTypeString = TypeUtils.GetEnumInvalid<EffectType>().ToString();
        private EffectType _effectType = TypeUtils.GetEnumInvalid<EffectType>();

        [SerializeField]
        private string _bodyPointString = TypeUtils.GetEnumInvalid<BodyPoint>().ToString();
        private BodyPoint _bodyPoint = TypeUtils.GetEnumInvalid<BodyPoint>();

        public float DelayTime;
        public float DurationTime;
        public Vector3 EffectScale = Vector3.one;
        public Vector3 PositionOffset;
        public Vector3 RotationEulerAngle;

        /// <summary>
        /// Stored as an int and parsed as a numeric column by MapData; IsFadeOut treats any nonzero
        /// value as true.
        /// </summary>
        [SerializeField]
        private int _isFadeOut;

        /// <summary>
        /// camera shake related info
        /// </summary>
        public string CameraShakeResourcePath;
        public float CameraShakeTime;

        // --- runtime functions ---
        public bool IsUIEffect
        {
            get
            {
                return PathUtils.IsUIPrefabPath(EffectResourcePath);
            }
        }

        public SortingLayerType UISortingLayerType
        {
            get
            {
                // Re-parses only when the cached name differs from the string. For example, a
                // string of "default" matches Default ignoring case and keeps the cache. Default
                // is passed to ToEnum as the fallback.
                if (string.Compare(_sortingLayerType.ToString(),
                             _sortingLayerTypeString, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    _sortingLayerType = StringUtils.ToEnum<SortingLayerType>(_sortingLayerTypeString, SortingLayerType.Default);
                }
                return _sortingLayerType;
            }
            set
            {
                _sortingLayerType = value;
                _sortingLayerTypeString = value.ToString();
            }
        }

        public bool IsFadeOut
        {
            get
            {
                return !(0 == _isFadeOut);
            }
            set
            {
                _isFadeOut = value ? 1 : 0;
            }
        }

        public EffectType EffectType
        {
            get
            {
                if (string.Compare(_effectType.ToString(), _effectTypeString,
                                    StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    _effectType = StringUtils.ToEnum<EffectType>(_effectTypeString, TypeUtils.GetEnumInvalid<EffectType>());
                }
                return _effectType;
            }
            set
            {
                _effectType = value;
                _effectTypeString = value.ToString();
            }
        }

        /// <summary>
        /// Read-only: the body point changes only through its serialized string, such as when
        /// MapData fills it.
        /// </summary>
        public BodyPoint BodyPoint
        {
            get
            {
                if (string.Compare(_bodyPoint.ToString(), _bodyPointString,
                                    StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    _bodyPoint = StringUtils.ToEnum<BodyPoint>(_bodyPointString, TypeUtils.GetEnumInvalid<BodyPoint>());
                }
                return _bodyPoint;
            }
        }

        public string EffectName
        {
            // The file name without directory or extension, e.g. a path ending in
            // "Fx/hit01.prefab" gives "hit01".
            get { return System.IO.Path.GetFileNameWithoutExtension(this.EffectResourcePath); }
        }

        #region ICopyInterface implementation
        public object ShallowCopy()
        {
            return this.MemberwiseClone();
        }

        public object DeepCopy()
        {
            // Every field is a string, enum, number or Vector3, so the memberwise clone shares no
            // mutable state with the source and serves as the deep copy.
            return ShallowCopy();
        }
        #endregion

        public void MapData(ITableSerializer s, int lineIndex)
        {
            // Columns are read in this fixed order from the given line, so the table layout must
            // match it. Sorting layer, scale and rotation are not read here and keep their current
            // values.
            s.Parse(lineIndex, ref EffectResourcePath);
            s.Parse(lineIndex, ref _effectTypeString);
            s.Parse(lineIndex, ref _bodyPointString);
            s.Parse(lineIndex, ref DelayTime);
            s.Parse(lineIndex, ref DurationTime);
            s.Parse(lineIndex, ref PositionOffset.x);
            s.Parse(lineIndex, ref PositionOffset.y);
            s.Parse(lineIndex, ref PositionOffset.z);
            s.Parse(lineIndex, ref _isFadeOut);
            s.Parse(lineIndex, ref CameraShakeResourcePath);
            s.Parse(lineIndex, ref CameraShakeTime);
        }

        public void Clear()
        {
            EffectResourcePath = string.Empty;
            _effectTypeString = TypeUtils.GetEnumInvalid<EffectType>().ToString();
            _bodyPointString = TypeUtils.GetEnumInvalid<BodyPoint>().ToString();
            DelayTime = 0f;
            DurationTime = 0f;
            PositionOffset = Vector3.zero;
            RotationEulerAngle = Vector3.zero;
            EffectScale = Vector3.one;
            _isFadeOut = 0;
            // The cached effect type is not reset here, but the EffectType getter re-parses it
            // from the reset string on its next read.
            _bodyPoint = TypeUtils.GetEnumInvalid<BodyPoint>();
            CameraShakeResourcePath = string.Empty;
            CameraShakeTime = 0f;
        }
    }
}
