/*
 * Holds one named property of an owning item, and finds its property type by that name in the
 * owner's type on every use. Plain values are converted to the data type when set, and an undo
 * closure is recorded before the change. Items are created through Attach, which initializes the
 * item, sets its display values and properties, passes it to Put, and then records it as created.
 * Put and Remove are overridden by subclasses that hold items.
 */
using System;
using System.Globalization;
using TELVEVIO.InfoPlatform.Core.MetadataElements;
using TELVEVIO.InfoPlatform.Core.Namespace;
using TELVEVIO.InfoPlatform.Core.Runtime;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;
using TELVEVIO.InfoPlatform.Core.Xml.MetadataModel;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property that holds a value, kept converted to its data type. An unset value reads as
    /// the property type's default value, else the data type's canonical default.
    /// </summary>
    internal class PropertyImpl : IProperty, IFullyQualifiedNamed, IPhysicalFqn
    {
        private object m_Value;
        /// <summary>
        /// This flag is kept apart from m_Value so that a value explicitly set to null does not
        /// read as unset.
        /// </summary>
        private bool m_IsSet;

        internal PropertyImpl(ItemImpl owner, string name)
        {
            Owner = owner;
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The root's property has the root's empty name, so a top-level item's name is its FQN.
        /// </summary>
        public string FullyQualifiedName
        {
            // A property named Items on a top-level item named A gets A with Items appended, and
            // one on the root gets the empty string.
            get { return Owner.ParentProperty == null ? string.Empty : FQN.AppendNamePart(Owner.FullyQualifiedName, Name); }
        }

        public string PhysicalFqn
        {
            get { return Owner.ParentProperty == null ? string.Empty : FQN.AppendNamePart(Owner.PhysicalFqn, Name); }
        }

        public virtual object Value
        {
            get
            {
                if (m_IsSet)
                {
                    return m_Value;
                }
                PropertyTypeImpl propertyType = PropertyType;
                // The default value is converted again on each read of an unset property.
                return propertyType.DefaultValue != null ? propertyType.ConvertValue(propertyType.DefaultValue) : propertyType.CanonicalDefaultValue;
            }
        }

        public IItem Item
        {
            get { return Owner; }
        }

        public int Index
        {
            // The position is matched ignoring case, and it equals the number of property types if
            // the name is not found.
            get { return ((NameDictionaryListImpl<IPropertyType>)Owner.Type.PropertyTypes).IndexOf(Name); }
        }

        public IDataType DataType
        {
            get { return PropertyType.DataType; }
        }

        public bool IsWriteable
        {
            get { return PropertyType.IsWriteable; }
        }

        public IItem CreateItem(IItemType itemType, string name, string displayName = null, string description = null, NamedValueBag properties = null)
        {
            var type = (ItemTypeImpl)itemType;
            return Attach(type.NewItem(), type, name, displayName, description, properties);
        }

        public IItem CreateShortcut(string targetFqn)
        {
            // The shortcut is named after the last part of the target FQN, and TargetFqn is set
            // through the properties bag in Attach.
            return CreateItem(TypeRepository.Instance.BuiltIn("Shortcut"), FQN.GetLastName(targetFqn), null, null, new NamedValueBag { { "TargetFqn", targetFqn } });
        }

        internal ItemImpl Owner { get; }

        internal PropertyTypeImpl PropertyType
        {
            get { return (PropertyTypeImpl)Owner.Type.PropertyTypes[Name]; }
        }

        /// <summary>
        /// Puts a new item into this property. A null or empty name becomes the type's name; a
        /// value the type does not declare is passed over.
        /// </summary>
        internal ItemImpl Attach(ItemImpl item, ItemTypeImpl type, string name, string displayName = null, string description = null, NamedValueBag properties = null)
        {
            // Initialize comes first, because the field setters and Prop below need the item's
            // Type.
            item.Initialize(type, this, string.IsNullOrEmpty(name) ? type.Name : name);
            item.DisplayName = displayName;
            item.Description = description;
            foreach (var property in properties ?? new NamedValueBag())
            {
                // Names the type does not declare are skipped, because Prop returns null for them.
                item.Prop(property.Key)?.SetValue(property.Value);
            }
            // In this base class Put throws, so RecordCreated is never reached for a property that
            // holds a plain value.
            Put(item);
            Persistence.RecordCreated(item);
            return item;
        }

        internal virtual void SetValue(object value)
        {
            object oldValue = m_Value;
            bool wasSet = m_IsSet;
            // The previous value and set flag are captured, so undo can also return the property
            // to its unset state.
            Persistence.RecordUndo(() =>
            {
                m_Value = oldValue;
                m_IsSet = wasSet;
            });
            m_Value = PropertyType.ConvertValue(value);
            m_IsSet = true;
        }

        protected virtual void Put(ItemImpl item)
        {
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The property '{0}' holds no items.", FullyQualifiedName));
        }

        /// <summary>
        /// A property that holds a plain value has no items, so removal does nothing here.
        /// </summary>
        internal virtual void Remove(ItemImpl item)
        {
        }
    }
}
