/*
 * Splits a full part number into fields at fixed character positions and returns them as a
 * dictionary keyed by ParameterName. ParsePartnumber reads the first seven characters as the
 * family. For two lists of family codes it passes the whole string to one of two layout helpers.
 * Both helpers slice the same positions, but one reads position 17 as a divider and the other as a
 * special feature. Any other family gives null. Nothing is trimmed or case-folded, so callers must
 * pass a string already in its final form.
 */
using System;
using System.Collections.Generic;

namespace Wrapper.Core
{
    public class ParseWorker
    {

        private static Dictionary<ParameterName, string> Parse_VCXO(string partnumber)
        {
            Dictionary<ParameterName, string> result = new Dictionary<ParameterName, string>();
            result.Add(ParameterName.PartFamily, partnumber.Substring(0, 7));
            result.Add(ParameterName.RevisionLetter, "A");
            result.Add(ParameterName.TemperatureRange, partnumber.Substring(8, 1));
            result.Add(ParameterName.DriveStrength, partnumber.Substring(9, 1));
            result.Add(ParameterName.PackageSize, partnumber.Substring(10, 1));
            result.Add(ParameterName.FrequencyStability, partnumber.Substring(11, 1));
            result.Add(ParameterName.SupplyVoltage, partnumber.Substring(13, 2));
            result.Add(ParameterName.FeaturePin, partnumber.Substring(15, 1));
            result.Add(ParameterName.VCMO, partnumber.Substring(16, 1));
            result.Add(ParameterName.DividerBeforeFrequency, partnumber.Substring(17, 1));
            result.Add(ParameterName.Frequency, partnumber.Substring(18));
            return result;
        }

        /// <summary>
        /// Needs at least 18 characters. Positions 0–6 are the family, 8 temperature, 9 drive type,
        /// 10 package, 11 stability, 12 device address, 13–14 voltage, 15 feature pin, 16 VCMO and
        /// 17 divider; everything from 18 on is the frequency. Position 7 is not read, and the
        /// revision is recorded as "A". After a family, "AC-FQ-33E0-19.200000" gives C, -, F, Q, -,
        /// 33, E, 0, - and "19.200000". A shorter string makes Substring throw
        /// ArgumentOutOfRangeException, and exactly 18 characters gives an empty frequency.
        /// </summary>
        private static System.Collections.Generic.Dictionary<ParameterName, string> Parse_TCXO(string partnumber)
        {
            System.Collections.Generic.Dictionary<ParameterName, string> result = new System.Collections.Generic.Dictionary<ParameterName, string>();
            result.Add(ParameterName.PartFamily, partnumber.Substring(0, 7));
            result.Add(ParameterName.RevisionLetter, "A");
            result.Add(ParameterName.TemperatureRange, partnumber.Substring(8, 1));
            result.Add(ParameterName.DriveType, partnumber.Substring(9, 1));
            result.Add(ParameterName.PackageSize, partnumber.Substring(10, 1));
            result.Add(ParameterName.FrequencyStability, partnumber.Substring(11, 1));
            result.Add(ParameterName.DeviceAddress, partnumber.Substring(12, 1));
            result.Add(ParameterName.SupplyVoltage, partnumber.Substring(13, 2));
            result.Add(ParameterName.FeaturePin, partnumber.Substring(15, 1));
            result.Add(ParameterName.VCMO, partnumber.Substring(16, 1));
            result.Add(ParameterName.DividerBeforeFrequency, partnumber.Substring(17, 1));
            result.Add(ParameterName.Frequency, partnumber.Substring(18));
            return result;
        }

        /// <summary>
        /// Uses the same positions as Parse_TCXO, except that position 17 is stored as
        /// SpecialFeature and no DividerBeforeFrequency key is added. After a family,
        /// "AI-DP133N0B122.880000" gives I, -, D, P, 1, 33, N, 0, special feature B and frequency
        /// "122.880000".
        /// </summary>
        private static System.Collections.Generic.Dictionary<ParameterName, string> Parse_TCXO_WithSpecial(string partnumber)
        {
            System.Collections.Generic.Dictionary<ParameterName, string> result = new System.Collections.Generic.Dictionary<ParameterName, string>();
            result.Add(ParameterName.PartFamily, partnumber.Substring(0, 7));
            result.Add(ParameterName.RevisionLetter, "A");
            result.Add(ParameterName.TemperatureRange, partnumber.Substring(8, 1));
            result.Add(ParameterName.DriveType, partnumber.Substring(9, 1));
            result.Add(ParameterName.PackageSize, partnumber.Substring(10, 1));
            result.Add(ParameterName.FrequencyStability, partnumber.Substring(11, 1));
            result.Add(ParameterName.DeviceAddress, partnumber.Substring(12, 1));
            result.Add(ParameterName.SupplyVoltage, partnumber.Substring(13, 2));
            result.Add(ParameterName.FeaturePin, partnumber.Substring(15, 1));
            result.Add(ParameterName.VCMO, partnumber.Substring(16, 1));
            result.Add(ParameterName.SpecialFeature, partnumber.Substring(17, 1));
            result.Add(ParameterName.Frequency, partnumber.Substring(18));
            return result;
        }

