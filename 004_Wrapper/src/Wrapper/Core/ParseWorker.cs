/*
 * Splits a part number string into its raw option codes, keyed by ParameterName, by cutting fixed
 * character positions. ParsePartnumber reads the first seven characters as the family name and
 * picks one of four layouts. All four take the family from 0–6, temperature range from 8,
 * signalling type from 10, package size from 11, frequency stability from 12, supply voltage from
 * 14–15 and feature pin from 16; none of them reads index 7. The layouts differ in what they read
 * at 9, 13 and 17, and in where the frequency text begins. Nothing here checks the codes against
 * ParameterConverter's tables.
 */
using System;
using System.Collections.Generic;

namespace Wrapper.Core
{
    public class ParseWorker
    {

        /// <summary>
        /// In this layout index 9 is drive strength, index 13 is skipped, and everything from index
        /// 17 on is the frequency, however long. RevisionLetter is set to "A" rather than read from
        /// the string. A string shorter than 17 characters makes Substring throw
        /// ArgumentOutOfRangeException, and one of exactly 17 gives an empty Frequency.
        /// </summary>
        static Dictionary<ParameterName, string> Parse_STOE(string partnumber)
        {
            
            Dictionary<ParameterName, string> values = new Dictionary<ParameterName, string>();

            values.Add(ParameterName.PartFamily, partnumber.Substring(0, 7));
            values.Add(ParameterName.RevisionLetter, "A");
            values.Add(ParameterName.TemperatureRange, partnumber.Substring(8, 1));
            values.Add(ParameterName.DriveStrength, partnumber.Substring(9, 1));
            values.Add(ParameterName.SignallingType, partnumber.Substring(10, 1));
            values.Add(ParameterName.PackageSize, partnumber.Substring(11, 1));
            values.Add(ParameterName.FrequencyStability, partnumber.Substring(12, 1));
            values.Add(ParameterName.SupplyVoltage, partnumber.Substring(14, 2));
            values.Add(ParameterName.FeaturePin, partnumber.Substring(16, 1));
            values.Add(ParameterName.Frequency, partnumber.Substring(17));
            return values;
        }

        /// <summary>
        /// Same as Parse_STOE except that index 13 is kept as SpecialFeature, giving eleven entries
        /// instead of ten.
        /// </summary>
        static Dictionary<ParameterName, string> Parse_STOE_WithSpecial(string partnumber)
        {
            
            Dictionary<ParameterName, string> values = new Dictionary<ParameterName, string>();

            values.Add(ParameterName.PartFamily, partnumber.Substring(0, 7));
            values.Add(ParameterName.RevisionLetter, "A");
            values.Add(ParameterName.TemperatureRange, partnumber.Substring(8, 1));
            values.Add(ParameterName.DriveStrength, partnumber.Substring(9, 1));
            values.Add(ParameterName.SignallingType, partnumber.Substring(10, 1));
            values.Add(ParameterName.PackageSize, partnumber.Substring(11, 1));
            values.Add(ParameterName.FrequencyStability, partnumber.Substring(12, 1));
            values.Add(ParameterName.SpecialFeature, partnumber.Substring(13, 1));
            values.Add(ParameterName.SupplyVoltage, partnumber.Substring(14, 2));
            values.Add(ParameterName.FeaturePin, partnumber.Substring(16, 1));
            values.Add(ParameterName.Frequency, partnumber.Substring(17));
            return values;
        }

        /// <summary>
        /// Index 17 becomes VCMO, so the frequency starts at index 18. The string must be at least
        /// 18 characters long or Substring throws.
        /// </summary>
        static Dictionary<ParameterName, string> Parse_VCXO(string partnumber)
        {

            Dictionary<ParameterName, string> values = new Dictionary<ParameterName, string>();

            values.Add(ParameterName.PartFamily, partnumber.Substring(0, 7));
            values.Add(ParameterName.RevisionLetter, "A");
            values.Add(ParameterName.TemperatureRange, partnumber.Substring(8, 1));
            values.Add(ParameterName.DriveStrength, partnumber.Substring(9, 1));
            values.Add(ParameterName.SignallingType, partnumber.Substring(10, 1));
            values.Add(ParameterName.PackageSize, partnumber.Substring(11, 1));
            values.Add(ParameterName.FrequencyStability, partnumber.Substring(12, 1));
            values.Add(ParameterName.SupplyVoltage, partnumber.Substring(14, 2));
            values.Add(ParameterName.FeaturePin, partnumber.Substring(16, 1));
            values.Add(ParameterName.VCMO, partnumber.Substring(17, 1));
            values.Add(ParameterName.Frequency, partnumber.Substring(18));
            
            return values;
        }

        /// <summary>
        /// Index 9 is read as SpecialFeature instead of drive strength, and index 13 is skipped.
        /// The result has no DriveStrength key, so reading that key through the dictionary indexer
        /// throws KeyNotFoundException.
        /// </summary>
        static Dictionary<ParameterName, string> Parse_VCXO_WithSpecial(string partnumber)
        {

            Dictionary<ParameterName, string> values = new Dictionary<ParameterName, string>();

            values.Add(ParameterName.PartFamily, partnumber.Substring(0, 7));
            values.Add(ParameterName.RevisionLetter, "A");
            values.Add(ParameterName.TemperatureRange, partnumber.Substring(8, 1));
            values.Add(ParameterName.SpecialFeature, partnumber.Substring(9, 1));
            values.Add(ParameterName.SignallingType, partnumber.Substring(10, 1));
            values.Add(ParameterName.PackageSize, partnumber.Substring(11, 1));
            values.Add(ParameterName.FrequencyStability, partnumber.Substring(12, 1));
            values.Add(ParameterName.SupplyVoltage, partnumber.Substring(14, 2));
            values.Add(ParameterName.FeaturePin, partnumber.Substring(16, 1));
            values.Add(ParameterName.VCMO, partnumber.Substring(17, 1));
            values.Add(ParameterName.Frequency, partnumber.Substring(18));

            return values;
        }
        /// <summary>
        /// Family names are matched with ordinal, case-sensitive Equals, so "sit9365" matches
        /// nothing. A string shorter than seven characters throws ArgumentOutOfRangeException here,
        /// before any layout is chosen.
        /// </summary>
        public static Dictionary<ParameterName, string> ParsePartnumber(string partnumber)
        {
            string pfamily = partnumber.Substring(0, 7);

            if ((pfamily.Equals("SiT9365")) ||
                (pfamily.Equals("SiT9366")) ||
                (pfamily.Equals("SiT9367")) ||
                (pfamily.Equals("SiT9386")) ||
                (pfamily.Equals("SiT9387")))
            {
                 return Parse_STOE(partnumber);
            }

            if ((pfamily.Equals("SiT9346")) ||
               (pfamily.Equals("SiT9347")))
            {
                return Parse_STOE_WithSpecial(partnumber);
            }

            if ((pfamily.Equals("SiT3372")) ||
                (pfamily.Equals("SiT3373")))
            {
                return Parse_VCXO(partnumber);
            }

            if ((pfamily.Equals("SiT3342")) ||
                (pfamily.Equals("SiT3343")))
            {
                return Parse_VCXO_WithSpecial(partnumber);
            }

           
            // A family outside the four groups returns null rather than throwing, so callers must
            // check for null before using the result.
            return null;
        }
    }
}
