/*
 * Serves as both the property type and the data type of collection properties; each item's
 * property of this type is a CollectionPropertyImpl.
 */
using TELVEVIO.InfoPlatform.Core.Interface;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A property or parameter type that holds a list of items.
    /// </summary>
    internal sealed class CollectionPropertyTypeImpl : RelationshipPropertyTypeImpl, ICollectionPropertyType, ICollectionParameterType, ICollectionDataType
    {
        public ICollectionDataType CollectionDataType
        {
            get { return this; }
        }

        public bool IsOrdered
        {
            get { return GetField<bool>("IsOrdered"); }
            set { SetField("IsOrdered", value); }
        }

        protected override bool IsOrderedEnd
        {
            get { return IsOrdered; }
        }

        protected override int UpperBound
        {
            // -1 means no limit on how many items the target end takes.
            get { return -1; }
        }

        public override void Accept(IPropertyTypeVisitor visitor)
        {
            visitor.Visit(this);
        }

        internal override PropertyImpl NewProperty(ItemImpl owner)
        {
            // No computed members are passed, so the property shows the members it holds itself.
            return new CollectionPropertyImpl(owner, Name);
        }
    }
}
