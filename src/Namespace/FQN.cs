/*
 * AppendNamePart wraps a part holding '.' in brackets, and Split reverses this, so a bracketed
 * part comes back whole and unbracketed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TELVEVIO.InfoPlatform.Core.Namespace
{
    /// <summary>
    /// Fully qualified names: name parts joined with '.', a part that holds a '.' written in
    /// brackets, e.g. "TypeSystem.MimeTypes.[application/vnd.ms-excel]".
    /// </summary>
    public static class FQN
    {
        public static string AppendNamePart(string fqn, string namePart)
        {
            if (namePart.Contains('.'))
            {
                namePart = "[" + namePart + "]";
            }
            return string.IsNullOrEmpty(fqn) ? namePart : fqn + "." + namePart;
        }

        public static string AppendNameParts(string fqn, string[] nameParts)
        {
            // Folds the parts left to right onto fqn, so a null or empty fqn yields just the
            // parts.
            return nameParts.Aggregate(fqn, AppendNamePart);
        }

        public static string GetLastName(string fqn)
        {
            // Null for a null or empty name, since Split then returns no parts.
            return Split(fqn).LastOrDefault();
        }

        /// <summary>
        /// The name parts of the name, without brackets; none for a null or empty name.
        /// </summary>
        internal static List<string> Split(string fqn)
        {
            var parts = new List<string>();
            var part = new StringBuilder();
            bool inBrackets = false;
            foreach (char c in fqn ?? string.Empty)
            {
                // '[' opens brackets only at the start of a part; elsewhere it stays a literal
                // character.
                if (c == '[' && part.Length == 0 && !inBrackets)
                {
                    inBrackets = true;
                }
                else if (c == ']' && inBrackets)
                {
                    inBrackets = false;
                }
                else if (c == '.' && !inBrackets)
                {
                    // Adjacent dots give an empty part: "a..b" splits to "a", "", "b".
                    parts.Add(part.ToString());
                    part.Clear();
                }
                else
                {
                    part.Append(c);
                }
            }
            // Adds the final part, so "a." ends with an empty part while "" yields none.
            if (!string.IsNullOrEmpty(fqn))
            {
                parts.Add(part.ToString());
            }
            return parts;
        }
    }
}
