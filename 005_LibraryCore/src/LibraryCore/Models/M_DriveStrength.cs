using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace LibraryCore.Models
{
    /// <summary>
    /// One row of a drive strength table, selected by CheckDriveStrength.
    /// </summary>
    public class M_DriveStrength
    {
        public String DStrength;
        public String FrequencyRange;
        public String SupplyVoltage;
        public String Value;

        private List<String> ConvertToList(String[] arr)
        {
            List<String> list = new List<string>();

            for (int i = 0; i < arr.Length; i++)
            {
                list.Add(arr[i]);
            }

            return list;
        }

        public M_DriveStrength(
            String driveStrength /* Drive Strength */
            , String fRange      /* Frequency range */
            , String voltage     /* Supply voltage         | Example: 3.3 or 2.5   */
            , String value
            )
        {
            DStrength = driveStrength;
            FrequencyRange = fRange;
            SupplyVoltage = voltage;
            Value = value;
        }

        public M_DriveStrength()
        {
            // Empty strings rather than null, so CheckDriveStrength can call
            // FrequencyRange.Contains.
            DStrength = "";
            FrequencyRange = "";
            SupplyVoltage = "";
            Value = "";
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public Boolean CheckDriveStrength(string driveStrength,
            string fRange /* Frequency range     |Example: "600" or "5000030000"*/,
            string voltage)
        {
            // if crystal's freq range is not contains '-'
            // just compare it by pattern contains method
            if (!FrequencyRange.Contains("-"))
            {
                // With no '-' in the range, all three values must match exactly, including case.
                if (DStrength.Equals(driveStrength) && FrequencyRange.Equals(fRange) && SupplyVoltage.Equals(voltage))
                    return true;
                else
                    return false;
            }
            else
            {/*if there are '-' then round crystal's freq range on left and right */
                List<string> Roundedboundaries = null;
                char[] split = { '-' };
                // "low-high" bounds are inclusive. For example, "600-5000" accepts 600, 1200 and
                // 5000. Segments after a second '-' are ignored.
                Roundedboundaries = ConvertToList(FrequencyRange.Split(split));
                // Parsed with en-US, so '.' is the decimal separator. Non-numeric text throws
                // FormatException.
                decimal left = Convert.ToDecimal(Roundedboundaries[0], CultureInfo.GetCultureInfo("en-US"));
                decimal right = Convert.ToDecimal(Roundedboundaries[1], CultureInfo.GetCultureInfo("en-US"));
                decimal MyFr = Convert.ToDecimal(fRange, CultureInfo.GetCultureInfo("en-US"));
                /*then compare partnumber frequency with this boundaries, if present
                 user freq between this boundaries its will be shown*/
                if (DStrength.Equals(driveStrength) && MyFr >= left && MyFr <= right && SupplyVoltage.Equals(voltage))
                    return true;
                else
                    return false;
            }
        }


    }
}
