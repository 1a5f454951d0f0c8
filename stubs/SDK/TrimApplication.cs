// Stand-in for the records-management SDK and its server: plain and in memory, written from its callers.
using System.Linq;

namespace IXVEVO.GARROLOR.SDK
{
    public class TrimApplicationBase
    {
        /// <summary>The text of a message: the id's name (or number) followed by its replacements.</summary>
        public static string GetMessage(MessageIds id, params string[] replacements)
        {
            var parts = replacements == null ? new string[0] : replacements.Where(r => !string.IsNullOrEmpty(r)).ToArray();
            return parts.Length == 0 ? id.ToString() : id + ": " + string.Join(", ", parts);
        }

        public static string GetMessage(Database database, MessageIds id, params string[] replacements) => GetMessage(id, replacements);
    }
}
