/*
 * Turns short code strings into M_DeviceOption entries drawn from fixed per-category tables such
 * as temperature range, frequency stability, package size and supply voltage. Each category has a
 * Get_ method that fills its table on first use and caches it in a public static field. Each
 * category also has two Convert overloads that pass that table, the keys and the category's shared
 * exception to the generic ConvertParameter lookup. A lookup returns the stored entry object
 * itself, or throws the category's preallocated exception when nothing matches.
 * ConvertDriveStrength differs in that it searches a list supplied by the caller instead of a
 * cached table.
 */
using System;
using System.Collections.Generic;

namespace Wrapper.Core
{
    /// <summary>
    /// Every member is static and the class keeps no instance state, so it is used only through its
    /// type name.
    /// </summary>
    public class ParameterConverter
    {
        /// <summary>
        /// Each table field starts null and is filled only by its matching Get_ method. Because the
        /// fields are public, outside code can assign a list first. A non-null value is then kept
        /// unchanged, since the Get_ methods build a table only while the field is null.
        /// </summary>
        public static List<LibraryCore.Models.M_DeviceOption> TemperatureRange_List;
        public static List<LibraryCore.Models.M_DeviceOption> DriveType_List;
        public static List<LibraryCore.Models.M_DeviceOption> FrequencyStability_List;
        public static List<LibraryCore.Models.M_DeviceOption> PackageSize_List;
        public static List<LibraryCore.Models.M_DeviceOption> FeaturePin_List;
        public static List<LibraryCore.Models.M_DeviceOption> VCMO_List;
        public static List<LibraryCore.Models.M_DeviceOption> SpecialFeature_List;
        public static List<LibraryCore.Models.M_DeviceOption> SupplyVoltage_List;
        public static List<LibraryCore.Models.M_DeviceOption> DeviceAddress_List;
        /// <summary>
        /// Each exception here is one instance, created when the class is initialised and thrown
        /// again on every failed lookup in its category. A catch block can therefore tell which
        /// category failed by comparing references or by reading Message.
        /// </summary>
        public static Exception TemperatureRange_Exception = new Exception("No such Temperature Range");
        public static Exception FrequencyStability_Exception = new Exception("No such Frequency Stability");
        public static Exception PackageSize_Exception = new Exception("No such Package Size");
        public static Exception FeaturePin_Exception = new Exception("No such Feature Pin");
        public static Exception VCMO_Exception = new Exception("No such VCMO");
        public static Exception SupplyVoltage_Exception = new Exception("No such Supply Voltage");
        /// <summary>
        /// The drive type lookups and ConvertDriveStrength both throw this exception, so a miss in
        /// the drive type table is reported as a missing drive strength.
        /// </summary>
        public static Exception DriveStrength_Exception = new Exception("No such Drive Strength");
        public static Exception DeviceAddress_Exception = new Exception("No such Device Address");
        public static Exception SpecialFeature_Exception = new Exception("No such Special Feature");

        /// <summary>
        /// Resolves every key against the same table and keeps the input order. An empty key list
        /// returns an empty list. A repeated key adds the same entry object twice. The first
        /// unknown key throws, and no partial result is returned.
        /// </summary>
        public static List<LibraryCore.Models.M_DeviceOption> ConvertParameter(List<LibraryCore.Models.M_DeviceOption> parametersList, List<string> keys, Exception notfoundException)
        {
            List<LibraryCore.Models.M_DeviceOption> result = new List<LibraryCore.Models.M_DeviceOption>();
            // Example with the temperature table: keys {"I", "E"} give the entries built from "I"
            // and "E" in that order. Keys {"I", "X"} throw TemperatureRange_Exception when the
            // loop reaches "X".
            for (int i = 0; i < keys.Count; i++)
            {
                result.Add(ConvertParameter(parametersList, keys[i], notfoundException));
            }
            return result;
        }

