/*
 * Keeps motion curves keyed by an integer id. The first Init for an id creates the curve's
 * concrete class from a static MotionType table; later calls re-initialise the same instance. Tick
 * advances only unfinished curves, all with the same delta and sub-step count, and the getters
 * read a curve's target or current value by id.
 */
using com.bribevex.Common;
using System;

namespace com.bribevex.SDK.Cameras
{
    public class CameraMotionController
    {
        private static readonly System.Collections.Generic.IDictionary<MotionType, Type> s_TypeDict;
        static CameraMotionController()
        {
            var dict = new System.Collections.Generic.Dictionary<MotionType, Type>();
            dict.Add(MotionType.Uniform, typeof(UniformMotion));
            dict.Add(MotionType.UniformRetarded, typeof(UniformRetardedMotion));
            dict.Add(MotionType.UniformAcceleration, typeof(UniformAccelerationMotion));
            s_TypeDict = dict;
        }


        private readonly System.Collections.Generic.Dictionary<int, AbsCameraMotionParam> _cameraMotionParams = new System.Collections.Generic.Dictionary<int, AbsCameraMotionParam>();

        /// <summary>
        /// True when every curve has finished, and also when no curve has been registered.
        /// </summary>
        public bool IsAllMoveEnd
        {
            get
            {
                foreach (var motionParam in _cameraMotionParams.Values)
                {
                    if (!motionParam.IsMoveEnd)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The motion type matters only the first time an id is seen. A later Init with a different
        /// type reuses the existing instance and only resets its endpoints and duration.
        /// </summary>
        public void Init(MotionType motionType, int motionId, float startValue, float endValue, float moveTime)
        {
            if (!_cameraMotionParams.ContainsKey(motionId))
            {
                Type t;
                if (!s_TypeDict.TryGetValue(motionType, out t))
                {
                    LogManager.LogError(motionType, "未定义");
                }
                var motionParam = (AbsCameraMotionParam)t.New();
                _cameraMotionParams.Add(motionId, motionParam);
            }

            _cameraMotionParams[motionId].Init(startValue, endValue, moveTime);
        }

        public float GetEndValue(int motionId)
        {
            AbsCameraMotionParam motionParam;
            if (_cameraMotionParams.TryGetValue(motionId, out motionParam))
            {
                return motionParam.EndValue;
            }
            // An unknown id is logged and answered with -1.
            LogManager.LogError("该运动类型未注册", motionId);
            return -1f;
        }

        public float GetCurrentValue(int motionId)
        {
            AbsCameraMotionParam motionParam;
            if (_cameraMotionParams.TryGetValue(motionId, out motionParam))
            {
                return motionParam.CurrentValue;
            }
            LogManager.LogError("该运动类型未注册", motionId);
            return -1f;
        }

        public void Tick(float deltaTime, int excuteCountPerFrame)
        {
            foreach (var item in _cameraMotionParams)
            {
                if (item.Value.IsMoveEnd)
                    continue;

                item.Value.Tick(deltaTime, excuteCountPerFrame);
            }
        }
    }
}
