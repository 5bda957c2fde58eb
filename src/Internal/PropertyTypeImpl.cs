using System;
using System.Linq;
using TELVEVIO.InfoPlatform.Core.Conversion;
using TELVEVIO.InfoPlatform.Core.Interface;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property type, or an operation's parameter type (the two differ in their item type
    /// only). It is its own data type: each kind of data type is a subclass that implements the
    /// typed interfaces of its kind.
    /// </summary>
    internal abstract class PropertyTypeImpl : ItemImpl, IPropertyType, IParameterType, IDataType
    {
        private static readonly Type[] s_Kinds =
        {
            typeof(AnyPropertyTypeImpl), typeof(BooleanPropertyTypeImpl), typeof(DateTimePropertyTypeImpl),
            typeof(DoublePropertyTypeImpl), typeof(Int16PropertyTypeImpl), typeof(Int32PropertyTypeImpl),
            typeof(Int64PropertyTypeImpl), typeof(SinglePropertyTypeImpl), typeof(StringPropertyTypeImpl),
            typeof(TimeSpanPropertyTypeImpl), typeof(MimePropertyTypeImpl), typeof(EnumPropertyTypeImpl),
            typeof(ReferencePropertyTypeImpl), typeof(CollectionPropertyTypeImpl)
        };

        private readonly Type m_ValueType;

        protected PropertyTypeImpl(Type valueType)
        {
            m_ValueType = valueType;
        }

        public bool IsVolatile
        {
            get { return GetField<bool>("IsVolatile"); }
            set { SetField("IsVolatile", value); }
        }

        public bool IsWriteable
        {
            get { return GetField("IsWriteable", true); }
            set { SetField("IsWriteable", value); }
        }

        public AccessRights AccessRights
        {
            get { return IsWriteable ? AccessRights.ReadWrite : AccessRights.Read; }
        }

        public IDataType DataType
        {
            get { return this; }
        }

        /// <summary>
        /// The target of the DefaultValue reference where there is one, else the value as given.
        /// </summary>
        public object DefaultValue
        {
            get { return (Prop("DefaultValue") as ReferencePropertyImpl)?.TargetItem ?? GetField<object>("DefaultValue"); }
        }

        public ParameterDirection Direction
        {
            get { return GetField("Direction", ParameterDirection.In); }
            set { SetField("Direction", value); }
        }

        public virtual object CanonicalDefaultValue
        {
            get { return m_ValueType == typeof(string) ? string.Empty : m_ValueType.IsValueType ? Activator.CreateInstance(m_ValueType) : null; }
        }

        public abstract void Accept(IPropertyTypeVisitor visitor);

        internal virtual object ConvertValue(object value)
        {
            return ValueConverter.ConvertTo(value, m_ValueType);
        }

        internal virtual PropertyImpl NewProperty(ItemImpl owner)
        {
            return new PropertyImpl(owner, Name);
        }

        /// <summary>
        /// The item a reference property of this type leads to, as T.
        /// </summary>
        protected T Referenced<T>(string propertyName)
            where T : class
        {
            return Prop(propertyName)?.Value as T;
        }

        /// <summary>
        /// Makes a property or parameter type of the kind that implements T in the collection.
        /// A mime type also gets a MimeType shortcut to application/octet-stream.
        /// </summary>
        internal static PropertyTypeImpl Create(CollectionPropertyImpl collection, ItemTypeImpl itemType, Type kind, string name, object defaultValue)
        {
            var propertyType = (PropertyTypeImpl)Activator.CreateInstance(s_Kinds.First(kind.IsAssignableFrom));
            collection.Attach(propertyType, itemType, name);
            if (defaultValue != null)
            {
                propertyType.SetField("DefaultValue", defaultValue);
            }
            if (propertyType is MimePropertyTypeImpl)
            {
                propertyType.Prop("MimeType").CreateShortcut("TypeSystem.MimeTypes.application/octet-stream");
            }
            return propertyType;
        }
    }
}