        /// <summary>
        /// Scans the table from the start and returns the first entry whose Key equals key. The
        /// table object is never copied, so the caller receives the shared instance, and any change
        /// made to it is seen by every later lookup.
        /// </summary>
        public static LibraryCore.Models.M_DeviceOption ConvertParameter(List<LibraryCore.Models.M_DeviceOption> parametersList, string key, Exception notfoundException)
        {
            int i = 0;
            for (i = 0; i < parametersList.Count; i++)
            {
                // string.Compare with no options is case-sensitive and culture-aware, so "c" does
                // not match "C". A null key equals only a null Key, and every entry built here has
                // a non-null key, so a null key ends in the throw below.
                if (string.Compare(key, parametersList[i].Key) == 0)
                {
                    return parametersList[i];
                }
            }
            // This point is reached only after every entry was checked without a match, including
            // when the table is empty. The same caller-supplied exception instance is thrown each
            // time.
            throw notfoundException;
        }

        public static List<LibraryCore.Models.M_DeviceOption> ConvertTemperatureRange(List<string> keys)
        {
            // Get_TemperatureRange_List runs before the lookup, so the table exists even when this
            // is the first use of the category.
            List<LibraryCore.Models.M_DeviceOption> result = ConvertParameter(Get_TemperatureRange_List(), keys, TemperatureRange_Exception);
            return result;
        }

        public static LibraryCore.Models.M_DeviceOption ConvertTemperatureRange(string key)
        {
            LibraryCore.Models.M_DeviceOption result = ConvertParameter(Get_TemperatureRange_List(), key, TemperatureRange_Exception);
            return result;
        }

        public static List<LibraryCore.Models.M_DeviceOption> Get_TemperatureRange_List()
        {
            // The null test is the only guard. Setting the field back to null makes the next call
            // rebuild the four default entries.
            if (TemperatureRange_List == null)
            {
                TemperatureRange_List = new List<LibraryCore.Models.M_DeviceOption>();
                // The first constructor argument is the key that ConvertParameter matches. The
                // second is the text that key stands for, so ConvertTemperatureRange("I") returns
                // the entry built with "-40 to 85".
                TemperatureRange_List.Add(new LibraryCore.Models.M_DeviceOption("C", "-20 to 70"));
                TemperatureRange_List.Add(new LibraryCore.Models.M_DeviceOption("I", "-40 to 85"));
                TemperatureRange_List.Add(new LibraryCore.Models.M_DeviceOption("E", "-40 to 105"));
                TemperatureRange_List.Add(new LibraryCore.Models.M_DeviceOption("N", "0 to 70"));
            }
            return TemperatureRange_List;
        }

        public static List<LibraryCore.Models.M_DeviceOption> ConvertDriveType(List<string> keys)
        {
            // Uses DriveStrength_Exception because this class has no separate drive type
            // exception.
            List<LibraryCore.Models.M_DeviceOption> result = ConvertParameter(Get_DriveType_List(), keys, DriveStrength_Exception);
            return result;
        }

        public static LibraryCore.Models.M_DeviceOption ConvertDriveType(string key)
        {
            LibraryCore.Models.M_DeviceOption result = ConvertParameter(Get_DriveType_List(), key, DriveStrength_Exception);
            return result;
        }

        public static List<LibraryCore.Models.M_DeviceOption> Get_DriveType_List()
        {
            if (DriveType_List == null)
            {
                DriveType_List = new List<LibraryCore.Models.M_DeviceOption>();
                // The key is the literal dash character. Any other key, including an empty string,
                // is not found.
                DriveType_List.Add(new LibraryCore.Models.M_DeviceOption("-", "LVCMOS"));
                DriveType_List.Add(new LibraryCore.Models.M_DeviceOption("C", "Clipped Sinewave"));
            }
            return DriveType_List;
        }

        public static List<LibraryCore.Models.M_DeviceOption> ConvertFrequencyStability(List<string> keys)
        {
            List<LibraryCore.Models.M_DeviceOption> result = ConvertParameter(Get_FrequencyStability_List(), keys, FrequencyStability_Exception);
            return result;
        }

