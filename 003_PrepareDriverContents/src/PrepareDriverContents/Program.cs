/*
 * Extracts the zip archive named by the ArchiveName app setting into the running executable's
 * folder, silently overwriting existing files.
 */
namespace PrepareDriverContents
{
    using System.IO;
    using System.Windows.Forms;
    using Ionic.Zip;

    internal class Program
    {
        private static void Main(string[] args)
        {
            string archiveName = GetConfigurationProperty("ArchiveName");

            // A relative archive name resolves against the current working directory, not the
            // executable's folder.
            using (ZipFile zip = ZipFile.Read(archiveName))
            {
                zip.ExtractAll(Path.GetDirectoryName(Application.ExecutablePath), ExtractExistingFileAction.OverwriteSilently);
            }
        }

        private static string GetConfigurationProperty(string property)
        {
            if (!string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings.Get(property)))
            {
                return System.Configuration.ConfigurationManager.AppSettings.Get(property);
            }

            // Missing and empty settings both yield an empty string, never null.
            return string.Empty;
        }
    }
}
