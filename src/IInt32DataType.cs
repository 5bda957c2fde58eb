namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Int32 data type.
    /// </summary>
    public interface IInt32DataType : IDataType
    {
    }
}
