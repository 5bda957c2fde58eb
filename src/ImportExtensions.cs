using System;
using System.IO;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;
using System.Collections.Generic;

namespace TELVEVIO.InfoPlatform.Core
{
    using Runtime.ImportExport;

    /// <summary>
    /// This class contains extension methods to the ITypeRepository.  They are all for importing item data
    /// in different formats (IIP or ITPX) or from different sources (External Source or Stream).  
    /// They are all light wrappers around the existing TELVEVIO.InfoPlatform.Core.Runtime.ImportExport components so it 
    /// should be easy to add more functionality at a later point. 
    /// </summary>
    public static class ImportExtensions
    {
        /// <summary>
        /// Imports data from an IIP stream.
        /// </summary>
        /// <returns>True if the import was sucessfull, false otherwise.</returns>
        public static bool Import(this ITypeRepository repository, Stream iipStream)
        {
            // Every exception is swallowed. Callers only get false and never see the cause.
            try
            {
                ItemPackage package;
                // Disposing the reader also closes the caller's stream, so the stream cannot be
                // reused after this call.
                using (var reader = new StreamReader(iipStream))
                {
                    package = ItemPackage.CreateInstance(reader);
                }

                // Items are added as new items. The repository argument is never used; the
                // importer is built only from the package.
                var itemImporter = new ItemImporterImpl(package, "Package", String.Empty, Xml.Internal.ImportExport.ImportDirective.AddNewItems, true);

                itemImporter.Import();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Imports data from an ITPX stream.
        /// </summary>
        public static bool ImportItpx(this ITypeRepository repository, IEnumerable<Stream> iipxStreams)
        {
            try
            {
                var itemTypeImporter = new ItemTypePackageImporter();
                itemTypeImporter.Import(iipxStreams);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Imports data from an ICP stream.
        /// </summary>
        public static bool ImportIcp(this ITypeRepository repository, Stream icpStream)
        {
            try
            {
                ContentPackageImportExporter.Import(ReadFully(icpStream));

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the stream from its current position to the end, in 16 KB chunks. A stream that
        /// is already at its end yields an empty array.
        /// </summary>
        private static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                // Read returns 0 only at the end of the stream. Shorter reads are normal, so only
                // the count actually read is written.
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
