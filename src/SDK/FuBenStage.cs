/*
 * Holds serializable layout data for stage maps. That data is background sprite ids and, for each
 * stage, the screen positions of a main point and a box; the tools variant adds arrow transforms
 * and sprites. Sprite ids are stored as serialized strings or ints next to enum fields, and the
 * properties convert between the two forms. FuBenStageMapToolsData is filled from a scene
 * hierarchy: SetBackground reads the background children, and each
 * SetFuBenStageToolsDataByGameObject call appends one stage built from a stage object's children.
 * ClearStageDatas empties the list before a rebuild.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.SDK
{
    [System.Serializable]
    public partial class FuBenStageMapData : JsonData
    {
        /// <summary>
        /// Serialized form of BackgroundSpriteId; it starts as the name of the invalid SpriteId
        /// value.
        /// </summary>
        [SerializeField]
        private string _backgroundSpriteIdString = TypeUtils.GetEnumInvalid<SpriteId>().ToString();
        public List<FuBenStageData> StageDatas = new List<FuBenStageData>();

        /// <summary>
        /// Not serialized, and the getter overwrites it from the string on every read, so the
        /// string is the value that survives a save and load.
        /// </summary>
        private SpriteId _backgroundSpriteId = TypeUtils.GetEnumInvalid<SpriteId>();
        public SpriteId BackgroundSpriteId
        {
            get
            {
                // ToEnum is given the invalid SpriteId as its fallback for a string that names no
                // member.
                _backgroundSpriteId = _backgroundSpriteIdString.ToEnum(TypeUtils.GetEnumInvalid<SpriteId>());
                return _backgroundSpriteId;
            }
            set
            {
                // Both fields are written so the next get, which parses the string, returns this
                // value.
                _backgroundSpriteId = value;
                _backgroundSpriteIdString = value.ToString();
            }
        }
        public enum PointType
        {
            Main,
            Box,
        }

        [System.Serializable]
        public partial class FuBenStageData
        {
            /// <summary>
            /// One slot per PointType, indexed by the enum's integer value: Main at 0, Box at 1.
            /// </summary>
            public Vector2[] ScreenPosition;

            public FuBenStageData()
            {
                ScreenPosition = new Vector2[TypeUtils.GetEnumCount<PointType>()];
            }
            public void Clear()
            {
                // Zeroes the positions in place; the array keeps its length.
                for(int i=0;i< ScreenPosition.Length;++i)
                {
                    ScreenPosition[i] = Vector2.zero;
                }
            }

            public Vector2 GetScreenPosition(PointType pointType)
            {
                // An index outside the array returns Vector2.zero instead of throwing, for example
                // with deserialized data that has a shorter array.
                if ((int)pointType >= 0 && (int)pointType < ScreenPosition.Length)
                {
                    return ScreenPosition[(int)pointType];
                }
                return Vector2.zero;
            }
        }

        /// <summary>
        /// Resets every stage's positions but keeps the stages in the list.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < StageDatas.Count; ++i)
            {
                StageDatas[i].Clear();
            }
        }
    }

    [System.Serializable]
    public partial class FuBenStageMapToolsData : JsonData
    {
        [SerializeField]
        private string _downBackgroundSpriteIdString = TypeUtils.GetEnumInvalid<SpriteId>().ToString();
        public List<FuBenStageToolsData> StageDatas = new List<FuBenStageToolsData>();
        /// <summary>
        /// Size of the DownBackground RectTransform, copied from its sizeDelta by SetBackground.
        /// </summary>
        public Vector2 BackgroundSize;

        private SpriteId _downBackgroundSpriteId = TypeUtils.GetEnumInvalid<SpriteId>();
        public SpriteId DownBackgroundSpriteId
        {
            get
            {
                _downBackgroundSpriteId = _downBackgroundSpriteIdString.ToEnum(TypeUtils.GetEnumInvalid<SpriteId>());
                return _downBackgroundSpriteId;
            }
            set
            {
                _downBackgroundSpriteId = value;
                _downBackgroundSpriteIdString = value.ToString();
            }
        }

        [SerializeField]
        private string _upBackgroundSpriteIdString = TypeUtils.GetEnumInvalid<SpriteId>().ToString();
        private SpriteId _upBackgroundSpriteId = TypeUtils.GetEnumInvalid<SpriteId>();
        public SpriteId UpBackgroundSpriteId
        {
            get
            {
                _upBackgroundSpriteId = _upBackgroundSpriteIdString.ToEnum(TypeUtils.GetEnumInvalid<SpriteId>());
                return _upBackgroundSpriteId;
            }
            set
            {
                _upBackgroundSpriteId = value;
                _upBackgroundSpriteIdString = value.ToString();
            }
        }
        public enum PointType
        {
            Main,
            Box,
        }

        [System.Serializable]
        public partial class FuBenStageToolsData
        {
            /// <summary>
            /// One transform snapshot per arrow. After Init it has one entry per child of the
            /// stage's JianTou object, not one per PointType.
            /// </summary>
            public TransformHelper.TransformData[] JianTouPosition;

            public Vector2[] ScreenPosition;

            /// <summary>
            /// Serialized integer form of the arrow sprite ids; JianTouSpriteIds converts to and
            /// from it.
            /// </summary>
            [SerializeField]
            private int[] _jianTouSpriteIdInt;

            private SpriteId[] JianTouSpriteId;
            public FuBenStageToolsData()
            {
                ScreenPosition = new Vector2[TypeUtils.GetEnumCount<PointType>()];
                JianTouPosition = new TransformHelper.TransformData[TypeUtils.GetEnumCount<PointType>()];
                _jianTouSpriteIdInt = new int[TypeUtils.GetEnumCount<PointType>()];
                JianTouSpriteId = new SpriteId[TypeUtils.GetEnumCount<PointType>()];

            }
            /// <summary>
            /// Replaces the three arrow arrays with new arrays of length count, while
            /// ScreenPosition keeps its PointType-sized length.
            /// </summary>
            public void Init(int count)
            {
                JianTouPosition = new TransformHelper.TransformData[count];
                _jianTouSpriteIdInt = new int[count];
                JianTouSpriteId = new SpriteId[count];
            }
            public void Clear()
            {
                for (int i = 0; i < ScreenPosition.Length; ++i)
                {
                    ScreenPosition[i] = Vector2.zero;
                }
            }

            public SpriteId[] JianTouSpriteIds {
                get {
                    // Builds a new array from the ints on every read, so editing the returned
                    // array does not change stored data. Assign the property to store changes.
                    JianTouSpriteId = new SpriteId[_jianTouSpriteIdInt.Length];
                    for (int i = 0; i < _jianTouSpriteIdInt.Length; ++i)
                    {
                        JianTouSpriteId[i] = (SpriteId)_jianTouSpriteIdInt[i];
                    }
                    return JianTouSpriteId;
                }
                set {
                    JianTouSpriteId = value;
                    // value must be non-null, and its length sets the length of the serialized int
                    // array.
                    _jianTouSpriteIdInt = new int[value.Length];
                    for (int i = 0; i < value.Length; ++i)
                    {
                        _jianTouSpriteIdInt[i] = (int)value[i];
                    }
                }
            }

            public Vector2 GetScreenPosition(PointType pointType)
            {
                if ((int)pointType >= 0 && (int)pointType < ScreenPosition.Length)
                {
                    return ScreenPosition[(int)pointType];
                }
                return Vector2.zero;
            }
        }
        /// <summary>
        /// Expects children DownBackground/1 and UpBackground/1, each with an Image holding a
        /// sprite. Each sprite's name is parsed to a SpriteId, with the invalid value as fallback.
        /// Transform.Find returns null for a missing path, so the hierarchy must match these names.
        /// </summary>
        public void SetBackground(GameObject gameObject) {
            DownBackgroundSpriteId = gameObject.transform.Find("DownBackground/1").GetComponent<UnityEngine.UI.Image>().sprite.name.ToEnum(TypeUtils.GetEnumInvalid<SpriteId>());
            UpBackgroundSpriteId = gameObject.transform.Find("UpBackground/1").GetComponent<UnityEngine.UI.Image>().sprite.name.ToEnum(TypeUtils.GetEnumInvalid<SpriteId>());
            BackgroundSize = gameObject.transform.Find("DownBackground").GetComponent<RectTransform>().sizeDelta;
        }
        public void SetFuBenStageToolsDataByGameObject(GameObject gameObject) {
            var temp = new FuBenStageToolsData();
            temp.Init(gameObject.transform.Find("JianTou").childCount);
            // Each point is the stage object's local x and y plus its child's local x and y, with
            // z dropped. For example, a stage at (100, 50) with Background at (10, -5) gives Main
            // (110, 45).
            temp.ScreenPosition[(int)FuBenStageMapToolsData.PointType.Main] = new Vector2(gameObject.transform.localPosition.x + gameObject.transform.Find("Background").localPosition.x, gameObject.transform.localPosition.y + gameObject.transform.Find("Background").localPosition.y);
            temp.ScreenPosition[(int)FuBenStageMapToolsData.PointType.Box] = new Vector2(gameObject.transform.localPosition.x + gameObject.transform.Find("Box").localPosition.x, gameObject.transform.localPosition.y + gameObject.transform.Find("Box").localPosition.y);
            // Arrow sprite ids are gathered in a local array and stored through JianTouSpriteIds,
            // so the serialized int array is filled too.
            var jianTouSpriteId = new SpriteId[gameObject.transform.Find("JianTou").childCount];
            for (int i = 0; i < gameObject.transform.Find("JianTou").childCount; ++i) {
                temp.JianTouPosition[i] = new TransformHelper.TransformData(gameObject.transform.Find("JianTou").GetChild(i));
                jianTouSpriteId[i] = gameObject.transform.Find("JianTou").GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite.name.ToEnum(TypeUtils.GetEnumInvalid<SpriteId>());
            }
            temp.JianTouSpriteIds = jianTouSpriteId;

            // Appends, so calling twice for the same object adds two stages; call ClearStageDatas
            // first when rebuilding.
            StageDatas.Add(temp);
        }
        public void ClearStageDatas() {
            StageDatas.Clear();
        }
    }
}
