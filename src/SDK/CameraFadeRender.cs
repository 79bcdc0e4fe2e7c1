/*
 * Fades the camera image through a material built in Start from the Custom/Camera/Fade shader. On
 * every rendered frame a _Fade value moves from 1 toward 0 at the rate set through
 * FadeTimeInSeconds, and the source is blitted through the material. The component disables itself
 * once the time has run out.
 */
namespace com.bribevex.SDK
{
    using UnityEngine;

    /// @class CameraFadeRender
    /// @brief 摄像机的亮度（追随弹出的时候出现）
    public class CameraFadeRender : MonoBehaviour
    {
        /// @brief 亮度
        private const float FadeFrom = 1.0f;
        /// @brief 亮度
        private const float FadeTo = 0.0f;

        /// @brief 渐渐亮起的速度
        private float _fadeSpeed;

        /// @brief 当前渐暗的值
        private float _fadeValue;

        /// @brief 剩余淡入的时间
        private float _leftTimeInSeconds;

        [SerializeField] private Material _material;

        /// @brief 设置渐变的时间
        public float FadeTimeInSeconds
        {
            set
            {
                _leftTimeInSeconds = value;
                
                if (value <= 0) return;

                // A 2 second fade gives a speed of -0.5 per second. Zero or negative times only
                // set the remaining time.
                _fadeSpeed = -1.0f / value;
                _fadeValue = 1.0f;
            }
        }

        private void Start()
        {
            _material = new Material(Shader.Find("Custom/Camera/Fade"));
            _fadeValue = 1.0f;
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            var deltaTime = Time.deltaTime;
            
            _fadeValue += _fadeSpeed * deltaTime;
            _leftTimeInSeconds -= deltaTime;
            if (_leftTimeInSeconds < 0)
            {
                _fadeValue = 0;
                enabled = false;
            }            
            
            _material.SetFloat("_Fade", _fadeValue);

            Graphics.Blit(source, destination, _material);
        }
    }
}
