namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A property type whose values are of the Collection data type.
    /// </summary>
    public interface ICollectionPropertyType : IPropertyType
    {
        ICollectionDataType CollectionDataType { get; }
    }
}
