namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// Indicates what action should be taken when content being imported
    /// corresponds to an existing item with the same fully qualified name.
    /// </summary>
    public enum ImportDirective
    {
        /// <summary>
        /// Indicates that the operation should fail if an existing
        /// item with the same fully qualified name is found.
        /// </summary>
        FailOnExisting = 0,

        /// <summary>
        /// Indicates that the operation should replace existing items
        /// with the same fully qualified name.
        /// </summary>
        AddNewItems = 1,

        /// <summary>
        /// Indicates that the operation should merge existing items
        /// with the same fully qualified name.
        /// </summary>
        Merge = 2,

        /// <summary>
        /// Indicates that the operation should overwrite existing items
        /// with the same fully qualified name.
        /// </summary>
        Overwrite = 3
    }
}
