/*
 * Wraps one named image as an item type's icon, and only the image varies: every instance reports
 * itself as the default and as used for the unselected state.
 */
using TELVEVIO.InfoPlatform.Core.Properties;
using TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// The default icon of an item type.
    /// </summary>
    internal class TypeImageImpl : ITypeImage
    {
        internal TypeImageImpl(IImageInfo namedImage)
        {
            NamedImage = namedImage;
        }

        public ImageUse ImageUse
        {
            get { return ImageUse.Unselected; }
        }

        public bool IsDefault
        {
            get { return true; }
        }

        public IImageInfo NamedImage { get; }
    }
}
