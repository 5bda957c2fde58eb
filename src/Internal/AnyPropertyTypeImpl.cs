using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the Any data type.
    /// </summary>
    internal sealed class AnyPropertyTypeImpl : PropertyTypeImpl, IAnyPropertyType, IAnyParameterType
    {
        public AnyPropertyTypeImpl()
            : base(typeof(object))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
