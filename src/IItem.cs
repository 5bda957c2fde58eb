using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Runtime.Security;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// An item of the repository: a node of the item tree, typed by an item type.
    /// </summary>
    public interface IItem
    {
        string Name { get; }

        string DisplayName { get; set; }

        string Description { get; set; }

        string IconIndex { get; }

        string FullyQualifiedName { get; }

        string PhysicalFqn { get; }

        IItemType ItemType { get; }

        IItem Parent { get; }

        IProperty ParentProperty { get; }

        INameDictionaryList<IProperty> Properties { get; }

        INameDictionaryList<IPropertyType> PropertyTypes { get; }

        IItemPermissions Permissions { get; }

        object this[string propertyName] { get; set; }

        void Delete();
    }
}
