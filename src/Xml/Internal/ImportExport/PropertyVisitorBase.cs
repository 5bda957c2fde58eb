/*
 * Declares one abstract Visit overload for each of the fourteen exported Prop record kinds,
 * matching the fourteen property kinds ImportPropsFromRegularProps produces, so every subclass
 * must handle each kind.
 */
namespace TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport
{
    public abstract class PropertyVisitorBase
    {
        public abstract void Visit(AnyProp property);

        public abstract void Visit(BooleanProp property);

        public abstract void Visit(DateTimeProp property);

        public abstract void Visit(DoubleProp property);

        public abstract void Visit(Int16Prop property);

        public abstract void Visit(Int32Prop property);

        public abstract void Visit(Int64Prop property);

        public abstract void Visit(SingleProp property);

        public abstract void Visit(StringProp property);

        public abstract void Visit(TimeSpanProp property);

        public abstract void Visit(MimeProp property);

        public abstract void Visit(EnumProp property);

        public abstract void Visit(ReferenceProp property);

        public abstract void Visit(CollectionProp property);
        }
}
