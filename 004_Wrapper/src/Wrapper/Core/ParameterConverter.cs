/*
 * Resolves short option codes, such as the characters cut from a part number, into M_DeviceOption
 * entries for each device parameter. Each parameter has a lookup table that its Get_*_List method
 * builds on first request and keeps in a public static field, so every later call shares the same
 * list objects. The Convert* pairs pass that table and the parameter's prebuilt exception to the
 * two generic ConvertParameter overloads. The list overload resolves its keys one by one through
 * the single-key overload. Drive strength differs: ConvertDriveStrength searches a table that the
 * caller supplies.
 */
using System;
using System.Collections.Generic;
using LibraryCore.Models;


namespace Wrapper.Core
{
    /// <summary>
    /// All members are static, so the tables and exception objects are shared by every caller in
    /// the process.
    /// </summary>
    public class ParameterConverter
    {
       
        /// <summary>
        /// Tables start null and are filled by the matching Get_*_List call. The fields are public
        /// and writable, so assigning a list before that call replaces the built-in entries, and
        /// assigning null makes the next call rebuild them.
        /// </summary>
        public static List<M_DeviceOption> TemperatureRange_List;
        public static List<M_DeviceOption> FrequencyStability_List;
        public static List<M_DeviceOption> PackageSize_List;
        public static List<M_DeviceOption> FeaturePin_List;
        public static List<M_DeviceOption> VCMO_List;

        public static List<M_DeviceOption> SpecialFeature_List;

        public static List<M_DeviceOption> SupplyVoltage_List;
        public static List<M_DeviceOption> SignallingType_List;
       
        public static List<M_DeviceOption> DeviceAddress_List;

        /// <summary>
        /// Each parameter has one exception object, created once and thrown again on every failed
        /// lookup. A caller can tell which parameter failed by comparing the caught object with
        /// these fields or by reading its message. DriveStrength_Exception is used by
        /// ConvertDriveStrength, which has no table of its own.
        /// </summary>
        public static System.Exception TemperatureRange_Exception = new System.Exception("No such Temperature Range");
        public static System.Exception FrequencyStability_Exception = new System.Exception("No such Frequency Stability");
        public static System.Exception PackageSize_Exception = new System.Exception("No such Package Size");
        public static System.Exception FeaturePin_Exception = new System.Exception("No such FeaturePin");
        public static System.Exception VCMO_Exception = new System.Exception("No such VCMO");

        public static System.Exception SupplyVoltage_Exception = new System.Exception("No such Supply Voltage");
        public static System.Exception SignallingType_Exception = new System.Exception("No such Signalling Type");

        public static System.Exception DriveStrength_Exception = new System.Exception("No such Drive Strength");
        public static System.Exception DeviceAddress_Exception = new System.Exception("No such Device Address");

        public static System.Exception SpecialFeature_Exception = new System.Exception("No such Special Feature");





        /// <summary>
        /// Keys are converted in order, so result[i] is the entry for keys[i], and a repeated key
        /// yields the same entry twice. An empty keys list gives an empty result. The first unknown
        /// key throws out of the loop, so no partial list is returned. For example, keys {"I", "X"}
        /// against the temperature table resolve "I" and then throw TemperatureRange_Exception on
        /// "X".
        /// </summary>
        public static List<M_DeviceOption> ConvertParameter(List<M_DeviceOption> parametersList, List<string> keys, System.Exception notfoundException)
        {
            List<M_DeviceOption> result = new List<M_DeviceOption>();

            for (int i = 0; i < keys.Count; ++i)
            {
                result.Add(ConvertParameter(parametersList, keys[i], notfoundException));
            }


            return result;
        }

        /// <summary>
        /// Linear scan that returns the first entry whose Key matches, so if a table held duplicate
        /// keys only the earlier one could be returned. An empty table always throws.
        /// </summary>
        public static M_DeviceOption ConvertParameter(List<M_DeviceOption> parametersList, string key, System.Exception notfoundException)
        {
            int i = 0;

            while (i < parametersList.Count)
            {
                // String.Compare with two arguments is case-sensitive and culture-aware, so "i"
                // does not match "I". A null key compares equal only to a null Key.
                if (String.Compare(key, parametersList[i].Key) == 0) { return parametersList[i]; }
                ++i;
            }

            // Reaching this line means no key matched; the shared instance passed in is thrown,
            // not a new exception.
            throw notfoundException;
        }

