using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Xml;
using TELVEVIO.InfoPlatform.Core.Namespace;
using TELVEVIO.InfoPlatform.Core.Utility;

#pragma warning disable 436

namespace TELVEVIO.InfoPlatform.Core.ContentSupport
{
    /// <summary>
    /// Used to provide the static methods for dealing with content package 
    /// packaging and unpackaging.
    /// </summary>
    public static class ContentPackagerHelper
    {
        internal const string c_InstancePackageFileName = "InstancePackage.iip";
        private const string c_ManifestMimeType = "application/xml";
        private const string c_RootInstancePackageFolderName = "InstancePackage";
        internal const string c_RootTypePackageFolderName = "TypePackages";

        private const string c_NsPrefix = "InstancePackageNamespace";
        private const string c_SchemaNamespace = "http://www.platform.example/schema/2005/11/platform/import";

        /// <summary>
        /// Returns a list containing the relevent information about the packages in
        /// the specified file path.
        /// </summary>
        /// <param name="packageFilePath">
        /// The path of the zip file package.
        /// </param>
        /// <returns>
        /// Returns a list of ContentPackageInfo instances, each containing the relevent 
        /// information about each package in the specified file path.
        /// </returns>
        public static IList<ContentPackageInfo> GetPackageInfo(string packageFilePath)
        {
            var infos = new List<ContentPackageInfo>();

            // Each stream is disposed before the next one is requested, which the one-at-a-time
            // rule on GetInstancePackageStreams requires.
            var streams = GetInstancePackageStreams(packageFilePath);
            foreach (var stream in streams)
            {
                using (stream)
                {
                    var info = GetPackageInfo(stream);
                    infos.Add(info);
                }
            }

            return infos;
        }

        /// <summary>
        /// Returns an enumerable over the stream referencing each instance package in the
        /// specified file path.
        /// </summary>
        /// <param name="packageFilePath">
        /// The path of the zip file package.
        /// </param>
        /// <returns>
        /// Returns an enumerable over the streams pointing at the instance packages.
        /// </returns>
        public static IEnumerable<Stream> GetInstancePackageStreams(string packageFilePath)
        {
            // Because this is an iterator, the package stays open across yields and is closed only
            // when enumeration ends or the enumerator is disposed.
            using (Package package = Package.Open(packageFilePath, FileMode.Open, FileAccess.Read))
            {
                // Get the manifest file from the package:
                Uri partUri = new Uri("/" + ManifestFile.c_ManifestFileName, UriKind.Relative);
                PackagePart manifestFilePart = package.GetPart(partUri);

                // Folder names come from the manifest's ImportOrder text, so streams are yielded
                // in that order, not in the order parts appear in the zip.
                string[] orderedInstanceFolderNames; 
                using (var manifestStream = manifestFilePart.GetStream())
                {
                    var manifest = new ManifestFile(manifestStream);
                    orderedInstanceFolderNames = manifest.OrderedInstanceFolderNames;
                }

                foreach (string instanceFolderName in orderedInstanceFolderNames)
                {
                    // Get each instance package within this package.
                    string instancePackageUri =
                        string.Format(CultureInfo.InvariantCulture, "/{0}/{1}",
                            instanceFolderName, c_InstancePackageFileName);

                    Uri instancePartUri = new Uri(instancePackageUri, UriKind.Relative);
                    PackagePart instancePart = package.GetPart(instancePartUri);

                    // The part stream is not disposed here; the caller must close it before moving
                    // to the next one.
                    yield return instancePart.GetStream();
                }
            }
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
            var contentDirectories = new List<string>();
            string packageVersion = null;

            // Unzip each package.
            foreach (var packageFilePath in orderedPackageFilePaths)
            {
                var contentDirectory = UnzipPackageFile(packageFilePath);

                // Only the first non-empty version is kept; versions in later packages are
                // ignored.
                if (string.IsNullOrEmpty(packageVersion))
                {
                    // Borrow the version of the first package - sort of arbitrary though.
                    packageVersion = ManifestFile.GetPackageVersion(contentDirectory);
                }

                contentDirectories.Add(contentDirectory);
            }

            // Repackage the merged content.
            using (Package mergePackage = Package.Open(mergedPackageFilePath, FileMode.Create))
            {
                // Folder numbering starts at 1, so merged folders are InstancePackage001,
                // InstancePackage002 and so on, in the order given.
                var index = 1;
                StringBuilder instanceFolders = null;

                // Create a new package directory for each content directory - Send Back new folder names.
                foreach (var sourceDirectory in contentDirectories)
                {
                    var newInstanceFolder = ZipPackagedDirectory(mergePackage, sourceDirectory, index);
                    // Folder names are joined one per line, the format ManifestFile splits on when
                    // reading ImportOrder.
                    if (instanceFolders == null)
                    {
                        instanceFolders = new StringBuilder(newInstanceFolder);
                    }
                    else
                    {
                        instanceFolders.AppendLine();
                        instanceFolders.Append(newInstanceFolder);
                    }

                    ++index;
                }

                // Create a manifest with the instance packages in order.
                AddManifest(
                    mergePackage,
                    packageVersion,
                    instanceFolders.ToString());
            }

            // The unzipped copies are not needed once the merged package is written.
            contentDirectories.ForEach(contentDirectory => Directory.Delete(contentDirectory, true));
        }

