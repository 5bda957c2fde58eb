namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// The Mime data type.
    /// </summary>
    public interface IMimeDataType : IDataType
    {
        IMimeType MimeType { get; }
    }
}
