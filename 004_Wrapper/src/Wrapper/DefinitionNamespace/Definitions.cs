/*
 * Holds host settings in static fields that SetValues replaces all together, and gives them out
 * through getAllowingExclusion and getProgramParameters. Until SetValues runs, the strings are
 * null and AllowingExclusion holds the default value of ExclusionType.
 */
using LibraryCore;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Wrapper.DefinitionNamespace
{
    public class Definitions
    {
        static string Version;

        static string Subversion;

        static string VersionFW;

        static string TargetCalibrateFrequency;

        static string TMState;

        static ExclusionType AllowingExclusion;


        /// <summary>
        /// isAllow is turned into an ExclusionType by ExclusionTypeConverter before it is stored.
        /// Every field is overwritten on each call, including with null strings.
        /// </summary>
        public static void SetValues(string version, string subversion, string versionFW, string targetCalibrateFrequency, int isAllow, string _TMState)
        {
            Definitions.Version = version;
            Definitions.Subversion = subversion;
            Definitions.VersionFW = versionFW;
            Definitions.TargetCalibrateFrequency = targetCalibrateFrequency;
            Definitions.TMState = _TMState;
            Definitions.AllowingExclusion = ExclusionTypeConverter.FromIntToExclusionType(isAllow);
        }

        public static ExclusionType getAllowingExclusion()
        {
            return Definitions.AllowingExclusion;
        }

        /// <summary>
        /// The host's settings as the first program fields: (size, value) pairs.
        /// </summary>
        public static List<KeyValuePair<string, string>> getProgramParameters()
        {
            // A new list is built on each call, so callers may change it freely. A null field
            // comes out as an empty string, never as null.
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("4", Definitions.Version ?? string.Empty),
                new KeyValuePair<string, string>("4", Definitions.Subversion ?? string.Empty),
                new KeyValuePair<string, string>("8", Definitions.VersionFW ?? string.Empty),
                new KeyValuePair<string, string>("12", Definitions.TargetCalibrateFrequency ?? string.Empty),
                new KeyValuePair<string, string>("4", Definitions.TMState ?? string.Empty)
            };
        }
    }

}
