/*
 * Declares an item type: its names, base and implemented types, property types, operations, parent
 * constraints and images, with calls that add property types and operations or set the icon and
 * default property. IProperty.CreateItem takes one to type the item it makes.
 */
using System.Collections.Generic;
using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Properties;
using TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// An item type: describes the properties and operations of its items.
    /// </summary>
    public interface IItemType
    {
        string Name { get; }

        string DisplayName { get; set; }

        string Description { get; set; }

        string PhysicalFqn { get; }

        string DefaultStorageEntityName { get; }

        ConstructionInfo ConstructionInfo { get; }

        IPropertyType DefaultProperty { get; }

        IEnumerable<IItemType> ExplicitBaseTypes { get; }

        IEnumerable<IItemType> ImplementedItemTypes { get; }

        IOperation[] OwnedOperations { get; }

        /// <summary>
        /// Each constraint names an item type and its property type that accept items of this type.
        /// </summary>
        IParentConstraint[] TypeSpecificParentConstraints { get; }

        IPropertyType[] OwnedProperties { get; }

        ITypeImage[] OwnedTypeImages { get; }

        INameDictionaryList<IPropertyType> PropertyTypes { get; }

        IItem GetPackage();

        bool IsA(IItemType itemType);

        void SetIcon(IImageInfo imageInfo);

        T CreatePropertyType<T>(string name, object defaultValue = null);

        void SetDefaultProperty(IPropertyType propertyType);

        IOperation CreateOperation(string name);
    }
}
