namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// One end of a relationship type.
    /// </summary>
    public interface IRelationshipEndPoint
    {
        ICardinality Cardinality { get; }

        bool IsComposite { get; }

        bool IsNavigable { get; }

        bool IsOrdered { get; }

        bool IsUnique { get; }

        IItemType ItemType { get; }
    }
}