        public static LibraryCore.Models.M_DeviceOption ConvertFrequencyStability(string key)
        {
            LibraryCore.Models.M_DeviceOption result = ConvertParameter(Get_FrequencyStability_List(), key, FrequencyStability_Exception);
            return result;
        }

        public static List<LibraryCore.Models.M_DeviceOption> Get_FrequencyStability_List()
        {
            // Fills the table on first call only and returns the same list object on every later
            // call.
            if (FrequencyStability_List == null)
            {
                FrequencyStability_List = new List<LibraryCore.Models.M_DeviceOption>();
                FrequencyStability_List.Add(new LibraryCore.Models.M_DeviceOption("Q", "±0.1PPM"));
                FrequencyStability_List.Add(new LibraryCore.Models.M_DeviceOption("P", "±0.2PPM"));
                // "N" is also a key in the temperature, package and feature tables. Keys are
                // unique only within one table, so the Convert method chosen decides which meaning
                // applies.
                FrequencyStability_List.Add(new LibraryCore.Models.M_DeviceOption("N", "±0.25PPM"));
                FrequencyStability_List.Add(new LibraryCore.Models.M_DeviceOption("K", "±0.5PPM"));
                FrequencyStability_List.Add(new LibraryCore.Models.M_DeviceOption("A", "±1PPM"));
                FrequencyStability_List.Add(new LibraryCore.Models.M_DeviceOption("B", "±1.5PPM"));
                FrequencyStability_List.Add(new LibraryCore.Models.M_DeviceOption("D", "±2.5PPM"));
                // This key carries a description of two limits, not a single ± value. Code that
                // reads the text should not assume it has the short form used by the other
                // entries.
                FrequencyStability_List.Add(new LibraryCore.Models.M_DeviceOption("R", "±50 ppb from 0 °C to 70 °C, and ±100 ppb outside this range"));
            }
            return FrequencyStability_List;
        }

        public static List<LibraryCore.Models.M_DeviceOption> ConvertPackageSize(List<string> keys)
        {
            List<LibraryCore.Models.M_DeviceOption> result = ConvertParameter(Get_PackageSize_List(), keys, PackageSize_Exception);
            return result;
        }

        public static LibraryCore.Models.M_DeviceOption ConvertPackageSize(string key)
        {
            LibraryCore.Models.M_DeviceOption result = ConvertParameter(Get_PackageSize_List(), key, PackageSize_Exception);
            return result;
        }

        public static List<LibraryCore.Models.M_DeviceOption> Get_PackageSize_List()
        {
            if (PackageSize_List == null)
            {
                PackageSize_List = new List<LibraryCore.Models.M_DeviceOption>();
                // Keys mix letters and digits but are always compared as strings. "8" matches only
                // the string "8", not a number or "08".
                PackageSize_List.Add(new LibraryCore.Models.M_DeviceOption("F", "10-pin,5.0x3.2mm"));
                PackageSize_List.Add(new LibraryCore.Models.M_DeviceOption("8", "4-pin,7.0x5.0mm"));
                PackageSize_List.Add(new LibraryCore.Models.M_DeviceOption("D", "6-pin,7.0x5.0mm"));
                PackageSize_List.Add(new LibraryCore.Models.M_DeviceOption("N", "10-pin,7.0x5.0mm"));
                PackageSize_List.Add(new LibraryCore.Models.M_DeviceOption("I", "4-pin,9.0x7.0mm"));
                PackageSize_List.Add(new LibraryCore.Models.M_DeviceOption("M", "6-pin,14.0x9.0mm"));
            }
            return PackageSize_List;
        }

        public static List<LibraryCore.Models.M_DeviceOption> ConvertFeaturePin(List<string> keys)
        {
            List<LibraryCore.Models.M_DeviceOption> result = ConvertParameter(Get_FeaturePin_List(), keys, FeaturePin_Exception);
            return result;
        }

        public static LibraryCore.Models.M_DeviceOption ConvertFeaturePin(string key)
        {
            LibraryCore.Models.M_DeviceOption result = ConvertParameter(Get_FeaturePin_List(), key, FeaturePin_Exception);
            return result;
        }

