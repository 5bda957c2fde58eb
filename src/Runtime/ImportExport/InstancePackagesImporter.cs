/*
 * Imports instance package files one at a time. Each file is read into an ItemPackage, its related
 * files are collected, and a new ItemImporterImpl does the import, with or without a shared import
 * directive depending on which constructor built this importer. Counts and names from each
 * successful import are added to one shared ImportResultInfo, and ImportSucceeded or ImportFailed
 * reports the collected files. Failures are always logged, and a construction flag decides whether
 * they propagate.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;

namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
    using ImportDirective = TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport.ImportDirective;

    internal class InstancePackagesImporter
    {
        /// <summary>
        /// The extension comparison ignores case, so a file named "Data.IIP" also counts as an
        /// instance package.
        /// </summary>
        internal static Boolean IsInstancePackage(FileInfo file) { return file.Extension.Equals(InstancePackageExtension, StringComparison.OrdinalIgnoreCase); }
        private const String InstancePackageExtension = ".iip";
        
        internal InstancePackagesImporter(Boolean importingInstalledPackages, Boolean includeSecurity)
        {
            m_ImportingInstalledPackages = importingInstalledPackages;
            m_IncludeSecurity = includeSecurity;
        }

        /// <summary>
        /// Only this constructor sets the directive flag, so importers built with the other
        /// constructor use the ItemImporterImpl overload that takes no directive.
        /// </summary>
        internal InstancePackagesImporter(Boolean importingInstalledPackages, ImportDirective importDirective, Boolean includeSecurity)
            : this(importingInstalledPackages, includeSecurity)
        {
            m_UsingGlobalImportDirective = true;
            m_GlobalImportDirective = importDirective;
        }

        /// <summary>
        /// Totals accumulate across every Import call on this instance and are never reset here.
        /// </summary>
        internal ImportResultInfo ImportResultInfo { get; } = new ImportResultInfo();

        internal event DirectoryImporter.FilesProcessedHandler ImportSucceeded;
        internal event DirectoryImporter.FilesProcessedHandler ImportFailed;

        /// <summary>
        /// Files are processed in array order. When failures propagate, the first failing file
        /// stops the loop and later files are not imported.
        /// </summary>
        internal void Import(FileInfo[] instancePackageFiles)
        {
            foreach (FileInfo instancePackageFile in instancePackageFiles)
            {
                this.Import(instancePackageFile);
            }
        }

        internal void Import(FileInfo instancePackageFile)
        {
            try
            {
                String instancePackageFilePath = instancePackageFile.FullName;

                if (s_Log.IsInfoEnabled)
                {
                    s_Log.Information(String.Format(CultureInfo.InvariantCulture, "Importing item package '{0}'.", instancePackageFilePath));
                }

                ItemPackage itemPackage = this.LoadPackage(instancePackageFilePath);

                // Loading and collecting happen outside the inner try, so if either throws,
                // neither event fires and only the outer catch logs the error.
                List<FileInfo> packageFiles = PackageFilesCollector.Collect(instancePackageFile, itemPackage);

                try
                {
                    ItemImporterImpl itemImporter = m_UsingGlobalImportDirective
                        ? new ItemImporterImpl(itemPackage, instancePackageFile.Name, instancePackageFile.Directory.FullName, m_GlobalImportDirective, m_IncludeSecurity)
                        : new ItemImporterImpl(itemPackage, instancePackageFile.Name, instancePackageFile.Directory.FullName, m_IncludeSecurity);

                    itemImporter.Import();

                    // Totals change only after itemImporter.Import returns normally, so a failed
                    // package adds nothing to the result.
                    this.ImportResultInfo.ImportedItemCount += itemImporter.ImportedItemCount;
                    this.ImportResultInfo.UpdatedItemCount += itemImporter.UpdatedItemCount;
                    this.ImportResultInfo.ImportedTopLevelFqns.AddRange(itemImporter.ImportedTopLevelFqns);
                    this.ImportResultInfo.ImportedRoleFqns.AddRange(itemImporter.ImportedRoleFqns);

                    this.ImportSucceeded?.Invoke(this, packageFiles);
                }
                catch
                {
                    this.ImportFailed?.Invoke(this, packageFiles);
                    // Rethrowing lets the outer catch log the failure as well and apply the
                    // propagation rule.
                    throw;
                }
            }
            catch (Exception ex)
            {
                String message = String.Format(CultureInfo.InvariantCulture, "Failed to import the item package '{0}'.", instancePackageFile.FullName);
                s_Log.Error(ex, message);

                // When importing installed packages, the error is logged and swallowed, so a batch
                // import moves on to the next file.
                if (!m_ImportingInstalledPackages)
                {
                    throw;
                }
            }
        }

        #region Private Members

        private ItemPackage LoadPackage(String packageFilePath)
        {
            ItemPackage packageInstance = null;
            // The reader is disposed once CreateInstance returns, so the package is built while
            // the stream is still open.
            using (StreamReader sr = new StreamReader(packageFilePath))
            {
                packageInstance = ItemPackage.CreateInstance(sr);
            }

            return packageInstance;
        }

        #endregion

        private static readonly ILogger s_Log = Logging.GetLogger("Importer");
        
        private ImportDirective m_GlobalImportDirective;
        private Boolean m_ImportingInstalledPackages = false;
        private Boolean m_UsingGlobalImportDirective = false;
        private Boolean m_IncludeSecurity = false;
    }
}
