using TELVEVIO.InfoPlatform.Core.Properties;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// An image of TypeSystem.Images.
    /// </summary>
    internal class ImageInfoImpl : ItemImpl, IImageInfo
    {
    }
}
