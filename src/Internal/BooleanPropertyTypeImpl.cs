using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the Boolean data type.
    /// </summary>
    internal sealed class BooleanPropertyTypeImpl : PropertyTypeImpl, IBooleanPropertyType, IBooleanParameterType, IBooleanDataType
    {
        public BooleanPropertyTypeImpl()
            : base(typeof(bool))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
