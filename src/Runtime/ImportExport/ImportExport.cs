/*
 * Builds content packages, which are zip files written with System.IO.Packaging, and imports them.
 * Export resolves names to items, writes them as one instance package into a temporary folder,
 * zips that folder together with a version manifest and returns the bytes. Import extracts the
 * bytes to a temporary folder and imports its TypePackages subfolder in types-only mode. It then
 * imports every other subfolder, in manifest order, inside a single transaction and returns the
 * top-level names that were imported. ContentPackageImpExpImpl is the entry point that accepts
 * bytes or file paths, and every temporary folder is deleted in a finally block.
 */
namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Packaging;
    using System.Linq;
    using TELVEVIO.InfoPlatform.Core.ContentSupport;
    using TELVEVIO.InfoPlatform.Core.Namespace;
    using TELVEVIO.InfoPlatform.Core.Utility;
    /// <summary>
    /// Besides the package entry points, this class serves DirectoryImporter through the FileInfo
    /// overload of ImportContentPackage and its two events.
    /// </summary>
    internal class ContentImportExporter {
        public const string c_InstancePackageFileName = "InstancePackage.iip";
        private const string c_ManifestMimeType = "application/xml";
        /// <summary>
        /// Subfolder names inside the zip. On import, only a subfolder named exactly TypePackages,
        /// with matching case, is handled as types; every other subfolder is treated as instance
        /// content.
        /// </summary>
        private const string c_RootInstancePackageFolderName = "InstancePackage";
        private const string c_RootTypePackageFolderName = "TypePackages";
        internal const string c_ImportExportLoggerName = "ImportExport";
        /// <summary>
        /// Shared with DirectoryImporter and ImportResultInfo, which log through this name or this
        /// instance.
        /// </summary>
        internal static readonly ILogger s_Log = Logging.GetLogger(c_ImportExportLoggerName);
        /// <summary>
        /// Set only by the directive overload of ImportContentPackage, and then kept for the
        /// lifetime of the instance.
        /// </summary>
        private bool m_UsingGlobalImportDirective;
        private TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective m_GlobalImportDirective;
        /// <summary>
        /// The comparison ignores case, so "A.ICP" is recognised as well.
        /// </summary>
        internal static bool IsContentPackage(FileInfo file) {
            return file.Extension.Equals(".icp", StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Where given, the import-folder entry point adds the top-level names it imported.
        /// </summary>
        internal List<string> ImportedTopLevelFqns;
        /// <summary>
        /// Raised only by the FileInfo overload of ImportContentPackage, with a list that holds
        /// just that file.
        /// </summary>
        internal event DirectoryImporter.FilesProcessedHandler ImportSucceeded;
        internal event DirectoryImporter.FilesProcessedHandler ImportFailed;
        /// <summary>
        /// Checks every resolved item before anything is written. It throws ArgumentException for a
        /// name that did not resolve to an item and for a shortcut, meaning an item whose
        /// FullyQualifiedName differs from its PhysicalFqn when case is ignored.
        /// </summary>
        internal byte[] ExportContentPackage(string[] fqns, ImportDirective importDirective, bool includeSecurity, bool sealPackages) {
            if (s_Log.IsDebugEnabled) {
                System.Security.Principal.WindowsIdentity currentIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                if (currentIdentity != null) {
                    string currentIdentityName = currentIdentity.Name;
                    s_Log.Debug("Entering ExportContentPackage as user \'{0}\'", new object[] {
                                currentIdentityName});
                }
            }
            // Each requested name becomes zero or more items; itemFqns holds, at each item's
            // position, the name that the item came from.
            INsElementInfo[] nsElementInfos = NamespaceProvider.Instance.ResolveFQNs(fqns);
            List<string> itemFqns = new List<string>();
            List<IItem> items = ResolveToItems(nsElementInfos, fqns, itemFqns);
            // Index into itemFqns, so an error message shows the name that was requested and not
            // the item's own name.
            int index = 0;
            foreach (IItem item in items) {
                if ((item == null)) {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The fully qualified item name \'{0}\' could not be resolved.", itemFqns[index]));
                }
                if ((!string.Equals(item.FullyQualifiedName, item.PhysicalFqn, StringComparison.OrdinalIgnoreCase))) {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The fully qualified item name \'{0}\' is a shortcut, root level shortcuts cannot be exported.", itemFqns[index]));
                }
                index++;
            }
            
            // Everything is written into a fresh GUID-named temp folder, zipped, and then the
            // folder is deleted, also when a step throws.
            string tempPath = GetUniqueTempPath();
            string instancePackageFileName = Path.Combine(tempPath, c_InstancePackageFileName);
            try {
                // The public directive value is translated into the internal enum before it is
                // written into the instance package.
                ItemExporter.Export(items, instancePackageFileName, MapDirectiveValues(importDirective));
                return GetZipStream(tempPath);
            }
            finally {
                Directory.Delete(tempPath, true);
            }
        }
        /// <summary>
        /// Matches the public enum to the internal one value by value; any value outside the four
        /// listed falls back to FailOnExisting.
        /// </summary>
        private static TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective MapDirectiveValues(ImportDirective directive) {
            if ((directive == ImportDirective.AddNewItems)) {
                return TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective.AddNewItems;
            }
            else {
                if ((directive == ImportDirective.FailOnExisting)) {
                    return TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective.FailOnExisting;
                }
                else {
                    if ((directive == ImportDirective.Merge)) {
                        return TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective.Merge;
                    }
                    else {
                        if ((directive == ImportDirective.Overwrite)) {
                            return TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective.Overwrite;
                        }
                    }
                }
            }
            return TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective.FailOnExisting;
        }
        /// <summary>
        /// After each CollectItems call, adds the requested name once for every item that call
        /// added. For example, fqns ["A","B"], where A yields 2 items and B yields 1, gives
        /// ["A","A","B"]. This depends on nsElementInfos and fqns having the same order, and fqns
        /// must be at least as long.
        /// </summary>
        private static List<IItem> ResolveToItems(INsElementInfo[] nsElementInfos, string[] fqns, List<string> itemFqns) {
            List<IItem> items = new List<IItem>();
            ItemCollector itemCollector = new ItemCollector();
            for (int i = 0; i < nsElementInfos.Length; i++) {
                itemCollector.CollectItems(nsElementInfos[i], items);
                itemFqns.AddRange(Enumerable.Repeat(fqns[i], items.Count - itemFqns.Count));
            }
            return items;
        }
        /// <summary>
        /// Zips into a temporary file with the content-package extension, reads the whole file back
        /// into memory and deletes it.
        /// </summary>
        private static byte[] GetZipStream(string targetDirectory) {
            string tempFilePath = GetUniqueTempPath();
            tempFilePath = Path.ChangeExtension(tempFilePath, ContentPackageImportExporter.ContentPackageExtension);
            // The version of the executing assembly is what goes into the manifest.
            ZipDirectory(targetDirectory, AssemblyHelper.GetVersion(System.Reflection.Assembly.GetExecutingAssembly()), tempFilePath);
            byte[] zipFileBytes = File.ReadAllBytes(tempFilePath);
            File.Delete(tempFilePath);
            return zipFileBytes;
        }
        private string[] ImportContentPackage(byte[] content) {
            return ImportContentPackage(content, false);
        }
        /// <summary>
        /// Subfolders are visited in the order the file system returns them. The TypePackages
        /// folder is imported right away, while instance folders are only collected and imported
        /// afterwards in manifest order. Files at the root of the extraction are not visited here;
        /// ManifestFile reads them from the root path.
        /// </summary>
        private string[] ImportContentPackage(byte[] content, bool includeSecurity) {
            string extractedPackageDirectory = UnzipPackageFile(content);
            
            DirectoryInfo contentPackageDirectory = new DirectoryInfo(extractedPackageDirectory);
            
            List<DirectoryInfo> instanceDirs = new List<DirectoryInfo>();
            
            // The extracted folder is deleted once the import ends, whether it succeeded or not.
            try {
                foreach (DirectoryInfo subDir in contentPackageDirectory.GetDirectories()) {
                    if ((subDir.Name == c_RootTypePackageFolderName)) {
                        DirectoryImporter dirImp = new DirectoryImporter(subDir.FullName);
                        // Types-only mode: ImportTypePackages rethrows any error, which stops the
                        // whole package before any instance folder is imported.
                        dirImp.Import(true, includeSecurity);
                    }
                    else {
                        instanceDirs.Add(subDir);
                    }
                }
                return ImportInstancePackages(contentPackageDirectory.FullName, instanceDirs, includeSecurity);
            }
            finally {
                // Recursive delete of the extraction; successful imports have already deleted
                // their files inside it.
                contentPackageDirectory.Delete(true);
            }
        }
        /// <summary>
        /// Stores the directive before the import so that ImportInstancePackages passes it to each
        /// instance folder.
        /// </summary>
        internal string[] ImportContentPackage(byte[] content, TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective importDirective, bool includeSecurity) {
            this.m_UsingGlobalImportDirective = true;
            this.m_GlobalImportDirective = importDirective;
            return ImportContentPackage(content, includeSecurity);
        }
        /// <summary>
        /// Never throws. Any error is logged and reported through ImportFailed, so one bad content
        /// package does not stop DirectoryImporter's loop over the remaining files.
        /// </summary>
        internal void ImportContentPackage(FileInfo contentPackageFile) {
            List<FileInfo> potentialfiles = new List<FileInfo>() {
                    contentPackageFile};
            try {
                byte[] content = File.ReadAllBytes(contentPackageFile.FullName);
                // When ImportedTopLevelFqns is null, the import still runs but its names are not
                // recorded.
                ImportedTopLevelFqns?.AddRange(ImportContentPackage(content));
                if ((ImportSucceeded != null)) {
                    ImportSucceeded(this, potentialfiles);
                }
            }
            catch (Exception exc) {
                s_Log.Error(exc, exc.ToString(), new object[0]);
                if ((ImportFailed != null)) {
                    ImportFailed(this, potentialfiles);
                }
            }
        }
        /// <summary>
        /// Joins a transaction that is already open and otherwise opens, commits and closes its
        /// own. On error it aborts only a transaction it opened itself and rethrows. Counts and
        /// names from all folders are added up and logged only after success.
        /// </summary>
        private string[] ImportInstancePackages(string contentDirFullName, List<DirectoryInfo> instanceDirs, bool includeSecurity) {
            int importedItemCount = 0;
            bool isNewTransaction = true;
            int updatedItemCount = 0;
            List<string> importedTopLevelFqns = new List<string>();
            List<string> importedRoleFqns = new List<string>();
            ManifestFile fileManifest = new ManifestFile(contentDirFullName);
            // ManifestFile acts as the comparer here, so the manifest read from the package root
            // decides the order in which instance folders are imported.
            instanceDirs.Sort(fileManifest);
            if (Persistence.IsInTransaction)
                isNewTransaction = false;
            try {
                if (isNewTransaction) {
                    Persistence.BeginNewTransaction();
                }
                // Select is lazy, so each DirectoryImporter is created and run only when the loop
                // reaches it, inside the transaction. Because these importers come from the folder
                // constructor, an instance error in any folder is rethrown and aborts the whole
                // transaction.
                foreach (ImportResultInfo iResInfo in instanceDirs
                       .Select((DirectoryInfo instanceDir) => new DirectoryImporter(instanceDir.FullName))
                       .Select((DirectoryImporter dirImp) => m_UsingGlobalImportDirective ? dirImp.Import(false, m_GlobalImportDirective, includeSecurity) : dirImp.Import(false, includeSecurity))) {
                    importedItemCount = (importedItemCount + iResInfo.ImportedItemCount);
                    updatedItemCount = (updatedItemCount + iResInfo.UpdatedItemCount);
                    importedTopLevelFqns.AddRange(iResInfo.ImportedTopLevelFqns);
                    importedRoleFqns.AddRange(iResInfo.ImportedRoleFqns);
                }
                if (isNewTransaction) {
                    Persistence.CommitTransaction();
                }
            }
            catch (Exception exc) {
                s_Log.Error(exc, exc.ToString(), new object[0]);
                if (isNewTransaction) {
                    Persistence.AbortTransaction();
                }
                throw;
            }
            finally{
                if (isNewTransaction) {
                    Persistence.CloseTransaction();
                }
            }
            ImportResultInfo.Log(importedItemCount, updatedItemCount, importedTopLevelFqns);
            return importedTopLevelFqns.ToArray();
        }
        /// <summary>
        /// Adds only the top-level files of the source folder. A file that ImportFile classifies as
        /// itpx goes under TypePackages, and every other file goes under InstancePackage. Because
        /// skipIfExists is false, a repeated part name throws. The manifest is added after all the
        /// files.
        /// </summary>
        private static void ZipDirectory(string sourceDirectory, Version packageVersion, string zipPackagePath) {
            using (Package zipPackage = Package.Open(zipPackagePath, FileMode.Create)) {
                DirectoryInfo sourceDirInfo = new DirectoryInfo(sourceDirectory);
                foreach (FileInfo fileInfo in sourceDirInfo.GetFiles()) {
                    ImportFile importFile = new ImportFile(fileInfo.Extension);
                    string subDirPath = Path.Combine((importFile.ContentType == ContentType.itpx) ? c_RootTypePackageFolderName : c_RootInstancePackageFolderName, fileInfo.Name);
                    
                    AddFile(zipPackage, subDirPath, importFile.MimeType, fileInfo.FullName, false);
                }
                AddManifest(zipPackage, packageVersion.ToString(), c_RootInstancePackageFolderName);
            }
        }
        private static void AddManifest(Package package, string packageVersion, string rootInstancePackageFolderName) {
            byte[] manifestBytes = ManifestFile.GetManifest(packageVersion, rootInstancePackageFolderName);
            // The manifest part sits at the package root, outside both content folders.
            Uri uriData = new Uri(ManifestFile.c_ManifestFileName, UriKind.Relative);
            Uri uri = PackUriHelper.CreatePartUri(uriData);
            PackagePart packagePart = package.CreatePart(uri, c_ManifestMimeType, CompressionOption.Maximum);
            using (MemoryStream manifestStream = new MemoryStream(manifestBytes)) {
                CopyStream(manifestStream, packagePart.GetStream());
            }
        }
        /// <summary>
        /// Extracts into a new GUID-named temporary folder; the caller owns that folder and must
        /// delete it.
        /// </summary>
        private static string UnzipPackageFile(byte[] zipPackageBytes) {
            string targetDirectory = GetUniqueTempPath();
            using (MemoryStream zipMemoryStream = new MemoryStream(zipPackageBytes)) {
                UnzipPackageFile(zipMemoryStream, targetDirectory);
            }
            return targetDirectory;
        }
        /// <summary>
        /// Creates the part with maximum compression. If the part already exists, it is skipped or
        /// an ApplicationException is thrown, depending on skipIfExists.
        /// </summary>
        private static void AddFile(Package package, string relativeTargetPath, string mimeType, string fullSourcePath, bool skipIfExists) {
            Uri uriData = new Uri(relativeTargetPath, UriKind.Relative);
            Uri uri = PackUriHelper.CreatePartUri(uriData);
            PackagePart packagePart;
            if (package.PartExists(uri)) {
                if (skipIfExists) {
                    return;
                }
                else {
                    string msg = string.Format(CultureInfo.InvariantCulture, "The part {0} already exists in the package.", uri);
                    throw new ApplicationException(msg);
                }
            }
            else {
                packagePart = package.CreatePart(uri, mimeType, CompressionOption.Maximum);
            }
            using (FileStream fileStream = new FileStream(fullSourcePath, FileMode.Open, FileAccess.Read)) {
                CopyStream(fileStream, packagePart.GetStream());
            }
        }
        /// <summary>
        /// Any existing content at targetDirectory is removed first, so the extraction holds only
        /// this package's parts.
        /// </summary>
        private static void UnzipPackageFile(Stream zipPackageStream, string targetDirectory) {
            DirectoryInfo dirInfo = new DirectoryInfo(targetDirectory);
            if (dirInfo.Exists) {
                dirInfo.Delete(true);
            }
            dirInfo.Create();
            using (Package package = Package.Open(zipPackageStream, FileMode.Open, FileAccess.Read)) {
                PackagePartCollection parts = package.GetParts();
                foreach (PackagePart part in parts) {
                    ExtractPart(part, targetDirectory);
                }
            }
        }
        /// <summary>
        /// Turns the part URI into a path under targetDirectory and resolves it to a full path. Any
        /// part that lands outside the folder is rejected; for example, a part "/../x.txt" resolves
        /// to the parent folder and throws InvalidDataException. Every error is logged and
        /// rethrown.
        /// </summary>
        private static void ExtractPart(PackagePart packagePart, string targetDirectory) {
            try {
                string relativePath = packagePart.Uri.ToString().TrimStart('/');
                string fullTargetPath = Path.Combine(targetDirectory, relativePath);
                fullTargetPath = FixUpFilePath(fullTargetPath);
                string baseDirectoryPath = Path.GetFullPath(targetDirectory);
                // The trailing separator stops a sibling folder with the same prefix from passing,
                // so a base of "...\abc\" rejects "...\abcd\file".
                if (!baseDirectoryPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)) {
                    baseDirectoryPath = baseDirectoryPath + Path.DirectorySeparatorChar;
                }
                if (!fullTargetPath.StartsWith(baseDirectoryPath, StringComparison.OrdinalIgnoreCase)) {
                    throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "The package part \'{0}\' resolves to a location outside the extraction folder.", packagePart.Uri));
                }
                string targetDirectoryPath = Path.GetDirectoryName(fullTargetPath);
                // Creates any nested folders the part path needs before the file is written.
                Directory.CreateDirectory(targetDirectoryPath);
                using (FileStream fileStream = new FileStream(fullTargetPath, FileMode.Create)) {
                    CopyStream(packagePart.GetStream(), fileStream);
                }
            }
            catch (Exception exc) {
                s_Log.Error(exc, exc.ToString(), new object[0]);
                throw;
            }
        }
        /// <summary>
        /// Decodes only "%20" and leaves every other escape as it is: "My%20File.iip" becomes "My
        /// File.iip", while "%41" stays unchanged. GetFullPath then resolves any "." and ".."
        /// segments.
        /// </summary>
        private static string FixUpFilePath(string fullPath) {
            fullPath = fullPath.Replace("%20", " ");
            fullPath = Path.GetFullPath(fullPath);
            return fullPath;
        }
        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0; the target stream is neither flushed
        /// nor closed here.
        /// </summary>
        private static void CopyStream(Stream source, Stream target) {
            byte[] buf = new byte[4096];
            int stmLen = 0;
            while (((stmLen = source.Read(buf, 0, 4096)) > 0)) {
                target.Write(buf, 0, stmLen);
            }
        }
        /// <summary>
        /// Only builds a GUID-named path under the system temporary folder and does not create
        /// anything.
        /// </summary>
        private static string GetUniqueTempPath() {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        }
    }
    /// <summary>
    /// Content  import exporter class.
    /// </summary>
    internal sealed class ContentPackageImpExpImpl : TELVEVIO.InfoPlatform.Core.ContentSupport.IContentPackageImportExporterSingletonProvider {
        /// <summary>
        /// Exports selected Items and Packages to a pacKage.
        /// </summary>
        /// <param name="fqns">fully qualified namespace strings for selected Items and Packages to be exported.</param>
        /// <param name="includeSecurity">If true then export security information with all exported items else export no security</param>
        /// <param name="sealPackages">If true then generated packge is sealed.</param>
        /// <returns>returns byte arrary specifying the pacakge.</returns>
        public byte[] Export(string[] fqns, ImportDirective importDirective, bool includeSecurity, bool sealPackages) {
            // A new ContentImportExporter is used for each call, so no directive state carries
            // over between calls.
            ContentImportExporter importer = new ContentImportExporter();
            return importer.ExportContentPackage(fqns, importDirective, includeSecurity, sealPackages);
        }
        /// <summary>
        /// Exports selected Items and Packages to a package without security information.
        /// </summary>
        /// <param name="fqns">Fully qualified name.</param>
        /// <param name="importDirective">Import derictive.</param>
        public byte[] Export(string[] fqns, ImportDirective importDirective) {
            return Export(fqns, importDirective, false, false);
        }
        public void Export(string contentPackageFilePath, string[] fqns, ImportDirective importDirective) {
            byte[] exportedContentFile = Export(fqns, importDirective, false, false);
            // WriteAllBytes replaces any file that already exists at contentPackageFilePath.
            File.WriteAllBytes(contentPackageFilePath, exportedContentFile);
            
            exportedContentFile = null;
            System.GC.Collect();
        }
        public void Export(string contentPackageFilePath, string[] fqns, ImportDirective importDirective, bool includeSecurity, bool sealPackages) {
            byte[] exportedContentFile = Export(fqns, importDirective, includeSecurity, sealPackages);
            File.WriteAllBytes(contentPackageFilePath, exportedContentFile);
            
            exportedContentFile = null;
            System.GC.Collect();
        }
        /// <summary>
        /// Overloaded Method import pacakage file.
        /// </summary>
        /// <param name="content">Bytes Arrary specifing pacakge</param>
        /// <returns>fully qualified names of top level items as strings.</returns>
        public string[] Import( byte[] content) {
            // Merge is the directive used when none is given.
            return Import(content, ImportDirective.Merge);
        }
        /// <summary>
        /// Overloaded Method import pacakage file.
        /// </summary>
        /// <param name="importDirective">Import derictive.</param>
        /// <returns>fully qualified names of top level items as strings.</returns>
        public string[] Import(byte[] content, ImportDirective importDirective) {
            ContentImportExporter importer = new ContentImportExporter();
            // The cast converts by numeric value, unlike MapDirectiveValues on the export side,
            // which matches the values by name.
            return importer.ImportContentPackage(content, (TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective)importDirective, false);
        }
        /// <summary>
        /// Overloaded Method import pacakage file.
        /// </summary>
        /// <param name="contentPackageFilePath">Path of the package file.</param>
        /// <returns>fully qualified names of top level items as strings.</returns>
        public string[] Import(string contentPackageFilePath) {
            return Import(contentPackageFilePath, ImportDirective.Merge);
        }
        /// <summary>
        /// Overloaded Method import pacakage file.
        /// </summary>
        /// <param name="contentPackageFilePath">Path of the package file.</param>
        /// <param name="importDirective">Import derective to process incoming package.</param>
        /// <returns>fully qualified names of top level items as strings.</returns>
        public string[] Import(string contentPackageFilePath, ImportDirective importDirective) {
            // Reads the whole package into memory and then follows the same path as a byte import.
            byte[] contentPackageFile = File.ReadAllBytes(contentPackageFilePath);
            return Import(contentPackageFile, importDirective);
        }
    }
}
