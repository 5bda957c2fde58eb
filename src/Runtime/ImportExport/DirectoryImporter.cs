/*
 * Imports the package files that sit in one folder and deletes each file once it has been
 * imported. All *.itpx type packages are imported first, in one batch. Then, unless only types
 * were requested, instance and content packages are imported one at a time, in case-insensitive
 * file-name order. A file that fails is logged and stays in the folder. The Import overloads store
 * the security flag and the optional global directive in fields that the later steps read.
 * ReEnablePackageFiles copies files from the 3rdParty, Builtin and Sample subfolders into the
 * folder, using paths that only InitializeImportSubFolders sets, so that method must run first.
 */
namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using TELVEVIO.InfoPlatform.Core.Runtime;
    using TELVEVIO.InfoPlatform.Core.Runtime.Xml.Internal.Import;
    using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
    
    /// <summary>
    /// Works on the single folder given to its constructor; nothing in the shown code checks that
    /// the folder exists when the instance is built.
    /// </summary>
    internal class DirectoryImporter {
        private const string c_ImportPackagesFolderName = "Import";
        private const string c_3rdPartyContentFolderName = "3rdParty";
        private const string c_BuiltinContentFolderName = "Builtin";
        private const string c_SampleContentFolderName = "Sample";
        /// <summary>
        /// Writes under the same logger name as ContentImportExporter, so entries from both classes
        /// end up in one log category.
        /// </summary>
        private static readonly ILogger s_Log = Logging.GetLogger(ContentImportExporter.c_ImportExportLoggerName);
        /// <summary>
        /// This folder is both the one scanned for packages and the one that
        /// DeployInstalledPackages copies files into.
        /// </summary>
        private DirectoryInfo m_ImportPackagesFolder;
        private string m_3rdPartyContentFolderPath;
        private string m_BuiltinContentFolderPath;
        private string m_SampleContentFolderPath;
        private TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective m_GlobalImportDirective;
        /// <summary>
        /// When false, an error during instance import is rethrown to the caller; when true, it is
        /// only logged and the import returns null.
        /// </summary>
        private bool m_ImportingInstalledPackages = true;// it's value is already set as a default, but
                                                         // its value is switched explicitly in the constructor.
        private bool m_UsingGlobalImportDirective = false;
        private bool m_IncludeSecurity = false;
        /// <summary>
        /// Builds no subfolder paths, so ReEnablePackageFiles cannot run on an instance made here
        /// until InitializeImportSubFolders has set them.
        /// </summary>
        internal DirectoryImporter(string sourceContentFolder) {
            m_ImportPackagesFolder = new DirectoryInfo(sourceContentFolder);
            // Marks the folder as not holding installed packages, so errors from instance packages
            // reach the caller instead of being swallowed.
            m_ImportingInstalledPackages = false;
        }
        private delegate void FileHandler(FileInfo file);
        /// <summary>
        /// Pairs a file with the delegate chosen for its kind, so the sorted list can be run
        /// without checking each file's type again.
        /// </summary>
        private class FileWithHandler {
            private FileHandler m_FileHandler;
            internal FileWithHandler(FileInfo file, FileHandler fileHandler) {
                this.File = file;
                this.m_FileHandler = fileHandler;
            }
            internal FileInfo File {
                get;
                private set;
            }
            internal void HandleFile() {
                m_FileHandler(File);
            }
        }
        /// <summary>
        /// Event signature that ContentImportExporter uses to report the files it handled, here
        /// always a one-element list.
        /// </summary>
        internal delegate void FilesProcessedHandler(object sender, IEnumerable<FileInfo> processedFiles);
        internal delegate void FileProcessedHandler(object sender, FileInfo processedFile);
        /// <summary>
        /// Only the 3rdParty folder is created when absent. Builtin and Sample are only logged as
        /// missing, and DeployInstalledPackages later warns about them and skips them.
        /// </summary>
        private void InitializeImportSubFolders() {
            this.m_3rdPartyContentFolderPath = Path.Combine(this.m_ImportPackagesFolder.FullName, c_3rdPartyContentFolderName);
            EnsureFolderExists(m_3rdPartyContentFolderPath);
            this.m_BuiltinContentFolderPath = Path.Combine(this.m_ImportPackagesFolder.FullName, c_BuiltinContentFolderName);
            if ((!System.IO.Directory.Exists(m_BuiltinContentFolderPath))) {
                s_Log.Information("The folder \'{0}\' is absent. No built-in content will be loaded.", new object[] {
                            m_BuiltinContentFolderPath});
            }
            this.m_SampleContentFolderPath = Path.Combine(this.m_ImportPackagesFolder.FullName, c_SampleContentFolderName);
            if ((!System.IO.Directory.Exists(m_SampleContentFolderPath))) {
                s_Log.Information("The folder \'{0}\' is absent. The Sample Content feature appears to be unselected during installation. It is possible to add the feature by modifying the installation.", new object[] {
                            this.m_SampleContentFolderPath});
            }
        }
        private void EnsureFolderExists(string folderPath) {
            if ((!Directory.Exists(folderPath))) {
                Directory.CreateDirectory(folderPath);
            }
        }
        /// <summary>
        /// When onlyLoadTypePackages is true, the 3rdParty folder is skipped and only the Builtin
        /// and Sample files are copied.
        /// </summary>
        internal void ReEnablePackageFiles(bool onlyLoadTypePackages) {
            if ((!onlyLoadTypePackages)) {
                DeployInstalledPackages(this.m_3rdPartyContentFolderPath);
            }
            DeployInstalledPackages(this.m_BuiltinContentFolderPath);
            DeployInstalledPackages(this.m_SampleContentFolderPath);
        }
        /// <summary>
        /// Copies, without moving, only the top-level files of the source folder into the import
        /// folder, so the source keeps its copies and its subfolders are ignored.
        /// </summary>
        private void DeployInstalledPackages(string sourceFolderPath) {
            if (s_Log.IsDebugEnabled) {
                s_Log.Debug("Deploying installed packages from {0} to the Import folder...", new object[] {
                            sourceFolderPath});
            }
            DirectoryInfo directory = new DirectoryInfo(sourceFolderPath);
            // A missing source is a warning rather than an error, so one absent optional folder
            // does not stop the others from being deployed.
            if ((!directory.Exists)) {
                s_Log.Warning("Folder does not exist. Skipping import from folder: " + sourceFolderPath, new object[0]);
                return;
            }
            foreach (FileInfo file in directory.GetFiles()) {
                string destPath = Path.Combine(this.m_ImportPackagesFolder.FullName, file.Name);
                if (s_Log.IsDebugEnabled) {
                    s_Log.Debug("Copying file to \'{0}\'.", new object[] {
                                destPath});
                }
                // Overwrite is on, so a file of the same name already waiting in the import folder
                // is replaced.
                file.CopyTo(destPath, true);
            }
        }
        /// <summary>
        /// Runs the full import, types and then instances, without security, and discards the
        /// result.
        /// </summary>
        internal void Import() {
            this.Import(false, false);
        }
        /// <summary>
        /// Type packages are always imported before instance packages. The result is null when
        /// onlyLoadTypePackages is true, when the folder is missing at the instance step, or when
        /// an instance error is swallowed.
        /// </summary>
        internal ImportResultInfo Import(bool onlyLoadTypePackages, bool includeSecurity) {
            m_IncludeSecurity = includeSecurity;
            ImportResultInfo res = null;
            ImportTypePackages();
            if ((!onlyLoadTypePackages)) {
                res = ImportInstancePackagesAndRunScripts();
            }
            return res;
        }
        /// <summary>
        /// The directive fields stay set on this instance, so any later Import call on it also uses
        /// the global directive.
        /// </summary>
        internal ImportResultInfo Import(bool onlyLoadTypePackages, TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective importDirective, bool includeSecurity) {
            m_UsingGlobalImportDirective = true;
            m_GlobalImportDirective = importDirective;
            m_IncludeSecurity = includeSecurity;
            return this.Import(onlyLoadTypePackages, includeSecurity);
        }
        /// <summary>
        /// Opens every *.itpx file as a stream and attaches two callbacks: success adds the file to
        /// succeededItpxFiles, and failure logs its name. All streams go to one
        /// ItemTypePackageImporter.Import call. Any exception is logged and rethrown, and the
        /// streams are disposed in finally in every case.
        /// </summary>
        private void ImportTypePackages() {
            List<ItpxStream> itpxStreamObjects = new List<ItpxStream>();
            try {
                // On a missing folder this throws DirectoryNotFoundException, which the catch
                // below logs and rethrows.
                FileInfo[] typeFiles = this.m_ImportPackagesFolder.GetFiles("*.itpx");
                List<FileInfo> succeededItpxFiles = new List<FileInfo>();
                foreach (FileInfo itpxFileInfo in typeFiles) {
                    // If opening a later file throws, the streams already added to the list are
                    // still disposed in finally.
                    Stream stm = File.OpenRead(itpxFileInfo.FullName);
                    ItpxStream itpxStream = new ItpxStream(stm) {
                            ImportSucceeded = ActionItpxFileSucceeded(succeededItpxFiles, itpxFileInfo),
                            ImportFailed = ActionItpxFileFailed(itpxFileInfo)};
                    itpxStreamObjects.Add(itpxStream);
                }
                if ((itpxStreamObjects.Count > 0)) {
                    ItemTypePackageImporter itpxImporter = new ItemTypePackageImporter();
                    itpxImporter.Import(itpxStreamObjects);
                    // Only files whose success callback ran are deleted, and only after the whole
                    // batch call has returned without throwing.
                    succeededItpxFiles.ForEach((FileInfo fileInfo) => fileInfo.Delete());
                }
            }
            catch (Exception exc) {
                s_Log.Warning("Failed to import the type packages.", exc, new object[0]);
                throw;
            }
            finally{
                if ((itpxStreamObjects.Count > 0)) {
                    itpxStreamObjects.ForEach((ItpxStream item) => item.Dispose());
                }
            }
        }
        /// <summary>
        /// Builds one InstancePackagesImporter and one ContentImportExporter and wires both to the
        /// same handlers: success deletes the files and failure logs them. The content importer
        /// adds to the instance importer's ImportedTopLevelFqns list, so names from content
        /// packages also appear in the returned result.
        /// </summary>
        private ImportResultInfo ImportInstancePackagesAndRunScripts() {
            ImportResultInfo res = null;
            InstancePackagesImporter importer = null;
            ContentImportExporter contentImportExporter = null;
            try {
                // A missing folder is not an error here; the method returns null.
                if (this.m_ImportPackagesFolder.Exists) {
                    importer = this.m_UsingGlobalImportDirective ?
                        new InstancePackagesImporter(m_ImportingInstalledPackages, m_GlobalImportDirective, m_IncludeSecurity)
                        : new InstancePackagesImporter(m_ImportingInstalledPackages, m_IncludeSecurity);
                    importer.ImportSucceeded += this.HandlingFilesSucceeded;
                    importer.ImportFailed += this.HandlingFilesFailed;
                    
                    FileHandler importFileHandler = null;
                    FileHandler instancePackageHandler = importer.Import;
                    
                    // Sharing the list object, rather than copying it, is what carries the content
                    // packages' top-level names into res.
                    contentImportExporter = new ContentImportExporter() { ImportedTopLevelFqns = importer.ImportResultInfo.ImportedTopLevelFqns };
                    contentImportExporter.ImportSucceeded += this.HandlingFilesSucceeded;
                    contentImportExporter.ImportFailed += this.HandlingFilesFailed;
                    FileHandler contentPackageHandler = contentImportExporter.ImportContentPackage;
                    // Files of both kinds are handled in one name-sorted pass, so their names
                    // alone decide the order in which instance and content packages are imported.
                    IEnumerable<FileWithHandler> importFileWithHandlers = GetSortedImportFilesWithHandlers(this.m_ImportPackagesFolder, instancePackageHandler, contentPackageHandler, importFileHandler);
                    foreach (FileWithHandler fileWithHandler in importFileWithHandlers) {
                        fileWithHandler.HandleFile();
                    }
                    res = importer.ImportResultInfo;
                }
            }
            catch (Exception exc) {
                s_Log.Warning("Failed to import the packages and run the scripts from the Import directory.", exc, new object[0]);
                // The folder constructor sets this flag to false, so on those instances every
                // error here is rethrown.
                if (!this.m_ImportingInstalledPackages) {
                    throw;
                }
            }
            finally{
                // Only the importer's handlers are removed here; the importer is null if the
                // folder did not exist.
                if ((importer != null)) {
                    importer.ImportSucceeded -= this.HandlingFilesSucceeded;
                    importer.ImportFailed -= this.HandlingFilesFailed;
                }
            }
            return res;
        }
        /// <summary>
        /// Keeps only instance and content packages; every other file, such as *.itpx, is left out.
        /// A file that passes the instance check is never tested as a content package.
        /// </summary>
        private IEnumerable<FileWithHandler> GetSortedImportFilesWithHandlers(DirectoryInfo directory, FileHandler instancePackageHandler, FileHandler contentPackageHandler, FileHandler scriptFileHandler) {
            List<FileWithHandler> res = new List<FileWithHandler>();
            foreach (FileInfo file in directory.GetFiles()) {
                if (InstancePackagesImporter.IsInstancePackage(file)) {
                    res.Add(new FileWithHandler(file, instancePackageHandler));
                    continue;
                }
                if (ContentImportExporter.IsContentPackage(file)) {
                    res.Add(new FileWithHandler(file, contentPackageHandler));
                    continue;
                }
            }
            res.Sort(Compare);
            return res;
        }
        /// <summary>
        /// Ordinal comparison that ignores case, so "B.icp" sorts between "a.iip" and "c.iip", and
        /// "10.iip" sorts before "9.iip" because '1' comes before '9'.
        /// </summary>
        private static int Compare(FileWithHandler fileWithHandler1, FileWithHandler fileWithHandler2) {
            return string.Compare(fileWithHandler1.File.Name, fileWithHandler2.File.Name, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Deletes each file before logging its name. If a deletion throws, the remaining files are
        /// not deleted and the exception goes to the code that raised the event.
        /// </summary>
        private void HandlingFilesSucceeded(object sender, IEnumerable<FileInfo> handledFiles) {
            s_Log.Information("Imported the following files successfully.", new object[0]);
            foreach (FileInfo handledFile in handledFiles) {
                handledFile.Delete();
                s_Log.Information("\t{0}", new object[] {
                            handledFile.Name});
            }
        }
        /// <summary>
        /// Only logs the names; the failed files stay in the folder and are picked up again by the
        /// next import of that folder.
        /// </summary>
        private void HandlingFilesFailed(object sender, IEnumerable<FileInfo> handledFiles) {
            s_Log.Warning("Failed to import the following files.", new object[0]);
            foreach (FileInfo handledFile in handledFiles) {
                s_Log.Warning("\t{0}", new object[] {
                            handledFile.Name});
            }
        }
        /// <summary>
        /// Single-file counterpart of HandlingFilesSucceeded: deletes the file and then logs it.
        /// </summary>
        private void HandlingFileSucceeded(object sender, FileInfo handledFile) {
            handledFile.Delete();
            s_Log.Information("Imported the file \'{0}\' successfully.", new object[] {
                        handledFile.Name});
        }
        private void HandlingFileFailed(object sender, FileInfo handledFile) {
            s_Log.Warning("Failed to import the file \'{0}\'.", new object[] {
                        handledFile.Name});
        }
        /// <summary>
        /// The returned closure captures the shared list and this file, so the importer's success
        /// callback records exactly this file for deletion after the batch.
        /// </summary>
        private Action ActionItpxFileSucceeded(List<FileInfo> succeededItpxFiles, FileInfo handledFile) {
            return () => succeededItpxFiles.Add(handledFile);
        }
        private Action ActionItpxFileFailed(FileInfo handledFile) {
            return () => s_Log.Warning("Failed to import the file \'{0}\'.", new object[] {
                                handledFile.Name});
        }
    }
}
