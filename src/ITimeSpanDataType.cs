namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The TimeSpan data type.
    /// </summary>
    public interface ITimeSpanDataType : IDataType
    {
    }
}
