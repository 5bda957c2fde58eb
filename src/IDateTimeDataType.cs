namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The DateTime data type.
    /// </summary>
    public interface IDateTimeDataType : IDataType
    {
    }
}
