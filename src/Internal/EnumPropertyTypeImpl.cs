using System;
using System.Globalization;
using System.Linq;
using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type whose values are the values of its EnumType; text is taken as
    /// a value's name.
    /// </summary>
    internal sealed class EnumPropertyTypeImpl : PropertyTypeImpl, IEnumPropertyType, IEnumParameterType, IEnumDataType
    {
        public EnumPropertyTypeImpl()
            : base(typeof(IEnumValue))
        {
        }

        public IEnumType EnumType
        {
            get { return Referenced<IEnumType>("EnumType"); }
        }

        /// <summary>
        /// The enum default value, else the first value of the enum type.
        /// </summary>
        public override object CanonicalDefaultValue
        {
            get { return DefaultValue as IEnumValue ?? EnumType?.EnumValues.FirstOrDefault(); }
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }

        internal override object ConvertValue(object value)
        {
            if (!(value is string name))
            {
                return value;
            }
            return EnumType.EnumValues.FirstOrDefault(enumValue => string.Equals(enumValue.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The enum type '{0}' has no value '{1}'.", EnumType.Name, name), "value");
        }
    }
}
