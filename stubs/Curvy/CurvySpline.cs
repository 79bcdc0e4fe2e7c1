// Stands in for the Curvy spline add-on as the game's com.bribevex.SDK.Curvy names it: a spline through
// control points (Kochanek-Bartels "TCB" with tension and continuity 0 and the given Bias) on its own
// GameObject. Points are kept in the spline's local space, so moving the spline's transform moves the
// path; RefreshToAimedTarget moves the last point onto the aimed target. Interpolate(t) runs from the
// first point (0) to the last (1), each segment taking an equal share of t; Length is the path's length
// in world units.
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK.Curvy
{
    public enum CurvyInterpolation
    {
        TCB
    }

    public class CurvySpline : MonoBehaviour
    {
        private const int SamplesPerSegment = 16;

        private readonly List<Vector3> _points = new List<Vector3>();

        public CurvyInterpolation Interpolation { get; set; }
        public Vector3 SourcePosition { get; set; }
        public Vector3 DestPosition { get; set; }
        public Transform DestTransform { get; set; }
        public Vector3 DestOffset { get; set; }

        public float Bias { get; set; }

        public float Length
        {
            get
            {
                float length = 0f;
                for (int segment = 0; segment < _points.Count - 1; segment++)
                {
                    Vector3 previous = transform.TransformPoint(_points[segment]);
                    for (int s = 1; s <= SamplesPerSegment; s++)
                    {
                        Vector3 p = transform.TransformPoint(SegmentPoint(segment, (float)s / SamplesPerSegment));
                        length += Vector3.Distance(previous, p);
                        previous = p;
                    }
                }
                return length;
            }
        }

        public static CurvySpline Create()
        {
            return new GameObject("CurvySpline").AddComponent<CurvySpline>();
        }

        public void Clear()
        {
            _points.Clear();
        }

        public void Add(Vector3 worldPosition)
        {
            _points.Add(transform.InverseTransformPoint(worldPosition));
        }

        public void RefreshToAimedTarget()
        {
            if (_points.Count == 0)
            {
                return;
            }
            Vector3 target = (DestTransform != null ? DestTransform.position : DestPosition) + DestOffset;
            _points[_points.Count - 1] = transform.InverseTransformPoint(target);
        }

        public Vector3 Interpolate(float t)
        {
            if (_points.Count == 0)
            {
                return transform.position;
            }
            if (_points.Count == 1)
            {
                return transform.TransformPoint(_points[0]);
            }
            int segments = _points.Count - 1;
            float scaled = Mathf.Clamp01(t) * segments;
            int segment = Mathf.Min((int)scaled, segments - 1);
            return transform.TransformPoint(SegmentPoint(segment, scaled - segment));
        }

        private Vector3 SegmentPoint(int segment, float u)
        {
            Vector3 p0 = _points[segment];
            Vector3 p1 = _points[segment + 1];
            Vector3 outTangent = Tangent(segment);
            Vector3 inTangent = Tangent(segment + 1);
            float u2 = u * u;
            float u3 = u2 * u;
            return p0 * (2f * u3 - 3f * u2 + 1f)
                + outTangent * (u3 - 2f * u2 + u)
                + p1 * (-2f * u3 + 3f * u2)
                + inTangent * (u3 - u2);
        }

        private Vector3 Tangent(int i)
        {
            Vector3 previous = _points[Mathf.Max(i - 1, 0)];
            Vector3 next = _points[Mathf.Min(i + 1, _points.Count - 1)];
            Vector3 incoming = _points[i] - previous;
            Vector3 leaving = next - _points[i];
            float fromPrevious = (1f + Bias) * 0.5f;
            float toNext = (1f - Bias) * 0.5f;
            return incoming * fromPrevious + leaving * toNext;
        }
    }
}
