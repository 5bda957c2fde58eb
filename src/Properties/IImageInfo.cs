namespace TELVEVIO.InfoPlatform.Core.Properties
{
    /// <summary>
    /// A named image.
    /// </summary>
    public interface IImageInfo
    {
        string Name { get; }
    }
}
