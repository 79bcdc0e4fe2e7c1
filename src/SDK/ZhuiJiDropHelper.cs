/*
 * Once StartPlay has placed the RectTransform at a start point, sets its anchored y from Curve
 * over time each LateUpdate while x stays put. Calling Stop, or disabling the component, halts it.
 */
using com.bribevex.Common;
using com.bribevex.Context;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// ZhuiJiDropHelper.cs
    /// </summary>
    public class ZhuiJiDropHelper : MonoBehaviour
    {
        public bool IsPlay;
        public AnimationCurve Curve;
        public float LifeTime;
        private float _processTime = 0f;
        private RectTransform _rectTransform;
        private void OnDisable()
        {
            Stop();
        }

        public void StartPlay(Vector2 startPosition)
        {
            IsPlay = true;
            _processTime = 0f;
            // _rectTransform is assigned only here, so LateUpdate does nothing until StartPlay has
            // been called.
            _rectTransform = GetComponent<RectTransform>();
            _rectTransform.anchoredPosition = startPosition;
        }

        public void Stop()
        {
            IsPlay = false;
        }

        private void LateUpdate()
        {
            if (!IsPlay || null == Curve || null == _rectTransform)
            {
                return;
            }
            _processTime += Time.deltaTime;
            // The curve gives the absolute y, which replaces startPosition.y from the first frame
            // on.
            float targetY = Curve.Evaluate(_processTime);
            _rectTransform.anchoredPosition = new Vector2(_rectTransform.anchoredPosition.x, targetY);
        }
    }
}
