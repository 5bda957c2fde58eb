/*
 * Describes a property type that holds at most one item and also serves as its own reference data
 * type. It supplies the unordered end and the upper bound of 1 that RelationshipPropertyTypeImpl's
 * TargetEndPoint reads, and makes a ReferencePropertyImpl for each owning item.
 */
using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type that holds one item.
    /// </summary>
    internal sealed class ReferencePropertyTypeImpl : RelationshipPropertyTypeImpl, IReferencePropertyType, IReferenceParameterType, IReferenceDataType
    {
        public IReferenceDataType ReferenceDataType
        {
            get { return this; }
        }

        public bool IsNullable
        {
            get { return GetField("IsNullable", true); }
            set { SetField("IsNullable", value); }
        }

        protected override bool IsOrderedEnd
        {
            get { return false; }
        }

        protected override int UpperBound
        {
            // Together with the end point's fixed lower bound of 0, this gives the 0..1
            // cardinality.
            get { return 1; }
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }

        internal override PropertyImpl NewProperty(ItemImpl owner)
        {
            return new ReferencePropertyImpl(owner, Name);
        }
    }
}
