namespace TELVEVIO.InfoPlatform.Core.Xml.MetadataModel
{
    /// <summary>
    /// An element with a physical fully qualified name: the name it has where it is stored.
    /// </summary>
    public interface IPhysicalFqn
    {
        string PhysicalFqn { get; }
    }
}
