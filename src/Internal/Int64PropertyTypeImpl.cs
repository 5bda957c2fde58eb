using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the Int64 data type.
    /// </summary>
    internal sealed class Int64PropertyTypeImpl : PropertyTypeImpl, IInt64PropertyType, IInt64ParameterType, IInt64DataType
    {
        public Int64PropertyTypeImpl()
            : base(typeof(long))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
