/*
 * Blurs everything the attached camera renders. On the first rendered frame it builds a material
 * from the "Custom/Camera/GaussianBlur" shader. Each frame then passes the picture between
 * temporary render textures, releasing each one once the next pass has read it.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Blurs the camera's picture: it is scaled down by 2^downSampleNum, then blurred iterations
    /// times with a spread that grows by spreadSize each pass.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class CameraGaussianBlurPostEffect : MonoBehaviour
    {
        private int _downSampleNum = 2;
        private float _spreadSize = 3.0f;
        private int _iterations = 3;
        private Material _material;

        public void SetParam(int downSampleNum, float spreadSize, int iterations)
        {
            // Negative counts are clamped to 0, while spreadSize is taken as given.
            _downSampleNum = Mathf.Max(0, downSampleNum);
            _spreadSize = spreadSize;
            _iterations = Mathf.Max(0, iterations);
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (null == _material)
            {
                _material = new Material(Shader.Find("Custom/Camera/GaussianBlur"));
            }

            // A right shift by downSampleNum divides by 2 to that power, so 1920x1080 with 2
            // becomes 480x270.
            int width = source.width >> _downSampleNum;
            int height = source.height >> _downSampleNum;
            RenderTexture buffer = RenderTexture.GetTemporary(width, height);
            Graphics.Blit(source, buffer);
            for (int i = 0; i < _iterations; i++)
            {
                // With the default spread of 3 and 3 iterations the passes use 3, 6 and 9; zero
                // iterations give only the downscaled copy.
                _material.SetFloat("_SpreadSize", _spreadSize * (i + 1));
                RenderTexture blurred = RenderTexture.GetTemporary(width, height);
                Graphics.Blit(buffer, blurred, _material);
                RenderTexture.ReleaseTemporary(buffer);
                buffer = blurred;
            }
            Graphics.Blit(buffer, destination);
            RenderTexture.ReleaseTemporary(buffer);
        }

        private void OnDisable()
        {
            if (null != _material)
            {
                // After the component is enabled again, the material is rebuilt on the next
                // rendered frame.
                DestroyImmediate(_material);
                _material = null;
            }
        }
    }
}
