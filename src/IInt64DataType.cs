namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Int64 data type.
    /// </summary>
    public interface IInt64DataType : IDataType
    {
    }
}
