namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Enum data type.
    /// </summary>
    public interface IEnumDataType : IDataType
    {
        IEnumType EnumType { get; }
    }
}
