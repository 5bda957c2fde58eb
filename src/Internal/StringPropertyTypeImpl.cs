using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the String data type.
    /// </summary>
    internal sealed class StringPropertyTypeImpl : PropertyTypeImpl, IStringPropertyType, IStringParameterType, IStringDataType
    {
        public StringPropertyTypeImpl()
            : base(typeof(string))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
