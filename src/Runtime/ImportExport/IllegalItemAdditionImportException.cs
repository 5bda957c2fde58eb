namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
    /// <summary>
    /// An import that would add an item where one exists and the directive forbids it.
    /// </summary>
    public class IllegalItemAdditionImportException : ImportException
    {
        public IllegalItemAdditionImportException(string message)
            : base(message)
        {
        }
    }
}