        /// <summary>
        /// Fixes the table and the exception for temperature range. The other Convert* pairs below
        /// have the same shape, each with its own table and exception.
        /// </summary>
        public static List<M_DeviceOption> ConvertTemperatureRange(List<string> keys)
        {
            List<M_DeviceOption> result = ConvertParameter(ParameterConverter.Get_TemperatureRange_List(), keys, TemperatureRange_Exception);
            return result;
        }

        /// <summary>
        /// Example: "I" walks past K, N, P, Q, J and C and returns the seventh entry, whose value
        /// is "-40 to 85".
        /// </summary>
        public static M_DeviceOption ConvertTemperatureRange(string key)
        {
            M_DeviceOption result = ConvertParameter(ParameterConverter.Get_TemperatureRange_List(),  key, TemperatureRange_Exception);
            return result;
        }

        /// <summary>
        /// Builds the table only while the field is null and then returns that same list on every
        /// call. Callers receive the stored list itself, so adding or removing items through it
        /// changes the table for all later lookups.
        /// </summary>
        public static List<M_DeviceOption> Get_TemperatureRange_List()
        {

            if (TemperatureRange_List == null)
            {
                TemperatureRange_List = new List<M_DeviceOption>();

                TemperatureRange_List.Add(new M_DeviceOption("K", "K"));
                TemperatureRange_List.Add(new M_DeviceOption("N", "0 to 70"));
                TemperatureRange_List.Add(new M_DeviceOption("P", "P"));
                TemperatureRange_List.Add(new M_DeviceOption("Q", "Q"));
                TemperatureRange_List.Add(new M_DeviceOption("J", "J"));
                TemperatureRange_List.Add(new M_DeviceOption("C", "-20 to 70"));
                TemperatureRange_List.Add(new M_DeviceOption("I", "-40 to 85"));
                TemperatureRange_List.Add(new M_DeviceOption("B", "-40 to 95"));
                TemperatureRange_List.Add(new M_DeviceOption("E", "-40 to 105"));
                TemperatureRange_List.Add(new M_DeviceOption("A", "-40 to 125"));
            }
            return TemperatureRange_List;
           

        }

        public static List<M_DeviceOption> ConvertFrequencyStability(List<string> keys)
        {
            List<M_DeviceOption> result = ConvertParameter(ParameterConverter.Get_FrequencyStability_List(), keys, FrequencyStability_Exception);
            return result;
        }

        public static M_DeviceOption ConvertFrequencyStability(string key)
        {
            M_DeviceOption result = ConvertParameter(ParameterConverter.Get_FrequencyStability_List(), key, FrequencyStability_Exception);
            return result;
        }

