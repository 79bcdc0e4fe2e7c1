namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Cell templates of a UIMultiSmartScrollViewContent; the value indexes its per-cell sizes.
    /// </summary>
    public enum UIWrapContentTemplateType
    {
        NormalTemplate,
        TemplateA,
    }
}
