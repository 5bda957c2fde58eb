namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A parent constraint: the item type and property type its shortcuts point at.
    /// </summary>
    internal class ParentConstraintImpl : ItemImpl, IParentConstraint
    {
        public IItemType AcceptedParentItemType
        {
            get { return this["ItemType"] as IItemType; }
        }

        public IPropertyType AcceptedParentPropertyType
        {
            get { return this["PropertyType"] as IPropertyType; }
        }
    }
}
