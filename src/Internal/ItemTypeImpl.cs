using System;
using System.Collections.Generic;
using System.Linq;
using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Properties;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// An item type. It holds its Inheritance, Properties and TotalPropertyTypes from the start,
    /// since its property types are read from them, also when it describes itself.
    /// </summary>
    internal class ItemTypeImpl : ItemImpl, IItemType
    {
        internal ItemTypeImpl()
        {
            AddProp(new CollectionPropertyImpl(this, "Inheritance"));
            AddProp(new CollectionPropertyImpl(this, "Properties"));
            AddProp(new CollectionPropertyImpl(this, "TotalPropertyTypes", AllPropertyTypes));
        }

        public string DefaultStorageEntityName
        {
            get { return null; }
        }

        public ConstructionInfo ConstructionInfo
        {
            get { return ConstructionInfo.Public; }
        }

        public IPropertyType DefaultProperty
        {
            get { return GetField<IPropertyType>("DefaultProperty"); }
        }

        public IEnumerable<IItemType> ExplicitBaseTypes
        {
            get { return Members("Inheritance").Select(member => member.Target).OfType<IItemType>().ToList(); }
        }

        /// <summary>
        /// The type, its base types recursively, and the Object type.
        /// </summary>
        public IEnumerable<IItemType> ImplementedItemTypes
        {
            get { return new IItemType[] { this }.Concat(ExplicitBaseTypes.SelectMany(baseType => baseType.ImplementedItemTypes)).Append(TypeRepository.Instance.BuiltIn("Object")).Distinct().ToList(); }
        }

        public IOperation[] OwnedOperations
        {
            get { return Members("Operations").Cast<IOperation>().ToArray(); }
        }

        public IParentConstraint[] TypeSpecificParentConstraints
        {
            get { return Members("ParentConstraints").Cast<IParentConstraint>().ToArray(); }
        }

        public IPropertyType[] OwnedProperties
        {
            get { return Members("Properties").Cast<IPropertyType>().ToArray(); }
        }

        public ITypeImage[] OwnedTypeImages
        {
            get { return Icon == null ? new ITypeImage[0] : new ITypeImage[] { new TypeImageImpl(Icon) }; }
        }

        /// <summary>
        /// The property types of this type (as an item, its PropertyTypes are those of the ItemType type).
        /// </summary>
        public new INameDictionaryList<IPropertyType> PropertyTypes
        {
            get { return new NameDictionaryListImpl<IPropertyType>(() => AllPropertyTypes().Select(propertyType => (propertyType.Name, (IPropertyType)propertyType))); }
        }

        public IItem GetPackage()
        {
            return Parent;
        }

        public bool IsA(IItemType itemType)
        {
            return ImplementedItemTypes.Contains(itemType);
        }

        public void SetIcon(IImageInfo imageInfo)
        {
            SetField("Icon", imageInfo);
        }

        public T CreatePropertyType<T>(string name, object defaultValue = null)
        {
            return (T)(object)PropertyTypeImpl.Create((CollectionPropertyImpl)Prop("Properties"), TypeRepository.Instance.BuiltIn("PropertyType"), typeof(T), name, defaultValue);
        }

        public void SetDefaultProperty(IPropertyType propertyType)
        {
            SetField("DefaultProperty", propertyType);
        }

        public IOperation CreateOperation(string name)
        {
            return (IOperation)Prop("Operations").CreateItem(TypeRepository.Instance.BuiltIn("Operation"), name);
        }

        internal IImageInfo Icon
        {
            get { return GetField<IImageInfo>("Icon"); }
        }

        /// <summary>
        /// Makes the objects of the built-in types that the platform describes by their own classes.
        /// </summary>
        internal Func<ItemImpl> Factory { get; set; }

        internal ItemImpl NewItem()
        {
            return Factory?.Invoke() ?? new ItemImpl();
        }

        /// <summary>
        /// The property types of the base types, in Inheritance order, then the type's own.
        /// </summary>
        internal IEnumerable<PropertyTypeImpl> AllPropertyTypes()
        {
            return ExplicitBaseTypes.Cast<ItemTypeImpl>().SelectMany(baseType => baseType.AllPropertyTypes())
                .Concat(Members("Properties").Cast<PropertyTypeImpl>())
                .DistinctBy(propertyType => propertyType.Name, StringComparer.OrdinalIgnoreCase);
        }
    }
}
