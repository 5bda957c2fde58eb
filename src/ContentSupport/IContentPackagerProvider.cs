using System.Collections.Generic;
using System.IO;

namespace TELVEVIO.InfoPlatform.Core.ContentSupport
{
    /// <summary>
    /// Import / export capabilities can be scoped across multiple levels.
    /// This interface defines the signature of the singleton operations.
    /// </summary>
    public interface IContentPackagerProvider
    {
        /// <summary>
        /// Every member mirrors a static method of ContentPackagerHelper with the same signature.
        /// </summary>
        IList<ContentPackageInfo> GetPackageInfo(string packageFilePath);
        IEnumerable<Stream> GetInstancePackageStreams(string packageFilePath);
        void MergeContentPackages(string mergedPackageFilePath, string[] orderedPackageFilePaths);
        string GetUniqueTempPath();
    }
}
