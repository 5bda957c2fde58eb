/*
 * Holds the counts and top-level names from one import and writes them to the import/export log as
 * a single information message.
 */
namespace TELVEVIO.InfoPlatform.Core.Runtime.ImportExport {
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    
    internal class ImportResultInfo {
        internal int UpdatedItemCount {
            get;
            set;
        }
        internal int ImportedItemCount {
            get;
            set;
        }
        internal List<string> ImportedTopLevelFqns {
            get;
            set;
        }
        internal List<string> ImportedRoleFqns {
            get;
            set;
        }
        /// <summary>
        /// Both lists start out empty and non-null, so callers can call AddRange on them without
        /// checking for null.
        /// </summary>
        public ImportResultInfo() {
            this.ImportedTopLevelFqns = new List<string>();
            this.ImportedRoleFqns = new List<string>();
        }
        internal void Log() {
            ImportResultInfo.Log(this.ImportedItemCount, UpdatedItemCount, this.ImportedTopLevelFqns);
        }
        /// <summary>
        /// For 3 imported, 1 updated and the names ["A","B"], the message is the count sentence,
        /// then the heading line, then one tab-indented line each for A and B. With no names, the
        /// heading line is left out and the message is only the count sentence.
        /// </summary>
        internal static void Log(int importedItemCount, int updatedItemCount, IEnumerable<string> importedTopLevelFqns) {
            StringBuilder strBldr = new StringBuilder();
            string formattedMessage = string.Format(CultureInfo.InvariantCulture, "{0} items were imported and {1} items were updated. ", importedItemCount, updatedItemCount);
            strBldr.Append(formattedMessage);
            int count = 0;
            foreach (string fqn in importedTopLevelFqns) {
                count++;
                if ((count == 1)) {
                    formattedMessage = "The following items where affected by the operation:";
                    strBldr.AppendLine(formattedMessage);
                }
                strBldr.AppendLine(string.Format(CultureInfo.InvariantCulture, "\t{0}", fqn));
            }
            TELVEVIO.InfoPlatform.Core.Runtime.ImportExport.ContentImportExporter.s_Log.Information(strBldr.ToString(), new object[0]);
        }
    }
}
