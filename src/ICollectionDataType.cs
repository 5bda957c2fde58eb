/*
 * Describes values of collection property types; CollectionPropertyTypeImpl implements it and
 * returns itself from CollectionDataType.
 */
namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Collection data type.
    /// </summary>
    public interface ICollectionDataType : IDataType
    {
        string RelationShipTypeName { get; }

        IItemType TargetItemType { get; }

        bool IsComposite { get; set; }

        bool IsOrdered { get; set; }
    }
}
