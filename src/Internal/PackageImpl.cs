/*
 * Describes a package item from the members of its "ItemTypes" and "EnumTypes" collection
 * properties. Mime types, relationship types and required packages are derived from the property
 * types that its item types declare themselves, so each read recomputes them.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A type package item: the item types and enum types it holds, and what they use.
    /// </summary>
    internal class PackageImpl : ItemImpl, IPackage
    {
        public string SimpleName
        {
            get { return Name; }
        }

        public int Version
        {
            get { return (int)this["Version"]; }
        }

        public bool SystemStorage
        {
            get { return true; }
        }

        public IList<IEnumType> EnumTypes
        {
            get { return Members("EnumTypes").Cast<IEnumType>().ToList(); }
        }

        public IList<IItemType> ItemTypes
        {
            get { return Members("ItemTypes").Cast<IItemType>().ToList(); }
        }

        public IList<IMimeType> MimeTypes
        {
            // Mime property types without a MimeType are skipped, and one mime type used by
            // several properties appears only once.
            get { return OwnedPropertyTypes.OfType<IMimeDataType>().Select(mimeDataType => mimeDataType.MimeType).Where(mimeType => mimeType != null).Distinct().ToList(); }
        }

        public IList<IRelationshipType> RelationshipTypes
        {
            get { return OwnedPropertyTypes.OfType<IRelationshipType>().ToList(); }
        }

        /// <summary>
        /// The other packages of the types that its item types implement or point at.
        /// </summary>
        public IEnumerable<IPackage> RequiredPackages
        {
            get
            {
                // ImplementedItemTypes includes each type itself and the Object type, so the
                // package holding Object is listed unless it is this one. Types of this package
                // are dropped by comparing references.
                return ItemTypes.SelectMany(itemType => itemType.ImplementedItemTypes)
                    .Concat(OwnedPropertyTypes.OfType<RelationshipPropertyTypeImpl>().Select(propertyType => propertyType.TargetItemType))
                    .Select(itemType => (IPackage)itemType.GetPackage())
                    .Where(package => package != this)
                    .Distinct()
                    .ToList();
            }
        }

        private IEnumerable<IPropertyType> OwnedPropertyTypes
        {
            // Only the properties each item type declares itself count here, not inherited ones.
            get { return ItemTypes.SelectMany(itemType => itemType.OwnedProperties); }
        }
    }
}
