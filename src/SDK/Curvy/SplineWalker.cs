using System;
using UnityEngine;

namespace com.bribevex.SDK.Curvy
{
    public enum MoveSpeedType
    {
        /// <summary>
        /// The walk takes WalkTime seconds, whatever the spline's length.
        /// </summary>
        FixedTime,
        /// <summary>
        /// The walk goes Speed units a second.
        /// </summary>
        Speed,
    }

    /// <summary>
    /// Moves its object along Spline from start to end each frame, then runs EndAction once.
    /// </summary>
    public class SplineWalker : MonoBehaviour
    {
        public CurvySpline Spline;

        public bool SetOrientation = true;

        public bool MoveUniform = true;

        public MoveSpeedType MoveSpeedType = MoveSpeedType.Speed;

        public float WalkTime;

        public float Speed;

        public Action EndAction;

        private float _walkedDistance;

        /// <summary>
        /// For FixedTime, turns WalkTime into the speed that covers the spline in that time.
        /// </summary>
        public void ReCalcSpeed()
        {
            if (MoveSpeedType == MoveSpeedType.FixedTime && null != Spline && WalkTime > 0)
            {
                Speed = Spline.Length / WalkTime;
            }
        }

        /// <summary>
        /// Puts the object back at the start of the spline.
        /// </summary>
        public void Reset()
        {
            _walkedDistance = 0;
            if (null != Spline)
            {
                transform.position = Spline.Interpolate(0);
            }
        }

        private void Update()
        {
            if (null == Spline)
            {
                return;
            }
            float length = Spline.Length;
            _walkedDistance = Mathf.Min(length, _walkedDistance + Speed * Time.deltaTime);
            float tf = length > 0 ? _walkedDistance / length : 1.0f;
            Vector3 position = Spline.Interpolate(tf);
            if (SetOrientation && position != transform.position)
            {
                transform.rotation = Quaternion.LookRotation(position - transform.position);
            }
            transform.position = position;
            if (tf < 1.0f || null == EndAction)
            {
                return;
            }
            var endAction = EndAction;
            EndAction = null;
            endAction();
        }
    }
}
