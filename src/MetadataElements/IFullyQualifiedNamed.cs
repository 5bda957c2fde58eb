namespace TELVEVIO.InfoPlatform.Core.MetadataElements
{
    /// <summary>
    /// An element with a fully qualified name.
    /// </summary>
    public interface IFullyQualifiedNamed
    {
        string FullyQualifiedName { get; }
    }
}
