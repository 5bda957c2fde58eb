namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
    /// <summary>
    /// Used to lazy load binary content on request.
    /// </summary>
    /// <param name="resourceName">The name of the resource being requested.</param>
    /// <returns>Returns the requested binary content as a byte array.</returns>
    internal delegate byte[] GetMimePropertyDataDelegate(string resourceName);
}
