namespace com.bribevex.SDK
{
    /// <summary>
    /// Named after the canvases under the UI root, bottom to top; each name is also the sorting
    /// layer of its canvas. Max counts the layers.
    /// </summary>
    public enum SortingLayerType
    {
        Default,
        UIBottom,
        UIMiddle,
        UIPopUp,
        UITop,
        Max,
    }

    public enum Tag
    {
        Untagged,
        MainCamera,
        UIRoot,
        ColliderTrigger,
    }

    /// <summary>
    /// The value is the layer index.
    /// </summary>
    public enum Layer
    {
        UI_Ex = 8,
        SceneHighlight = 9,
    }

    /// <summary>
    /// The value is the camera depth.
    /// </summary>
    public enum CameraDepth
    {
        SceneHighlight = 1,
    }

    public static class GameConstant
    {
        /// <summary>
        /// Layer of models shown through the interface 3D cameras.
        /// </summary>
        public const int ActorLayer = 10;
    }

    public enum EffectType
    {
        BindToBodyPoint,
        FollowBodyPoint,
        BornInBodyPoint,
        BindToTransform,
        BornInWorld,
    }

    /// <summary>
    /// Names of the model points; ModelHelper finds them by child name.
    /// </summary>
    public enum BodyPoint
    {
        FX_GasVent,
        Part_Turret,
        Part_Base,
        Shadow_Base,
    }

    public enum UIActorGroupType
    {
        Default,
        Max,
    }

    public enum ActingType
    {
        Position,
        RectPosition,
        LineRendererStartPosition,
        LineRendererEndPosition,
        Scale,
        Rotation,
        Color,
        Alpha,
        ImageFill,
        ImageTiled,
        TextNumber,
    }

    public enum MoveDirection
    {
        Horizontal,
        Vertical,
    }
}
