using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the Single data type.
    /// </summary>
    internal sealed class SinglePropertyTypeImpl : PropertyTypeImpl, ISinglePropertyType, ISingleParameterType, ISingleDataType
    {
        public SinglePropertyTypeImpl()
            : base(typeof(float))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
