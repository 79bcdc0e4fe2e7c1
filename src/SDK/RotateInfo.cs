/*
 * Drives a transform's rotation one tick at a time in one of three modes: following a target
 * transform, holding a fixed rotation, or turning from FromRotation to ToRotation over a set time.
 * Callers set TurningTimeInSeconds before setting IsNeedRotate to true, because the setter derives
 * the time ratio from the turning time held at that moment. TickTurnRotation checks the modes in
 * that order each frame. It clears IsNeedRotate when a timed turn completes or when a followed
 * target goes inactive.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class RotateInfo
    {
        private bool _isNeedRotate;
        public bool IsNeedRotate
        {
            get
            {
                return _isNeedRotate;
            }
            set
            {
                _isNeedRotate = value;
                // The ratio is recomputed only when the flag is set to true; setting it to false
                // leaves the old ratio, which goes unused until the next start.
                if(_isNeedRotate)
                {
                    _totalTimeInSecondsRatio = MathUtils.SafeDivideFloat(1,_turningTimeInSeconds);
                }
            }
        }

        /// <summary>
        /// While this is set and no target transform is given, each tick snaps to TargetRotation,
        /// and the hold never ends by itself.
        /// </summary>
        public bool IsKeepRotation;
        private float _turningTimeInSeconds;
        public float TurningTimeInSeconds
        {
            set {
                _turningTimeInSeconds = value;
                // A new time restarts the elapsed count, so every timed turn begins at t = 0.
                _turningProcessedTimeInSeconds = 0;
            }
        }

        /// <summary>
        /// Fixed at construction. When true, a timed turn changes only the yaw and keeps the x and
        /// z angles the transform had before the tick.
        /// </summary>
        private readonly bool _isOnlyRotateY;

        #region Internal Data
        private float _turningProcessedTimeInSeconds;
        public Quaternion FromRotation;
        public Quaternion ToRotation;

        public Transform TargetTransform;
        public Quaternion TargetRotation;
        
        private float _totalTimeInSecondsRatio;
        #endregion

        public RotateInfo(bool isOnlyRotateY)
        {
            _isOnlyRotateY = isOnlyRotateY;
        }


        public void TickTurnRotation(Transform transform, float deltaTimeInSecond)
        {
            if(null == transform)
            {
                return;
            }
            if(!IsNeedRotate)
            {
                return;
            }
            // A target takes priority over both other modes.
            if(null != TargetTransform)
            {
                if (!TargetTransform.gameObject.activeSelf)
                {
                    // An inactive target ends the follow and restores FromRotation, which holds
                    // whatever the caller set or the value Reset put there.
                    transform.rotation = FromRotation;
                    IsNeedRotate = false;
                    return;
                }
                transform.LookAt(TargetTransform, Vector3.up);
            }
            else if(IsKeepRotation)
            {
                transform.rotation = TargetRotation;
            }
            else
            {
                _turningProcessedTimeInSeconds += deltaTimeInSecond;
                // Example: a turning time of 0.5 s gives a ratio of 2, so after 0.2 s t = 0.4 and
                // the lerp is 40% of the way.
                float t = _turningTimeInSeconds <= 0 ? 1 : System.Math.Min(_turningProcessedTimeInSeconds * _totalTimeInSecondsRatio , 1);

                if (t >= 1.0f)
                {
                    Vector3 rot = transform.eulerAngles;
                    transform.rotation = ToRotation;
                    if(_isOnlyRotateY)
                    {
                        // Takes only the new yaw and keeps the x and z angles read before the
                        // rotation was written.
                        transform.eulerAngles = new Vector3(rot.x, transform.eulerAngles.y, rot.z);
                    }
                    IsNeedRotate = false;
                }
                else
                {
                    Vector3 rot = transform.eulerAngles;
                    transform.rotation = Quaternion.Lerp(FromRotation, ToRotation, t);
                    if(_isOnlyRotateY)
                    {
                        transform.eulerAngles = new Vector3(rot.x, transform.eulerAngles.y, rot.z);
                    }
                    if (transform.rotation.Equals(ToRotation))
                    {
                        IsNeedRotate = false;
                    }
                }
            }
        }

        public void Reset()
        {
            // Setting the flag to false does not recompute the ratio; setting the time to zero
            // also zeroes the elapsed count.
            IsNeedRotate = false;
            IsKeepRotation = false;
            TurningTimeInSeconds = 0f;
            FromRotation = Global.s_ZeroRotation;
            ToRotation = Global.s_ZeroRotation;

            TargetTransform = null;
            TargetRotation = Global.s_ZeroRotation;
        }
    }
}