        public static List<LibraryCore.Models.M_DeviceOption> Get_FeaturePin_List()
        {
            if (FeaturePin_List == null)
            {
                FeaturePin_List = new List<LibraryCore.Models.M_DeviceOption>();
                // There are five feature pin keys. An unlisted letter throws FeaturePin_Exception.
                FeaturePin_List.Add(new LibraryCore.Models.M_DeviceOption("V", "VCTCXO VC"));
                FeaturePin_List.Add(new LibraryCore.Models.M_DeviceOption("E", "TCXO OE"));
                FeaturePin_List.Add(new LibraryCore.Models.M_DeviceOption("N", "TCXO NC"));
                FeaturePin_List.Add(new LibraryCore.Models.M_DeviceOption("I", "DCTCXO HW OE"));
                FeaturePin_List.Add(new LibraryCore.Models.M_DeviceOption("J", "DCTCXO SW OE"));
            }
            return FeaturePin_List;
        }

        public static List<LibraryCore.Models.M_DeviceOption> ConvertVCMO(List<string> keys)
        {
            List<LibraryCore.Models.M_DeviceOption> result = ConvertParameter(Get_VCMO_List(), keys, VCMO_Exception);
            return result;
        }

        public static LibraryCore.Models.M_DeviceOption ConvertVCMO(string key)
        {
            // Example: ConvertVCMO("Q") scans "0", "T" and "R", then returns the fourth entry,
            // built with "±12.5PPM". ConvertVCMO("q") throws VCMO_Exception because the comparison
            // is case-sensitive.
            LibraryCore.Models.M_DeviceOption result = ConvertParameter(Get_VCMO_List(), key, VCMO_Exception);
            return result;
        }

