using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type of binary values: its MimeType shortcut names their mime type.
    /// </summary>
    internal sealed class MimePropertyTypeImpl : PropertyTypeImpl, IMimePropertyType, IMimeParameterType, IMimeDataType
    {
        public MimePropertyTypeImpl()
            : base(typeof(byte[]))
        {
        }

        public IMimeType MimeType
        {
            get { return Referenced<IMimeType>("MimeType"); }
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