        // Copies the specified directory to a zip package at the specified path.
        internal static void ZipDirectory(string sourceDirectory, System.Version packageVersion,
            string zipPackagePath)
        {
            using (Package package = Package.Open(zipPackagePath, FileMode.Create))
            {
                // Create a part for each file in the directory.
                System.IO.DirectoryInfo rootDir = new DirectoryInfo(sourceDirectory);
                // Only files directly in the folder are packed; subfolders are ignored, and any
                // extension other than itpx, iip or dat throws from ImportFile.
                foreach (var file in rootDir.GetFiles())
                {
                    ImportFile importFile = new ImportFile(file.Extension);

                    string targetPath;
                    if (importFile.ContentType == ContentType.itpx)
                    {
                        // Since we are no longer using the manifest file to determine if a typepackage 
                        // is included we can always put it in the typepackage folder.
                        targetPath = Path.Combine(c_RootTypePackageFolderName, file.Name);
                    }
                    else
                    {
                        targetPath = Path.Combine(c_RootInstancePackageFolderName, file.Name);
                    }

                    AddFile(package, targetPath, importFile.MimeType, file.FullName, false);
                }

                // The single instance folder name is written as the whole import order.
                AddManifest(package, packageVersion.ToString(), c_RootInstancePackageFolderName);
            }
        }

        // Unzips the contents of the package zip specified by a byte array to the path
        // (unique for this user) and returns that path.
        internal static string UnzipPackageFile(byte[] zipPackageBytes)
        {
            // A new GUID folder is used on every call, so concurrent unpacks do not collide.
            var targetDir = GetUniqueTempPath();
            using (var stream = new MemoryStream(zipPackageBytes))
            {
                UnzipPackageFile(stream, targetDir);
            }
            return targetDir;
        }

        /// <summary>
        /// Returns a new, unique path within the temporary folder.
        /// </summary>
        /// <returns>
        /// Returns the unique temporary path.
        /// </returns>
        public static string GetUniqueTempPath()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        }

        private static ContentPackageInfo GetPackageInfo(Stream instanceStream)
        {
            var topLevelItemsWithImages = new Dictionary<string, string>();
            var roleNames = new List<string>();

            var doc = new XmlDocument();
            // With no resolver, external DTDs and entities in the package XML are not fetched.
            doc.XmlResolver = null;
            doc.Load(instanceStream);

            var dirAttribute = doc.DocumentElement.Attributes["ImportDirective"];
            // A missing ImportDirective attribute means FailOnExisting; an unknown name makes
            // Enum.Parse throw.
            var dirValue = ImportDirective.FailOnExisting;
            if (dirAttribute != null)
            {
                dirValue = (ImportDirective)Enum.Parse(typeof(ImportDirective), dirAttribute.Value);
            }

            var securityAttribute = doc.DocumentElement.Attributes["IncludeSecurity"];
            var securityValue = false;
            if (securityAttribute != null)
            {
                securityValue = bool.Parse(securityAttribute.Value);
            }

            var nsManager = new XmlNamespaceManager(doc.NameTable);
            nsManager.AddNamespace(c_NsPrefix, c_SchemaNamespace);
            var allItemsXPath = string.Format(
                CultureInfo.InvariantCulture, "{0}:Package/{0}:Items/{0}:Item", c_NsPrefix);
            var allItems = doc.SelectNodes(allItemsXPath, nsManager);
            foreach (XmlNode item in allItems)
            {
                // ParentPropertyFQN and Name are required; a missing attribute throws a
                // NullReferenceException.
                var fqn = FQN.AppendNamePart(
                    item.Attributes["ParentPropertyFQN"].Value,
                    item.Attributes["Name"].Value);

                // first try for the iconindex attribute from the ie3 iip format.
                var iconIndex = item.Attributes["IconIndex"];
                // An IconIndex attribute takes precedence over an IconIndex property element; only
                // one of them is recorded.
                if (iconIndex != null)
                {
                    var imageId = iconIndex.Value;
                    // Add throws on a duplicate FQN, so two items with the same path in one
                    // package fail the whole call.
                    topLevelItemsWithImages.Add(fqn, imageId);
                }
                else
                {
                    // try for the properties format. 
                    var iconIndexXPath = string.Format(
                        CultureInfo.InvariantCulture, "{0}:Properties/{0}:Property[@Name='IconIndex']",
                        c_NsPrefix);
                    var iconIndexProp = item.SelectSingleNode(iconIndexXPath, nsManager);
                    if (iconIndexProp != null)
                    {
                        var imageId = iconIndexProp.Attributes["Value"].Value;
                        topLevelItemsWithImages.Add(fqn, imageId);
                    }
                }
            }

            // The leading "//" searches the whole document, so RoleACEs at any depth are
            // collected, not only those of top-level items.
            var allRoleAcesXPath = string.Format(CultureInfo.InvariantCulture,
                "//{0}:RoleACE", c_NsPrefix);
            var allRoleAces = doc.SelectNodes(allRoleAcesXPath, nsManager);
            foreach (XmlNode roleAce in allRoleAces)
            {
                var roleName = roleAce.Attributes["RoleName"].Value;
                // Each role name is kept once, in order of first appearance; the check is a linear
                // search.
                if (!roleNames.Contains(roleName))
                {
                    roleNames.Add(roleName);
                }
            }

            var info = new ContentPackageInfo(dirValue, securityValue, 
                topLevelItemsWithImages, roleNames);

            return info;
        }

