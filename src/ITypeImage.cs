using TELVEVIO.InfoPlatform.Core.Properties;
using TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import;

namespace TELVEVIO.InfoPlatform.Core
{
    /// <summary>
    /// An image of an item type.
    /// </summary>
    public interface ITypeImage
    {
        ImageUse ImageUse { get; }

        bool IsDefault { get; }

        IImageInfo NamedImage { get; }
    }
}