        public static List<LibraryCore.Models.M_DeviceOption> Get_VCMO_List()
        {
            if (VCMO_List == null)
            {
                VCMO_List = new List<LibraryCore.Models.M_DeviceOption>();
                // The key is the digit zero and is the first entry. It is the only VCMO entry
                // whose text is not a ± range.
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("0", "Fixed Frequency"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("T", "±6.25PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("R", "±10PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("Q", "±12.5PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("M", "±25PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("B", "±50PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("C", "±80PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("E", "±100PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("F", "±125PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("G", "±150PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("H", "±200PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("X", "±400PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("L", "±600PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("Y", "±800PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("S", "±1200PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("Z", "±1600PPM"));
                VCMO_List.Add(new LibraryCore.Models.M_DeviceOption("U", "±3200PPM"));
            }
            return VCMO_List;
        }

        public static List<LibraryCore.Models.M_DeviceOption> ConvertSpecialFeature(List<string> keys)
        {
            List<LibraryCore.Models.M_DeviceOption> result = ConvertParameter(Get_SpecialFeature_List(), keys, SpecialFeature_Exception);
            return result;
        }

        public static LibraryCore.Models.M_DeviceOption ConvertSpecialFeature(string key)
        {
            LibraryCore.Models.M_DeviceOption result = ConvertParameter(Get_SpecialFeature_List(), key, SpecialFeature_Exception);
            return result;
        }

        public static List<LibraryCore.Models.M_DeviceOption> Get_SpecialFeature_List()
        {
            if (SpecialFeature_List == null)
            {
                SpecialFeature_List = new List<LibraryCore.Models.M_DeviceOption>();
                // There are only two special feature keys, "A" and "B".
                SpecialFeature_List.Add(new LibraryCore.Models.M_DeviceOption("A", "Low g-Sensitivity, 0.1 ppb/g"));
                SpecialFeature_List.Add(new LibraryCore.Models.M_DeviceOption("B", "Ultra-low g-Sensitivity, 0.009 ppb/g"));
            }
            return SpecialFeature_List;
        }

        public static List<LibraryCore.Models.M_DeviceOption> ConvertSupplyVoltage(List<string> keys)
        {
            List<LibraryCore.Models.M_DeviceOption> result = ConvertParameter(Get_SupplyVoltage_List(), keys, SupplyVoltage_Exception);
            return result;
        }

        public static LibraryCore.Models.M_DeviceOption ConvertSupplyVoltage(string key)
        {
            // Example: ConvertSupplyVoltage("33") returns the entry built with "3.3V".
            // ConvertSupplyVoltage("3.3") throws SupplyVoltage_Exception because the keys are
            // two-digit strings without a decimal point.
            LibraryCore.Models.M_DeviceOption result = ConvertParameter(Get_SupplyVoltage_List(), key, SupplyVoltage_Exception);
            return result;
        }

        public static List<LibraryCore.Models.M_DeviceOption> Get_SupplyVoltage_List()
        {
            if (SupplyVoltage_List == null)
            {
                SupplyVoltage_List = new List<LibraryCore.Models.M_DeviceOption>();
                // These keys are two characters long, unlike the single-character keys in the
                // other tables, so a caller that slices a longer code must take two characters for
                // this field.
                SupplyVoltage_List.Add(new LibraryCore.Models.M_DeviceOption("33", "3.3V"));
                SupplyVoltage_List.Add(new LibraryCore.Models.M_DeviceOption("30", "3.0V"));
                SupplyVoltage_List.Add(new LibraryCore.Models.M_DeviceOption("28", "2.8V"));
                SupplyVoltage_List.Add(new LibraryCore.Models.M_DeviceOption("25", "2.5V"));
            }
            return SupplyVoltage_List;
        }

        public static List<LibraryCore.Models.M_DeviceOption> ConvertDeviceAddress(List<string> keys)
        {
            List<LibraryCore.Models.M_DeviceOption> result = ConvertParameter(Get_DeviceAddress_List(), keys, DeviceAddress_Exception);
            return result;
        }

        public static LibraryCore.Models.M_DeviceOption ConvertDeviceAddress(string key)
        {
            LibraryCore.Models.M_DeviceOption result = ConvertParameter(Get_DeviceAddress_List(), key, DeviceAddress_Exception);
            return result;
        }

        public static List<LibraryCore.Models.M_DeviceOption> Get_DeviceAddress_List()
        {
            if (DeviceAddress_List == null)
            {
                DeviceAddress_List = new List<LibraryCore.Models.M_DeviceOption>();
                // The key and its text are identical throughout this table. A lookup checks that
                // the key is one of the seventeen listed, "-", "0" to "9" and "A" to "G", and
                // returns that shared entry.
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("-", "-"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("0", "0"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("1", "1"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("2", "2"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("3", "3"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("4", "4"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("5", "5"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("6", "6"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("7", "7"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("8", "8"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("9", "9"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("A", "A"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("B", "B"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("C", "C"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("D", "D"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("E", "E"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("F", "F"));
                DeviceAddress_List.Add(new LibraryCore.Models.M_DeviceOption("G", "G"));
            }
            return DeviceAddress_List;
        }

        /// <summary>
        /// Looks up value in dsValues, which the caller supplies; no cached table is involved. The
        /// loop stops at the first match, so if keys repeat, the earliest entry wins.
        /// </summary>
        public static LibraryCore.Models.M_DeviceOption ConvertDriveStrength(List<LibraryCore.Models.M_DeviceOption> dsValues, string value)
        {
            LibraryCore.Models.M_DeviceOption result = null;
            bool found = false;
            for (int i = 0; i < dsValues.Count; i++)
            {
                // Unlike ConvertParameter, this uses string.Equals, which is ordinal and
                // case-sensitive. It is called on the entry's Key, so an entry with a null Key
                // raises NullReferenceException instead of the drive strength exception. A null
                // value matches nothing and reaches the throw below.
                if (dsValues[i].Key.Equals(value))
                {
                    found = true;
                    result = dsValues[i];
                    break;
                }
            }
            // The found flag, not result being non-null, decides the outcome. An empty dsValues
            // list skips the loop and throws here.
            if (!found)
            {
                throw DriveStrength_Exception;
            }
            return result;
        }

    }
}
