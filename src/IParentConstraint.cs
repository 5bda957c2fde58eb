namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property of an item type that accepts items of the constrained type.
    /// </summary>
    public interface IParentConstraint
    {
        IItemType AcceptedParentItemType { get; }

        IPropertyType AcceptedParentPropertyType { get; }
    }
}
