namespace TELVEVIO.InfoPlatform.Core
{
  using Internal;

  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Xml.Internal.ImportExport;

  /// <summary>
    ///  Export a single item or a collection of Items into a .IIP package
    /// </summary>
  public static class ItemExporter
  {
      /// <summary>
      /// Exports the specified item to an ICP package.
      /// </summary>
      /// <param name="item">Item which to export.</param>
      /// <param name="packageFilePath">Target (output) ICP package file path.</param>
    public static void Export(IItem item, string packageFilePath)
    {
      // The path is checked before the item, so when both are null the error names
      // packageFilePath.
      Utility.ParameterValidator.CheckNullReference(packageFilePath, "packageFilePath"); 
      Utility.ParameterValidator.CheckNullReference(item, "item");

      // The single item is wrapped in an array and exported with the FailOnExisting directive.
      Export(new[] { item }, packageFilePath); 
    } 

      /// <summary>
      /// Exports the specified items to an ICP package. All items should be of the same type.
      /// </summary>
      /// <param name="items">List of items which to export.</param>
      /// <param name="packageFilePath">Target (output) ICP package file path.</param>
    public static void Export(IEnumerable<IItem> items, string packageFilePath)
    {
        // Defaults to FailOnExisting, and the returned type package info is dropped.
        Export(items, packageFilePath, Xml.Internal.ImportExport.ImportDirective.FailOnExisting);
    }

      /// <summary>
      /// Exports the specified items to an ICP package using specific import directive. All items should be of the same type.
      /// </summary>
      /// <param name="items">List of items which to export.</param>
      /// <param name="packageFilePath">Target (output) ICP package file path.</param>
      /// <param name="importDirective">Import directive which defines how items will be exported.</param>
      /// <returns>Type package info with versions (which are in turn required by these items).</returns>
    public static TypePackageInfo[] Export(IEnumerable<IItem> items,
                                           string packageFilePath,
                                           Xml.Internal.ImportExport.ImportDirective importDirective)
    {
      Utility.ParameterValidator.CheckNullReference(items, "items");
      // Null elements are rejected up front, before any file is written. This pass enumerates
      // items once, and the exporter enumerates them again.
      if (items.Any(item => item == null))
      {
        throw new ArgumentException("None of the item values in the items array must be null", "items");
      }
      Utility.ParameterValidator.CheckNullReference(packageFilePath, "packageFilePath");

      ItemExporterImpl itemExporterImpl = new ItemExporterImpl();
      // Returns the type packages the exported items require.
      return itemExporterImpl.Export(items, packageFilePath, importDirective);
    }
  }
}