        // Creates and adds a manifest file to the package, using the specified version
        // string and list of instance folders to be used in packaging and unpackaging
        // the content package file.
        private static void AddManifest(Package package, string packageVersion, 
            string rootInstancePackageFolderName)
        {
            var content = ManifestFile.GetManifest(packageVersion, rootInstancePackageFolderName);

            Uri manifestSourceUri = new Uri(ManifestFile.c_ManifestFileName, UriKind.Relative);
            Uri manifestTargetUri = PackUriHelper.CreatePartUri(manifestSourceUri);
            // The manifest part name is fixed, so this may be called only once per package; a
            // second call throws from CreatePart.
            PackagePart manifestPart = package.CreatePart(manifestTargetUri, c_ManifestMimeType, CompressionOption.Maximum);

            // This is a little one so no worries about rolling our own copy operation.
            using (MemoryStream streamSource = new MemoryStream(content))
            {
                // The part stream is not disposed here; its data is written when the package is
                // closed.
                CopyStream(streamSource, manifestPart.GetStream());
            }
        }

        // Packages the specified source directory as an instance package using the specified zip package and returns the 
        // relative target directory.
        private static string ZipPackagedDirectory(Package package, string sourceDirectory, int index)
        {
            // Add any packages in the TypePackage directory.
            AddTypePackages(package, sourceDirectory);

            // Type packages go first and are shared: later packages with a file of the same name
            // are skipped instead of duplicated.
            return AddInstancePackage(package, sourceDirectory, index);
        }

        // Adds any ITPX packages to the TypePackages folder of the package.
        private static void AddTypePackages(Package package, string sourceDirectory)
        {
            string typePackageFolderPath = Path.Combine(sourceDirectory, c_RootTypePackageFolderName);
            var typePackageFolder = new DirectoryInfo(typePackageFolderPath);
            if (typePackageFolder.Exists)
            {
                foreach (var file in typePackageFolder.GetFiles())
                {
                    // Validate the file type.
                    var importFile = new ImportFile(file.Extension);
                    if (importFile.ContentType == ContentType.itpx)
                    {
                        string targetPath = Path.Combine(c_RootTypePackageFolderName, file.Name);
                        AddFile(package, targetPath, importFile.MimeType, file.FullName, true);
                    }
                    else
                    {
                        throw new ApplicationException("Encountered unexpected file type in type package folder.");
                    }
                }
            }
        }

