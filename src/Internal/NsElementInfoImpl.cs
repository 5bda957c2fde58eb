using TELVEVIO.InfoPlatform.Core.Namespace;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// What a name resolved to: an item, a property, or nothing.
    /// </summary>
    internal class NsElementInfoImpl : INsElementInfo
    {
        internal NsElementInfoImpl(object element)
        {
            Element = element;
        }

        internal object Element { get; }
    }
}
