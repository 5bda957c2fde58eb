using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the Double data type.
    /// </summary>
    internal sealed class DoublePropertyTypeImpl : PropertyTypeImpl, IDoublePropertyType, IDoubleParameterType, IDoubleDataType
    {
        public DoublePropertyTypeImpl()
            : base(typeof(double))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