        public static List<M_DeviceOption> Get_FrequencyStability_List()
        {

            if (FrequencyStability_List == null)
            {
                FrequencyStability_List = new List<M_DeviceOption>();

                // Each key is one character, the width ParseWorker cuts at index 12 for frequency
                // stability.
                FrequencyStability_List.Add(new M_DeviceOption("K", "±0.5PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("A", "±1PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("B", "±1.5PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("E", "±5PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("F", "±10PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("H", "±15PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("1", "±20PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("2", "±25PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("3", "±50PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("4", "±100PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("5", "5"));
                FrequencyStability_List.Add(new M_DeviceOption("6", "6"));
                FrequencyStability_List.Add(new M_DeviceOption("7", "7"));
                FrequencyStability_List.Add(new M_DeviceOption("8", "±30PPM"));
                FrequencyStability_List.Add(new M_DeviceOption("9", "±35PPM"));
            }

            return FrequencyStability_List;
        }

        public static List<M_DeviceOption> ConvertPackageSize(List<string> keys)
        {
            List<M_DeviceOption> result = ConvertParameter(ParameterConverter.Get_PackageSize_List(), keys, PackageSize_Exception);
            return result;
        }

        public static M_DeviceOption ConvertPackageSize(string key)
        {
            M_DeviceOption result = ConvertParameter(ParameterConverter.Get_PackageSize_List(), key, PackageSize_Exception);
            return result;
        }

        public static List<M_DeviceOption> Get_PackageSize_List()
        {

            if (PackageSize_List == null)
            {
                PackageSize_List = new List<M_DeviceOption>();

                // Only these three package codes resolve; any other code throws
                // PackageSize_Exception.
                PackageSize_List.Add(new M_DeviceOption("C", "5.0x3.2mm"));
                PackageSize_List.Add(new M_DeviceOption("B", "3.2x2.5mm"));
                PackageSize_List.Add(new M_DeviceOption("E", "7.0x5.0mm"));
               
            }

            return PackageSize_List;
        }
        public static List<M_DeviceOption> ConvertFeaturePin(List<string> keys)
        {
            List<M_DeviceOption> result = ConvertParameter(ParameterConverter.Get_FeaturePin_List(), keys, FeaturePin_Exception);
            return result;
        }

        public static M_DeviceOption ConvertFeaturePin(string key)
        {
            M_DeviceOption result = ConvertParameter(ParameterConverter.Get_FeaturePin_List(), key, FeaturePin_Exception);
            return result;
        }

        public static List<M_DeviceOption> Get_FeaturePin_List()
        {

            if (FeaturePin_List == null)
            {
                FeaturePin_List = new List<M_DeviceOption>();

                // "E" and "N" are the only feature pin codes accepted.
                FeaturePin_List.Add(new M_DeviceOption("E", "Output Enable"));
                FeaturePin_List.Add(new M_DeviceOption("N", "No Connect"));

            }

            return FeaturePin_List;
        }

        public static List<M_DeviceOption> ConvertVCMO(List<string> keys)
        {
            List<M_DeviceOption> result = ConvertParameter(ParameterConverter.Get_VCMO_List(), keys, VCMO_Exception);
            return result;
        }

        public static M_DeviceOption ConvertVCMO(string key)
        {
            M_DeviceOption result = ConvertParameter(ParameterConverter.Get_VCMO_List(), key, VCMO_Exception);
            return result;
        }

        public static List<M_DeviceOption> Get_VCMO_List()
        {

            if (VCMO_List == null)
            {
                VCMO_List = new List<M_DeviceOption>();

                // Ten single-letter codes, matching the one character ParseWorker reads at index
                // 17 for its VCXO layouts.
                VCMO_List.Add(new M_DeviceOption("M", "±25PPM"));
                VCMO_List.Add(new M_DeviceOption("B", "±50PPM"));
                VCMO_List.Add(new M_DeviceOption("C", "±80PPM"));
                VCMO_List.Add(new M_DeviceOption("E", "±100PPM"));
                VCMO_List.Add(new M_DeviceOption("G", "±150PPM"));
                VCMO_List.Add(new M_DeviceOption("H", "±200PPM"));
                VCMO_List.Add(new M_DeviceOption("X", "±400PPM"));
                VCMO_List.Add(new M_DeviceOption("Y", "±800PPM"));
                VCMO_List.Add(new M_DeviceOption("Z", "±1600PPM"));
                VCMO_List.Add(new M_DeviceOption("U", "±3200PPM"));

            }

            return VCMO_List;
        }

        public static List<M_DeviceOption> ConvertSpecialFeature(List<string> keys)
        {
            List<M_DeviceOption> result = ConvertParameter(ParameterConverter.Get_SpecialFeature_List(), keys, SpecialFeature_Exception);
            return result;
        }

        public static M_DeviceOption ConvertSpecialFeature(string key)
        {
            M_DeviceOption result = ConvertParameter(ParameterConverter.Get_SpecialFeature_List(), key, SpecialFeature_Exception);
            return result;
        }

        public static List<M_DeviceOption> Get_SpecialFeature_List()
        {

            if (SpecialFeature_List == null)
            {
                SpecialFeature_List = new List<M_DeviceOption>();

                // Only "A" and "B" resolve. ParseWorker reads this code from index 13 or from
                // index 9, depending on the family layout.
                SpecialFeature_List.Add(new M_DeviceOption("A", "Low g-Sensitivity, 0.1 ppb/g"));
                SpecialFeature_List.Add(new M_DeviceOption("B", "Ultra-low g-Sensitivity, 0.009 ppb/g"));


            }

            return SpecialFeature_List;
        }

        public static List<M_DeviceOption> ConvertSupplyVoltage(List<string> keys)
        {
            List<M_DeviceOption> result = ConvertParameter(ParameterConverter.Get_SupplyVoltage_List(), keys, SupplyVoltage_Exception);
            return result;
        }

        public static M_DeviceOption ConvertSupplyVoltage(string key)
        {
            M_DeviceOption result = ConvertParameter(ParameterConverter.Get_SupplyVoltage_List(), key, SupplyVoltage_Exception);
            return result;
        }

        public static List<M_DeviceOption> Get_SupplyVoltage_List()
        {

            if (SupplyVoltage_List == null)
            {
                SupplyVoltage_List = new List<M_DeviceOption>();

                // These keys are two characters long, unlike the keys in every other table. That
                // matches the two-character SupplyVoltage field that ParseWorker cuts at index 14,
                // so a one-character code such as "3" will not match "33".
                SupplyVoltage_List.Add(new M_DeviceOption("33", "3.3V"));
                SupplyVoltage_List.Add(new M_DeviceOption("30", "3.0V"));
                SupplyVoltage_List.Add(new M_DeviceOption("28", "2.8V"));
                SupplyVoltage_List.Add(new M_DeviceOption("25", "2.5V"));

            }

            return SupplyVoltage_List;
        }

        public static List<M_DeviceOption> ConvertSignallingType(List<string> keys)
        {
            List<M_DeviceOption> result = ConvertParameter(ParameterConverter.Get_SignallingType_List(), keys, SignallingType_Exception);
            return result;
        }

        public static M_DeviceOption ConvertSignallingType(string key)
        {
            M_DeviceOption result = ConvertParameter(ParameterConverter.Get_SignallingType_List(), key, SignallingType_Exception);
            return result;
        }

        public static List<M_DeviceOption> Get_SignallingType_List()
        {

            if (SignallingType_List == null)
            {
                SignallingType_List = new List<M_DeviceOption>();

                // Only codes 1, 2 and 4 have entries; "3" throws SignallingType_Exception.
                SignallingType_List.Add(new M_DeviceOption("1", "LVPECL"));
                SignallingType_List.Add(new M_DeviceOption("2", "LVDS"));
                SignallingType_List.Add(new M_DeviceOption("4", "HCSL"));
               
            }

            return SignallingType_List;
        }

        public static List<M_DeviceOption> ConvertDeviceAddress(List<string> keys)
        {
            List<M_DeviceOption> result = ConvertParameter(ParameterConverter.Get_DeviceAddress_List(), keys, DeviceAddress_Exception);
            return result;
        }

        public static M_DeviceOption ConvertDeviceAddress(string key)
        {
            M_DeviceOption result = ConvertParameter(ParameterConverter.Get_DeviceAddress_List(), key, DeviceAddress_Exception);
            return result;
        }

        public static List<M_DeviceOption> Get_DeviceAddress_List()
        {

            if (DeviceAddress_List == null)
            {
                DeviceAddress_List = new List<M_DeviceOption>();
                // The key "-" maps to the value "0", and every other key maps to itself. The keys
                // cover 1 to 9 and A to F, sixteen entries in all.
                DeviceAddress_List.Add(new M_DeviceOption("-", "0"));
                DeviceAddress_List.Add(new M_DeviceOption("1", "1"));
                DeviceAddress_List.Add(new M_DeviceOption("2", "2"));
                DeviceAddress_List.Add(new M_DeviceOption("3", "3"));
                DeviceAddress_List.Add(new M_DeviceOption("4", "4"));
                DeviceAddress_List.Add(new M_DeviceOption("5", "5"));
                DeviceAddress_List.Add(new M_DeviceOption("6", "6"));
                DeviceAddress_List.Add(new M_DeviceOption("7", "7"));
                DeviceAddress_List.Add(new M_DeviceOption("8", "8"));
                DeviceAddress_List.Add(new M_DeviceOption("9", "9"));
                DeviceAddress_List.Add(new M_DeviceOption("A", "A"));
                DeviceAddress_List.Add(new M_DeviceOption("B", "B"));
                DeviceAddress_List.Add(new M_DeviceOption("C", "C"));
                DeviceAddress_List.Add(new M_DeviceOption("D", "D"));
                DeviceAddress_List.Add(new M_DeviceOption("E", "E"));
                DeviceAddress_List.Add(new M_DeviceOption("F", "F"));

            }

            return DeviceAddress_List;
        }

        /// <summary>
        /// Unlike the other converters, this one searches a list supplied by the caller. It keeps
        /// scanning after a match, so when keys are duplicated the last matching entry is returned.
        /// An empty list, or one with no match, throws DriveStrength_Exception.
        /// </summary>
        public static M_DeviceOption ConvertDriveStrength(List<M_DeviceOption> dsValues, string value)
        {
            M_DeviceOption result = null;

            bool flagFound = false;
            for (int i = 0; i < dsValues.Count; ++i)
            {
                // Equals here is ordinal and case-sensitive. An entry whose Key is null makes this
                // call throw NullReferenceException, and a null value never matches.
                if (dsValues[i].Key.Equals(value))
                {
                    flagFound = true;
                    result = dsValues[i];
                }
            }

            if (!flagFound) { throw ParameterConverter.DriveStrength_Exception; } 

            return result;

        }


    }
}
