/*
 * Holds one repository item: plain values such as DisplayName and Description live in a field
 * dictionary, and property objects are made from the item's type on first request and then cached
 * by name. The item gets its name, type and place through Initialize, which PropertyImpl.Attach
 * calls before anything else, and its FullyQualifiedName is built up through its parent property.
 * Every write to a field, and every read of Permissions, first hands Persistence.RecordUndo a
 * closure that puts back the earlier state. Shortcut items resolve through NameResolver to the
 * item they lead to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TELVEVIO.InfoPlatform.Core.Collections;
using TELVEVIO.InfoPlatform.Core.Extensibility;
using TELVEVIO.InfoPlatform.Core.Namespace;
using TELVEVIO.InfoPlatform.Core.Runtime;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using TELVEVIO.InfoPlatform.Core.Runtime.Security;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// An item of the in-memory repository. Its property objects are kept by name and made on
    /// first use, so that the type system can read its own items without asking their types.
    /// </summary>
    internal class ItemImpl : IItem, IItemSystemAccess
    {
        /// <summary>
        /// The keys ignore case, so Prop("value") and Prop("VALUE") both reach the object that was
        /// stored under the property type's own spelling.
        /// </summary>
        private readonly Dictionary<string, PropertyImpl> m_Properties = new Dictionary<string, PropertyImpl>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// These keys are case-sensitive, and a missing key reads as the caller's fallback through
        /// GetField.
        /// </summary>
        private readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();
        private readonly ItemPermissionsImpl m_Permissions = new ItemPermissionsImpl();
        /// <summary>
        /// Only Initialize sets this. While it is null, both FullyQualifiedName and
        /// PropertyImpl.FullyQualifiedName give the empty string.
        /// </summary>
        private PropertyImpl m_ParentProperty;

        public string Name { get; private set; }

        public string DisplayName
        {
            get { return GetField<string>("DisplayName"); }
            set { SetField("DisplayName", value); }
        }

        public string Description
        {
            get { return GetField<string>("Description"); }
            set { SetField("Description", value); }
        }

        public string IconIndex
        {
            // This is null when the item's type has no icon set.
            get { return Type.Icon?.Name; }
        }

        /// <summary>
        /// An item held by a reference property is reached as the property itself.
        /// </summary>
        public string FullyQualifiedName
        {
            get
            {
                if (m_ParentProperty == null)
                {
                    return string.Empty;
                }
                // Any other item adds its own name to the property's name: an item named Pump,
                // held by a property whose FQN is P, gets P with Pump appended.
                return m_ParentProperty is ReferencePropertyImpl
                    ? m_ParentProperty.FullyQualifiedName
                    : FQN.AppendNamePart(m_ParentProperty.FullyQualifiedName, Name);
            }
        }

        /// <summary>
        /// Differs from the FullyQualifiedName only on a shortcut: there it is the PhysicalFqn of
        /// its target, or the target name when nothing resolves.
        /// </summary>
        public string PhysicalFqn
        {
            get
            {
                if (!IsShortcut)
                {
                    return FullyQualifiedName;
                }
                // Target.PhysicalFqn recurses, so a chain of shortcuts is followed to the physical
                // item. The stored TargetFqn is returned only when nothing resolves.
                return Target?.PhysicalFqn ?? (string)this["TargetFqn"];
            }
        }

        public IItemType ItemType
        {
            get { return Type; }
        }

        public IItem Parent
        {
            get { return m_ParentProperty?.Item; }
        }

        public IProperty ParentProperty
        {
            get { return m_ParentProperty; }
        }

        public INameDictionaryList<IProperty> Properties
        {
            // A new view is built on every read. Enumerating it calls Prop for each property type,
            // which creates any property objects that are still missing.
            get { return new NameDictionaryListImpl<IProperty>(() => Type.AllPropertyTypes().Select(propertyType => (propertyType.Name, (IProperty)Prop(propertyType.Name)))); }
        }

        public INameDictionaryList<IPropertyType> PropertyTypes
        {
            get { return Type.PropertyTypes; }
        }

        public IItemPermissions Permissions
        {
            get
            {
                // The returned object can be changed in place, so the current flag and a copy of
                // the ACL are taken first, letting the undo closure restore them.
                bool isInherited = m_Permissions.IsInherited;
                var acl = m_Permissions.ACL.ToList();
                Persistence.RecordUndo(() =>
                {
                    m_Permissions.IsInherited = isInherited;
                    m_Permissions.ACL.Clear();
                    m_Permissions.ACL.AddRange(acl);
                });
                return m_Permissions;
            }
        }

        public object this[string propertyName]
        {
            // DeclaredProp throws ArgumentException for a name the type does not declare, while
            // Prop would return null.
            get { return DeclaredProp(propertyName).Value; }
            set
            {
                PropertyImpl property = DeclaredProp(propertyName);
                // Only the indexer checks IsWriteable; SetPropValue writes without this check.
                if (!property.IsWriteable)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The property '{0}' is not writeable.", property.FullyQualifiedName));
                }
                property.SetValue(value);
            }
        }

        public bool IsPersisted { get; internal set; } = true;

        public void SetPropValue(string propertyName, object value)
        {
            DeclaredProp(propertyName).SetValue(value);
        }

        public void Delete()
        {
            m_ParentProperty.Remove(this);
        }

        internal ItemTypeImpl Type { get; private set; }

        internal bool IsShortcut
        {
            // The type is compared by reference with the built-in Shortcut type.
            get { return Type == TypeRepository.Instance.BuiltIn("Shortcut"); }
        }

        /// <summary>
        /// The item a shortcut leads to (null when nothing resolves); any other item itself.
        /// </summary>
        internal ItemImpl Target
        {
            // Passing true makes GetItem take Target of what it finds, so a shortcut to a shortcut
            // ends at the final item.
            get { return IsShortcut ? NameResolver.GetItem((string)this["TargetFqn"], true) : this; }
        }

        /// <summary>
        /// This must run before Type, Name or Prop are used. Attach calls it first.
        /// </summary>
        internal void Initialize(ItemTypeImpl type, PropertyImpl parentProperty, string name)
        {
            Type = type;
            m_ParentProperty = parentProperty;
            Name = name;
        }

        /// <summary>
        /// The property of that name, made on first use; null when the item's type has none.
        /// </summary>
        internal PropertyImpl Prop(string name)
        {
            // The first call with a name such as "value" finds the type's "Value" property type,
            // which is matched ignoring case. It makes the property and stores it under "Value".
            // Later calls in any casing return the same object.
            if (!m_Properties.TryGetValue(name, out PropertyImpl property))
            {
                // Type is an ItemTypeImpl, so this reads its hiding PropertyTypes, meaning the
                // type's declared and inherited property types, not the properties of the ItemType
                // item.
                var propertyType = (PropertyTypeImpl)Type.PropertyTypes[name];
                if (propertyType == null)
                {
                    return null;
                }
                property = propertyType.NewProperty(this);
                m_Properties.Add(propertyType.Name, property);
            }
            return property;
        }

        /// <summary>
        /// The items held by the collection property of that name.
        /// </summary>
        internal IEnumerable<ItemImpl> Members(string collectionName)
        {
            // The name must belong to a collection property, because the cast to
            // CollectionPropertyImpl fails for any other kind.
            return ((CollectionPropertyImpl)Prop(collectionName)).Members;
        }

        internal void AddProp(PropertyImpl property)
        {
            // ItemTypeImpl uses this in its constructor before Type is set, so these properties
            // exist without a type lookup. Dictionary.Add throws on a name that is already
            // present, even if the casing differs.
            m_Properties.Add(property.Name, property);
        }

        internal T GetField<T>(string key, T fallback = default(T))
        {
            // The cast to T throws InvalidCastException if the stored value is of another type.
            return m_Fields.TryGetValue(key, out object value) ? (T)value : fallback;
        }

        internal void SetField(string key, object value)
        {
            // The undo puts the old value back, or removes the key if it did not exist before. It
            // is recorded before the change is made.
            bool had = m_Fields.TryGetValue(key, out object old);
            Persistence.RecordUndo(() =>
            {
                if (had)
                {
                    m_Fields[key] = old;
                }
                else
                {
                    m_Fields.Remove(key);
                }
            });
            m_Fields[key] = value;
        }

        private PropertyImpl DeclaredProp(string propertyName)
        {
            return Prop(propertyName) ?? throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The item '{0}' has no property '{1}'.", FullyQualifiedName, propertyName), "propertyName");
        }
    }
}
