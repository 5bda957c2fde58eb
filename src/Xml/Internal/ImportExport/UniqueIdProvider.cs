/*
 * Makes ids "{guid}_{n}", with one GUID per instance and n counting up from 1 per GetNext call.
 */
using System.Globalization;

namespace TELVEVIO.InfoPlatform.Core.Xml.Internal.ImportExport
{
    internal class UniqueIdProvider
    {
        private int m_IdSeed;
        private string m_ExportSessionId = System.Guid.NewGuid().ToString();

        internal string GetNext()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", m_ExportSessionId, ++m_IdSeed);
        }
    }
}
