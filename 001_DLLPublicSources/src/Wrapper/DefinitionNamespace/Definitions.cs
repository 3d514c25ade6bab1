/*
 * Keeps the host's settings in static fields that SetValues fills, so every caller in the process
 * sees the values of the latest call. getProgramParameters turns them into the leading sized
 * fields of the programming data, and getAllowingExclusion returns the exclusion mode.
 */
using System.Collections.Generic;

namespace Wrapper.DefinitionNamespace
{
    public class Definitions
    {
        private static string Version;
        private static string Subversion;
        private static string VersionFW;
        private static string TargetCalibrateFrequency;

        private static string TMState;
        private static LibraryCore.ExclusionType AllowingExclusion;

        /// <summary>
        /// isAllow is mapped to an ExclusionType through ExclusionTypeConverter; the strings are
        /// stored as given, null included.
        /// </summary>
        public static void SetValues(string version, string subversion, string versionFW, string targetCalibrateFrequency, int isAllow, string _TMState)
        {
            Version = version;
            Subversion = subversion;
            VersionFW = versionFW;
            TargetCalibrateFrequency = targetCalibrateFrequency;
            TMState = _TMState;
            
            AllowingExclusion = LibraryCore.ExclusionTypeConverter.FromIntToExclusionType(isAllow);
        }

        public static LibraryCore.ExclusionType getAllowingExclusion()
        {
            return AllowingExclusion;
        }

        /// <summary>
        /// The host's settings as the first program fields: (size, value) pairs.
        /// </summary>
        public static List<KeyValuePair<string, string>> getProgramParameters()
        {
            // Fields that were never set are still null and go out as empty strings, so all five
            // entries are present in this order.
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("4", Version ?? string.Empty),
                new KeyValuePair<string, string>("4", Subversion ?? string.Empty),
                new KeyValuePair<string, string>("8", VersionFW ?? string.Empty),
                new KeyValuePair<string, string>("12", TargetCalibrateFrequency ?? string.Empty),
                new KeyValuePair<string, string>("4", TMState ?? string.Empty)
            };
        }

    }
}
