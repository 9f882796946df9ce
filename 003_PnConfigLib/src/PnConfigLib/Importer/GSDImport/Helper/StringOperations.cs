/*
 * Joins values into one string with a splitter between them. The backslash variant is what
 * CatalogHelper uses for its catalog keys.
 */
using System.Text;

namespace PnConfigLib.Importer.GSDImport.Helper
{
    internal static class StringOperations
    {
        private const string s_BackSlash = @"\";

        internal static string CombineParametersWithBackSlash(params string[] parameters)
        {
            string backSlash = s_BackSlash;
            var parsArray = parameters;

            return CombineParametersWithSplitter(backSlash, parsArray);
        }

        internal static string CombineParametersWithSplitter(string splitter, params object[] parameters)
        {
            var builder = new StringBuilder();
            // The splitter is placed only between items. For example, "a", "b" and "c" with a
            // backslash give a\b\c. A single item has no splitter, and an empty array gives an
            // empty string.
            for (var i = 0; i < parameters.Length; i++)
            {
                builder.Append(parameters[i]);
                if (i != (parameters.Length - 1))
                {
                    builder.Append(splitter);
                }
            }

            return builder.ToString();
        }
    }
}
