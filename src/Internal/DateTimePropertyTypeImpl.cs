using System;
using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the DateTime data type.
    /// </summary>
    internal sealed class DateTimePropertyTypeImpl : PropertyTypeImpl, IDateTimePropertyType, IDateTimeParameterType, IDateTimeDataType
    {
        public DateTimePropertyTypeImpl()
            : base(typeof(DateTime))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