        private static System.Collections.Generic.Dictionary<ParameterName, string> Parse_STOE(string partnumber)
        {
            Dictionary<ParameterName, string> result = new Dictionary<ParameterName, string>();
            result.Add(ParameterName.PartFamily, partnumber.Substring(0, 7));
            result.Add(ParameterName.RevisionLetter, "A");
            result.Add(ParameterName.TemperatureRange, partnumber.Substring(8, 1));
            result.Add(ParameterName.DriveStrength, partnumber.Substring(9, 1));
            result.Add(ParameterName.PackageSize, partnumber.Substring(10, 1));
            result.Add(ParameterName.FrequencyStability, partnumber.Substring(11, 1));
            result.Add(ParameterName.SupplyVoltage, partnumber.Substring(13, 2));
            result.Add(ParameterName.FeaturePin, partnumber.Substring(15, 1));
            result.Add(ParameterName.DividerBeforeFrequency, partnumber.Substring(16, 1));
            result.Add(ParameterName.Frequency, partnumber.Substring(17));
            return result;
        }

        private static System.Collections.Generic.Dictionary<ParameterName, string> Parse_DCXO(string partnumber)
        {
            System.Collections.Generic.Dictionary<ParameterName, string> result = new System.Collections.Generic.Dictionary<ParameterName, string>();
            result.Add(ParameterName.PartFamily, partnumber.Substring(0, 7));
            result.Add(ParameterName.RevisionLetter, "A");
            result.Add(ParameterName.TemperatureRange, partnumber.Substring(8, 1));
            result.Add(ParameterName.DriveStrength, partnumber.Substring(9, 1));
            result.Add(ParameterName.PackageSize, partnumber.Substring(10, 1));
            result.Add(ParameterName.FrequencyStability, partnumber.Substring(11, 1));
            result.Add(ParameterName.DeviceAddress, partnumber.Substring(12, 1));
            result.Add(ParameterName.SupplyVoltage, partnumber.Substring(13, 2));
            result.Add(ParameterName.FeaturePin, partnumber.Substring(15, 1));
            result.Add(ParameterName.VCMO, partnumber.Substring(16, 1));
            result.Add(ParameterName.DividerBeforeFrequency, partnumber.Substring(17, 1));
            result.Add(ParameterName.Frequency, partnumber.Substring(18));
            return result;
        }

        /// <summary>
        /// Picks the layout by exact, case-sensitive comparison of the first seven characters, so a
        /// lower-case family matches neither list and gets null. A string shorter than seven
        /// characters throws ArgumentOutOfRangeException before any list is tried.
        /// </summary>
        public static Dictionary<ParameterName, string> ParsePartnumber(String partnumber)
        {
            string partfamily = partnumber.Substring(0, 7);
            // Families in this list get the layout that reads a divider at position 17.
            if (partfamily == "SiT5155" || partfamily == "SiT5156" || partfamily == "SiT5157" || partfamily == "SiT5356" || partfamily == "SiT5357" || partfamily == "SiT5358" || partfamily == "SiT5359")

            {
                return Parse_TCXO(partnumber);
            }
            else
            {
                // Families in this list get the layout that reads a special feature at position
                // 17.
                if (partfamily == "SiT5146" || partfamily == "SiT5147" || partfamily == "SiT5346" || partfamily == "SiT5347" || partfamily == "SiT5348" || partfamily == "SiT5349")

                {
                    return Parse_TCXO_WithSpecial(partnumber);
                }
            }
            // A family in neither list falls through to null, so callers must check for null
            // before reading the dictionary.
            return null;
        }
    }
}
