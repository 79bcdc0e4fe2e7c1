/*
 * Three motion kinds that a camera move can be tagged with.
 */
namespace com.bribevex.SDK.Cameras
{
    public enum MotionType
    {
        Uniform,
        UniformAcceleration,
        UniformRetarded,
    }
}
