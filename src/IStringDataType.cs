namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The String data type.
    /// </summary>
    public interface IStringDataType : IDataType
    {
    }
}
