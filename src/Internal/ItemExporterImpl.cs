/*
 * Writes an item package: Export ensures the package file's folder exists, builds an ItemPackage
 * from the items with SaveMimeContent as its binary-content callback, serializes it as XML into
 * the package file and returns the type packages it requires. SaveMimeContent writes each byte
 * array as a file beside the package file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TELVEVIO.InfoPlatform.Core;
using TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport;

namespace TELVEVIO.InfoPlatform.Core.Internal
{
    internal class ItemExporterImpl
    {
        private string m_PackageFolderPath;


        internal TypePackageInfo[] Export(IEnumerable<IItem> items, string packageFilePath, Xml.Internal.ImportExport.ImportDirective importDirective)
        {
            string packageFolderPath = Path.GetDirectoryName(packageFilePath);
            if (!string.IsNullOrEmpty(packageFolderPath) && !Directory.Exists(packageFolderPath))
            {
                Directory.CreateDirectory(packageFolderPath);
            }

            // Set before the package is built and serialized because SaveMimeContent combines
            // every file name with it; a bare package file name gives an empty folder, so content
            // files land in the current directory.
            m_PackageFolderPath = packageFolderPath;
            ItemPackage itemPackage = new ItemPackage(items, SaveMimeContent)
                                          {ImportDirective = importDirective}
                                          ;
            using (StreamWriter streamWriter = new StreamWriter(packageFilePath))
            {
                itemPackage.XmlSerialize(streamWriter);
            }

            return itemPackage.RequiredTypePackages;
        }


        private string SaveMimeContent(string fileName, byte[] content)
        {
            fileName = GetValidFileName(fileName);
            string filePath = Path.Combine(m_PackageFolderPath, fileName);
            
            // FileMode.Create overwrites an existing file of the same name.
            using (BinaryWriter writer = new BinaryWriter(File.Open(filePath, FileMode.Create)))
            {
                writer.Write(content);
            }

            return fileName;
        }

        private string GetValidFileName(string fileName)
        {
            StringBuilder fileNameBuilder = new StringBuilder(fileName.Length);
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            foreach (char oneChar in fileName)
            {
                // Each invalid character becomes an underscore, so "a/b.dat" becomes "a_b.dat".
                fileNameBuilder.Append((Array.IndexOf(invalidFileNameChars, oneChar) < 0) ? oneChar : '_');
            }

            return fileNameBuilder.ToString();
        }
    }
}