        // Adds any instance package files to an InstancePackage sub-folder of the package.
        // Returns the path of that sub-folder.
        private static string AddInstancePackage(Package package, string sourceDirectory, int index)
        {
            // The format pads to three digits, e.g. index 7 gives "InstancePackage007"; from 1000
            // on the name simply grows longer.
            var instancePackageName = string.Format(
                CultureInfo.InvariantCulture, "{0}{1:000}",
                c_RootInstancePackageFolderName, index);

            string instancePackageFolderPath = Path.Combine(sourceDirectory, c_RootInstancePackageFolderName);
            var instancePackageFolder = new DirectoryInfo(instancePackageFolderPath);
            // The InstancePackage folder must exist in every unpacked package, or GetFiles throws.
            foreach (FileInfo file in instancePackageFolder.GetFiles())
            {
                // Validate the file type
                var importFile = new ImportFile(file.Extension);
                if (importFile.ContentType == ContentType.iip ||
                    importFile.ContentType == ContentType.dat)
                {
                    string targetPath = Path.Combine(instancePackageName, file.Name);
                    AddFile(package, targetPath, importFile.MimeType, file.FullName, false);
                }
                else
                {
                    throw new ApplicationException("Encountered unexpected file type in instance package folder.");
                }
            }
            return instancePackageName;
        }

        // Adds the specified file to the package at the relative target path with the specified mime type.
        private static void AddFile(Package package, string relativeTargetPath,
            string mimeType, string fullSourcePath, bool skipIfExists)
        {
            Uri targetUri = new Uri(relativeTargetPath, UriKind.Relative);
            Uri partUri = PackUriHelper.CreatePartUri(targetUri);

            PackagePart packagePart;
            // Instance files must be unique because their folders are numbered; type packages pass
            // skipIfExists so the first copy wins.
            if (package.PartExists(partUri))
            {
                if (skipIfExists)
                {
                    return;
                }
                var message =
                    string.Format(CultureInfo.InvariantCulture,
                                  "The part {0} already exists in the package.",
                                  partUri);
                throw new ApplicationException(message);
            }
            
            packagePart = package.CreatePart(partUri, mimeType, CompressionOption.Maximum);

            using (var fileStream = new FileStream(fullSourcePath, FileMode.Open, FileAccess.Read))
            {
                CopyStream(fileStream, packagePart.GetStream());
            }
        }

        // Unzips the package zip at the specified path to a temporary directory
        // unique to this user.
        private static string UnzipPackageFile(string packageFilePath)
        {
            // The whole zip is loaded into memory before unpacking, so memory use grows with
            // package size.
            var zipPackageBytes = File.ReadAllBytes(packageFilePath);
            return UnzipPackageFile(zipPackageBytes);
        }

        // Unzips the package zip based on the stream containing the packaged zip and the
        // target directory where it will be unzipped.
        private static void UnzipPackageFile(Stream zipPackageStream, string targetDirectory)
        {
            // Clear and create the specified content directory.
            var rootDir = new DirectoryInfo(targetDirectory);
            // Any existing folder at the target is deleted with its contents before extraction.
            if (rootDir.Exists)
            {
                rootDir.Delete(true);
            }
            rootDir.Create();

            using (Package package = Package.Open(zipPackageStream, FileMode.Open, FileAccess.Read))
            {
                foreach (PackagePart part in package.GetParts())
                {
                    ExtractPart(part, targetDirectory);
                }
            }
        }

        // Unzips the package part and relative in the specified target directory/
        private static void ExtractPart(PackagePart packagePart, string targetDirectory)
        {
            try
            {
                // Calculate the target file path from the target directory and the part path.
                var relativePath = packagePart.Uri.ToString().TrimStart('/');
                var targetFilePath = Path.Combine(targetDirectory, relativePath);
                targetFilePath = FixUpFilePath(targetFilePath);

                // Create the target directory if it doesn't exist.
                var directory = Path.GetDirectoryName(targetFilePath);
                Directory.CreateDirectory(directory);

                // Copy the file to the target location.
                using (var fileStream = new FileStream(targetFilePath, FileMode.Create))
                {
                    CopyStream(packagePart.GetStream(), fileStream);
                }
            }
            catch (Exception e)
            {
                // Only the message is kept; the original exception type and stack trace are lost.
                throw new ApplicationException(e.Message);
            }
        }

        // Replaces "%20" with " " in relative paths
        private static string FixUpFilePath(string fullPath)
        {
            fullPath = Path.GetFullPath(fullPath);
            // Only "%20" is unescaped; any other percent-encoded character remains in the file
            // name.
            fullPath = fullPath.Replace("%20", " ");
            return fullPath;
        }

        // Copies the source stream to the target stream in blocks.
        private static void CopyStream(Stream source, Stream target)
        {
            // The buffer is a fixed 4096 bytes; neither stream is flushed or closed here.
            const int length = 4096;
            var buffer = new byte[length];
            var bytesRead = 0;

            while ((bytesRead = source.Read(buffer, 0, length)) > 0)
            {
                target.Write(buffer, 0, bytesRead);
            }
        }
    }
}
