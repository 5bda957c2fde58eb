/*
 * Static entry point for content package export and import. Every call builds a new
 * ContentPackageImpExpImpl or DirectoryImporter, so calls share no state and need no set-up or
 * order. Export returns the package as bytes or writes it to a path. Import reads from bytes or a
 * path. ImportDirectory imports a folder and returns its imported top-level FQNs.
 */
namespace TELVEVIO.InfoPlatform.Core
{
  using Runtime.ImportExport;
  using System.Collections.Generic;
  using Xml.Internal.ImportExport;

  public class ContentPackageImportExporter
    {
        /// <summary>
        /// The extension is stored without a leading dot, and these methods pass paths on
        /// unchanged, so callers supply full file names.
        /// </summary>
        public const string ContentPackageExtension = "icp";

      public static byte[] Export(string[] fqns, ImportDirective importDirective, bool includeSecurity, bool sealPackages)
      {
        return new ContentPackageImpExpImpl().Export(fqns, importDirective, includeSecurity, sealPackages);
      }

      /// <summary>
      /// This overload omits the security and sealing flags, so the implementation's own overload
      /// decides them.
      /// </summary>
      public static byte[] Export(string[] fqns, ImportDirective importDirective)
      {
        return new ContentPackageImpExpImpl().Export(fqns, importDirective);
      }

      /// <summary>
      /// Unlike the byte overloads, this writes the package to the given path and returns nothing.
      /// </summary>
      public static void Export(string contentPackageFilePath, string[] fqns, ImportDirective importDirective)
      {
        new ContentPackageImpExpImpl().Export(contentPackageFilePath, fqns, importDirective);
      }

      public static void Export(string contentPackageFilePath, string[] fqns, ImportDirective importDirective, bool includeSecurity, bool sealPackages)
      {
        new ContentPackageImpExpImpl().Export(contentPackageFilePath, fqns, importDirective, includeSecurity, sealPackages);
      }

      public static string[] Import(byte[] content)
      {
        return new ContentPackageImpExpImpl().Import(content);
      }

      public static string[] Import(byte[] content, ImportDirective importDirective)
      {
        return new ContentPackageImpExpImpl().Import(content, importDirective);
      }

      public static string[] Import(string contentPackageFilePath)
      {
        return new ContentPackageImpExpImpl().Import(contentPackageFilePath);
      }

      public static string[] Import(string contentPackageFilePath, ImportDirective importDirective)
      {
        return new ContentPackageImpExpImpl().Import(contentPackageFilePath, importDirective);
      }

      /// <summary>
      /// No directive is passed here, so DirectoryImporter's directive-free Import overload
      /// applies.
      /// </summary>
      public static List<string> ImportDirectory(string sourceContentFolder, bool includeSecurity = false)
      {
        return new DirectoryImporter(sourceContentFolder).Import(false, includeSecurity).ImportedTopLevelFqns;
      }

      public static List<string> ImportDirectory(string sourceContentFolder, ImportDirective importDirective, bool includeSecurity = false)
      {
        // The cast converts the argument to the Xml.Internal directive type, which
        // DirectoryImporter's Import overload takes.
        return new DirectoryImporter(sourceContentFolder).Import(false, (Xml.Internal.ImportExport.ImportDirective)importDirective, includeSecurity).ImportedTopLevelFqns;
      }
  }
}
