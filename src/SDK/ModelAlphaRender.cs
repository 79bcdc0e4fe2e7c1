namespace com.bribevex.SDK
{
    public static class ModelAlphaRender
    {
        /// <summary>
        /// How a model's transparency is drawn; None draws it opaque.
        /// </summary>
        public enum AlphaType
        {
            None,
        }
    }
}
