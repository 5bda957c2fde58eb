namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The relationship that a reference or collection property type makes between two item types.
    /// </summary>
    public interface IRelationshipType
    {
        string Name { get; }

        string DisplayName { get; }

        string Description { get; }

        IRelationshipEndPoint SourceEndPoint { get; }

        IRelationshipEndPoint TargetEndPoint { get; }
    }
}
