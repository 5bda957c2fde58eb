/*
 * Maps a file's extension to one of three content kinds and to the MIME type its package part is
 * created with, so package code can route and validate files by extension alone.
 */
using System;
using System.Globalization;

namespace TELVEVIO.InfoPlatform.Core.ContentSupport
{
    internal enum ContentType
    {
        itpx = 0, // type package
        iip = 1, // instance package
        dat = 2 // ie2-4 instance package
    }

    internal class ImportFile
    {
        internal ImportFile(string extension)
        {
            // Matching ignores case but needs the leading dot: ".Iip" and ".IIP" both give iip,
            // while "iip" or an empty extension reaches the default and throws.
            switch (extension.ToUpperInvariant())
            {
                case ".ITPX":
                    ContentType = ContentType.itpx;
                    MimeType = "application/type-package";
                    break;
                case ".IIP":
                    ContentType = ContentType.iip;
                    MimeType = "application/instance-package";
                    break;
                case ".DAT":
                    ContentType = ContentType.dat;
                    MimeType = "application/report";
                    break;
                default:
                    var message = string.Format(CultureInfo.InvariantCulture, 
                        "Unrecognize file extension '{0}'", extension);
                    throw new ArgumentOutOfRangeException(message);
            }
        }

        internal ContentType ContentType { get; private set; }

        internal string MimeType { get; private set; }
    }
}
