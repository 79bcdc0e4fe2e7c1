namespace com.bribevex.SDK
{
    /// <summary>
    /// The value is the divisor applied to texture sizes.
    /// </summary>
    public enum ResourceQuality
    {
        Sd = 1,
    }

    public enum ResourcePathPriorityType
    {
        /// <summary>
        /// Downloaded files under the persistent data path come before the shipped ones.
        /// </summary>
        PersistentDataPathPriority,
    }
}
