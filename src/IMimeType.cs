namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// A mime type of binary values.
    /// </summary>
    public interface IMimeType
    {
        string Name { get; }

        string Extension { get; }
    }
}
