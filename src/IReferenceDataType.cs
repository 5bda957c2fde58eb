/*
 * Describes values of reference property types, which hold at most one item of TargetItemType.
 */
namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Reference data type.
    /// </summary>
    public interface IReferenceDataType : IDataType
    {
        string RelationShipTypeName { get; }

        IItemType TargetItemType { get; }

        bool IsComposite { get; set; }

        bool IsNullable { get; set; }
    }
}
