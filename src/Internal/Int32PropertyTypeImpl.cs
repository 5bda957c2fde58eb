using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of the Int32 data type.
    /// </summary>
    internal sealed class Int32PropertyTypeImpl : PropertyTypeImpl, IInt32PropertyType, IInt32ParameterType, IInt32DataType
    {
        public Int32PropertyTypeImpl()
            : base(typeof(int))
        {
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
