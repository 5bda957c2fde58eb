namespace TELVEVIO.InfoPlatform.Core.ContentSupport
{
    /// <summary>
    /// Import / export capabilities can be scoped across multiple levels.
    /// This interface defines the signature of the singleton operations.
    /// </summary>
    public interface IContentPackageImportExporterSingletonProvider
    {
        /// <summary>
        /// Exports the content defined by <c>fqns</c> (and their direct properties) to 
        /// a byte array.
        /// </summary>
        /// <remarks>
        /// Must be used on a non-contextual singleton instance of ContentPackageImportExporter.
        /// </remarks>
        /// <param name="fqns">
        /// The FQNs to export.
        /// </param>
        /// <param name="importDirective">
        /// The <see cref="ImportDirective"/> to export the specified content with.
        /// </param>
        /// <returns>
        /// Returns the byte array.
        /// </returns>
        /// <exception cref="DataReferenceNotFoundException">
        /// The specified FQN could not be found.
        /// </exception>
        /// <exception cref="MultipleDataObjectsReturnedException">
        /// The FQN specified refers to multiple data objects. This should
        /// not happen.
        /// </exception>
        /// <exception cref="NullReferenceException">
        /// <c>fqns</c> is null or empty.
        /// </exception>
        byte[] Export(string[] fqns, ImportDirective importDirective);

        /// <summary>
        /// Exports the content defined by <c>fqns</c> (and their direct properties) 
        /// to the file specified by <c>contentPackageFilePath</c>.
        /// </summary>
        /// <remarks>
        /// Must be used on a non-contextual singleton instance of ContentPackageImportExporter.
        /// </remarks>
        /// <param name="contentPackageFilePath">
        /// The file into which the content package is written.
        /// </param>
        /// <param name="fqns">
        /// The FQNs to export.
        /// </param>
        /// <param name="importDirective">
        /// The <see cref="ImportDirective"/> to export the specified content with.
        /// </param>
        /// <exception cref="DataReferenceNotFoundException">
        /// The specified FQN could not be found.
        /// </exception>
        /// <exception cref="MultipleDataObjectsReturnedException">
        /// The FQN specified refers to multiple data objects. This should
        /// not happen.
        /// </exception>
        /// <exception cref="NullReferenceException">
        /// <c>fqns</c> is null or empty.
        /// </exception>
        void Export(string contentPackageFilePath, string[] fqns, ImportDirective importDirective);

        /// <summary>
        /// Import the specified content.
        /// </summary>
        /// <remarks>
        /// Must be used on a non-contextual singleton instance of
        /// ContentPackageImportExporter.
        /// </remarks>
        /// <param name="content">
        /// The content to import
        /// </param>
        /// <returns>
        /// Returns the top level objects imported.
        /// </returns>
        /// <exception cref="NullReferenceException">
        /// <c>content</c> is null.
        /// </exception>
        string[] Import( byte[] content );

        /// <summary>
        /// Imports the specified content using the specified import directive.
        /// </summary>
        /// <remarks>
        /// Must be used on a non-contextual singleton instance of
        /// ContentPackageImportExporter.
        /// </remarks>
        /// <param name="content">
        /// The content to import.
        /// </param>
        /// <param name="importDirective">
        /// The directive to use when importing the content.
        /// </param>
        /// <returns>
        /// Returns the FQNS of the top level objects imported.
        /// </returns>
        /// <exception cref="NullReferenceException">
        /// <c>content</c> is null.
        /// </exception>
        string[] Import(
            byte[] content,
            ImportDirective importDirective );

        /// <summary>
        /// Imports the content at the specified file path.
        /// </summary>
        /// <remarks>
        /// Must be used on a non-contextual singleton instance of
        /// ContentPackageImportExporter.
        /// </remarks>
        /// <param name="contentPackageFilePath">
        /// The file path containing the content package to import.
        /// </param>
        /// <returns>
        /// Returns the FQNS of the top level objects imported.
        /// </returns>
        /// <exception cref="NullReferenceException">
        /// <c>contentPackageFilePath</c> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <c>contentPackageFilePath</c> is an empty string (""), contains a path that exceeds the
        /// system-defined maximum length, or contains one or more invalid characters.
        /// </exception>
        string[] Import( string contentPackageFilePath );

        /// <summary>
        /// Imports the content at the specified file path.
        /// </summary>
        /// <remarks>
        /// Must be used on a non-contextual singleton instance of
        /// ContentPackageImportExporter.
        /// </remarks>
        /// <param name="contentPackageFilePath">
        /// The file path containing the content package to import.
        /// </param>
        /// <param name="importDirective">
        /// The directive to use during the import.
        /// </param>
        /// <returns>
        /// Returns the FQNS of the top level objects imported.
        /// </returns>
        /// <exception cref="NullReferenceException">
        /// <c>contentPackageFilePath</c> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <c>contentPackageFilePath</c> is an empty string (""), contains a path that exceeds the
        /// system-defined maximum length, or contains one or more invalid characters.
        /// </exception>
        string[] Import( string contentPackageFilePath,
            ImportDirective importDirective );
    }
}
