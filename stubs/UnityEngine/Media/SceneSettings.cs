// Stands in for Unity's scene-wide render state, kept as plain values: RenderSettings (fog, ambient light,
// flares, halo), LightmapSettings and LightmapData, Graphics.Blit and StaticBatchingUtility
// (nothing is drawn or batched).
namespace UnityEngine
{
    public enum FogMode
    {
        Linear,
        ExponentialSquared,
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static float flareFadeSpeed { get; set; } = 3f;
        public static float flareStrength { get; set; } = 1f;
        public static float haloStrength { get; set; } = 0.5f;
    }

    public enum LightmapsMode
    {
        NonDirectional,
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
        public Texture2D lightmapDir { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.NonDirectional;
    }

    public static class Graphics
    {
        /// <summary>
        /// Leaves dest unchanged, whereas Unity's Blit copies source into dest, drawn through the
        /// material's shader when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }
}
