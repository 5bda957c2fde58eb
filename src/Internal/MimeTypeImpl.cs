namespace TELVEVIO.InfoPlatform.Core.Internal
{
    /// <summary>
    /// A mime type, with the file extension of its content.
    /// </summary>
    internal class MimeTypeImpl : ItemImpl, IMimeType
    {
        public string Extension
        {
            get { return (string)this["Extension"]; }
        }
    }
}
