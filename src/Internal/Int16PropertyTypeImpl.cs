using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the Int16 data type.
    /// </summary>
    internal sealed class Int16PropertyTypeImpl : PropertyTypeImpl, IInt16PropertyType, IInt16ParameterType, IInt16DataType
    {
        public Int16PropertyTypeImpl()
            : base(typeof(short))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
