namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Single data type.
    /// </summary>
    public interface ISingleDataType : IDataType
    {
    }
}
