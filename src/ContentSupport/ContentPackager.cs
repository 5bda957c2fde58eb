using System.Collections.Generic;
using System.IO;

namespace TELVEVIO.InfoPlatform.Core.ContentSupport
{
    /// <summary>
    /// Used to provide the static methods for dealing with content package packaging and unpackaging.
    /// </summary>
    public static class ContentPackager
    {
        /// <summary>
        /// The file name used to report the InstancePackage.
        /// </summary>
        public const string c_InstancePackageFileName = "InstancePackage.iip";
        /// <summary>
        /// These constants repeat the values in ContentPackagerHelper and must stay equal to them,
        /// because package part paths are built from the helper's copies.
        /// </summary>
        private const string c_ManifestMimeType = "application/xml";
        private const string c_RootInstancePackageFolderName = "InstancePackage";
        internal const string c_RootTypePackageFolderName = "TypePackages";

        /// <summary>
        /// Returns the relevant information about each instance package in the
        /// specified package file.
        /// </summary>
        /// <param name="packageFilePath">
        /// The path of the zip file package.
        /// </param>
        /// <returns>
        /// Returns a list of ContentPackageInfo instances.
        /// </returns>
        public static IList<ContentPackageInfo> GetPackageInfo(string packageFilePath)
        {
            // Every instance package stream is opened, read and disposed before this returns, so
            // the caller holds no open streams afterwards.
            return ContentPackagerHelper.GetPackageInfo(packageFilePath);
        }

        /// <summary>
        /// Returns the streams containing the instance packages of the specified package.
        /// </summary>
        /// <remarks>
        /// The caller is responsible for closing the stream.
        /// You must use this one at a time and return the resulting stream before 
        /// calling this again for a different instance package.
        /// </remarks>
        /// <param name="packageFilePath"> 
        /// The path of the zip file package.
        /// </param>
        /// <returns>
        /// Returns an enumerable over the streams pointing at the instance packages.
        /// </returns>
        public static IEnumerable<Stream> GetInstancePackageStreams(string packageFilePath)
        {
            // The sequence is lazy: the zip file stays open until enumeration finishes or the
            // enumerator is disposed.
            return ContentPackagerHelper.GetInstancePackageStreams(packageFilePath);
        }

        /// <summary>
        /// Merges a set of content packages.
        /// </summary>
        /// <param name="mergedPackageFilePath">
        /// The output merged version of the content package.
        /// </param>
        /// <param name="orderedPackageFilePaths">
        /// The set of packages that are to be merged in the specified order.
        /// </param>
        public static void MergeContentPackages(string mergedPackageFilePath, string[] orderedPackageFilePaths)
        {
            // The output file is created anew, replacing any existing file, and each input is
            // unpacked to its own temporary folder first.
            ContentPackagerHelper.MergeContentPackages(mergedPackageFilePath, orderedPackageFilePaths);
        }
    }
}
