using System;
using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the TimeSpan data type.
    /// </summary>
    internal sealed class TimeSpanPropertyTypeImpl : PropertyTypeImpl, ITimeSpanPropertyType, ITimeSpanParameterType, ITimeSpanDataType
    {
        public TimeSpanPropertyTypeImpl()
            : base(typeof(TimeSpan))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
