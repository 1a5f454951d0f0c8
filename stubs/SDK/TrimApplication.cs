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

        public static bool IsInitialized { get; private set; }

        /// <summary>Readies the SDK: makes sure the web server work folder exists.</summary>
        public static void Initialize()
        {
            System.IO.Directory.CreateDirectory(TrimApplication.WebServerWorkPath);
            IsInitialized = true;
        }
    }

    /// <summary>The SDK's paths and versions.</summary>
    public class TrimApplication : TrimApplicationBase
    {
        /// <summary>The folder the web server keeps work files in (a folder under the temp folder unless set); it exists once asked for, as a server's does.</summary>
        public static string WebServerWorkPath
        {
            get { System.IO.Directory.CreateDirectory(s_workPath); return s_workPath; }
            set { s_workPath = value; }
        }

        static string s_workPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "IXVEVO.GARROLOR", "work");

        /// <summary>The folder the SDK runs from.</summary>
        public static string BinaryPath => System.AppDomain.CurrentDomain.BaseDirectory;

        public static string SDKVersion => typeof(TrimApplication).Assembly.GetName().Version.ToString();

        public static string SoftwareVersion => SDKVersion;
    }
}
