using System.Collections.Generic;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A type package: the item types, enum types and mime types it defines.
    /// </summary>
    public interface IPackage
    {
        string SimpleName { get; }

        string PhysicalFqn { get; }

        string Description { get; }

        int Version { get; }

        bool SystemStorage { get; }

        IList<IEnumType> EnumTypes { get; }

        IList<IItemType> ItemTypes { get; }

        IList<IMimeType> MimeTypes { get; }

        IList<IRelationshipType> RelationshipTypes { get; }

        IEnumerable<IPackage> RequiredPackages { get; }
    }
}
