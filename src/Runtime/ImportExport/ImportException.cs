using System;

namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport
{
    /// <summary>
    /// An import that cannot go on.
    /// </summary>
    public class ImportException : Exception
    {
        public ImportException(string message)
            : base(message)
        {
        }

        public ImportException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
