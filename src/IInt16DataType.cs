namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Int16 data type.
    /// </summary>
    public interface IInt16DataType : IDataType
    {
    }
}
