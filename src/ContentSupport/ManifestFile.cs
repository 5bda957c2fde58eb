/*
 * Reads and writes the package manifest, an XML document whose ImportOrder element lists instance
 * folder names one per line and whose ExportedFromVersion element holds a version string. Both
 * constructors load the XML with external resolution turned off and then split the order list.
 * GetManifest fills the template to produce the bytes of a new manifest. GetPackageVersion reads
 * only the version from an extracted directory. Compare ranks directories by their position in the
 * loaded order, so it works only on a constructed instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace TELVEVIO.InfoPlatform.Core.ContentSupport
{
    // Class used to validate and manipulate the manifest file.
    internal class ManifestFile : IComparer<DirectoryInfo>
    {
        internal const string c_ManifestFileName = "manifest.xml";
        private const string c_VersionNodeName = "ExportedFromVersion";
        private const string c_ImportOrderNodeName = "ImportOrder";
        private const string c_ManifestTemplate = @"<?xml version=""1.0"" encoding=""utf-8""?>
        <ContentPackage>
	        <ExportedFromVersion>{0}</ExportedFromVersion>
	        <ImportOrder>
		        <![CDATA[{1}]]>
	        </ImportOrder>
        </ContentPackage>";

        // Constructs an instance based on the content of the specified stream.
        internal ManifestFile(Stream stream)
        {
            var manifestDoc = new XmlDocument();
            manifestDoc.XmlResolver = null;
            manifestDoc.Load(stream);
            Initialize(manifestDoc);
        }

        // Constructs an instance based on the specified content path.
        internal ManifestFile(string contentDir)
        {
            string manifestPath = Path.Combine(contentDir, c_ManifestFileName);
            var manifestDoc = new XmlDocument();
            manifestDoc.XmlResolver = null;
            manifestDoc.Load(manifestPath);
            Initialize(manifestDoc);
        }

        private void Initialize(XmlDocument manifestDoc)
        {
            var order = manifestDoc.DocumentElement.SelectSingleNode(c_ImportOrderNodeName);

            // Splitting on both CR and LF with empty entries removed turns
            // "InstancePackage001\r\nInstancePackage002", as MergeContentPackages joins it, into
            // exactly two folder names.
            OrderedInstanceFolderNames = order.InnerText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string[] OrderedInstanceFolderNames { get; private set; }

        internal static byte[] GetManifest(string packageVersion, string rootInstancePackageFolderName)
        {
            var content = string.Format(CultureInfo.InvariantCulture,
                c_ManifestTemplate, packageVersion, rootInstancePackageFolderName);

            // Each character becomes one byte, and a character outside ASCII in the version or
            // folder names is written as '?'.
            var encoder = new System.Text.ASCIIEncoding();
            var bytes = encoder.GetBytes(content);

            return bytes;
        }

        internal static string GetPackageVersion(string contentDir)
        {
            string manifestPath = Path.Combine(contentDir, c_ManifestFileName);
            var manifestDoc = new XmlDocument();
            manifestDoc.XmlResolver = null;
            manifestDoc.Load(manifestPath);

            var version = manifestDoc.DocumentElement.SelectSingleNode(c_VersionNodeName);

            return version.InnerText;
        }

        public int Compare(DirectoryInfo leftDir, DirectoryInfo rightDir)
        {
            var leftIndex = Array.IndexOf(OrderedInstanceFolderNames, leftDir.Name);
            var rightIndex = Array.IndexOf(OrderedInstanceFolderNames, rightDir.Name);

            // A name missing from the order has index -1 and sorts before every listed folder;
            // with the order [A, B], Compare(B, A) gives 1 - 0 = 1, so B sorts after A.
            return leftIndex - rightIndex;
        }
    }
}
