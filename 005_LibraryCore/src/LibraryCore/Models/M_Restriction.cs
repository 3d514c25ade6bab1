/*
 * One restriction row: lists of allowed frequency stabilities and temperature ranges, a supply
 * voltage, and the Value that CoreFunctions.CheckForRestrictions reads when the row matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace LibraryCore.Models
{
    public class M_Restriction
    {
        public List<String> FrequencyStability;
        public List<String> TemperatureRange;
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

        public M_Restriction(
            String fStability /* Frequency stability   | ex. "+-50" or "+-50,+-75" */
            , String tempRange /* Temperature range     |Example: "50C" or "50C,100C"*/
            , String voltage   /* Supply voltage         | Example: 3.3 or 2.5   */
            , String value /* Export | VI-sel0 | LVP_EXCL  */
            )
        {
            // Split does not trim, so "+-25, +-50" stores " +-50", which a query of "+-50" will
            // not match; a null argument throws.
            FrequencyStability = ConvertToList(fStability.Split(','));
            TemperatureRange = ConvertToList(tempRange.Split(','));
            SupplyVoltage = voltage;
            Value = value;
        }

        public M_Restriction()
        {
            // With empty lists, CheckRestriction is always false for this row.
            FrequencyStability = new List<string>();
            TemperatureRange = new List<string>();
            SupplyVoltage = "";
            Value = "";
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public Boolean CheckRestriction(string fStability,
            string tempRange /* Temperature range     |Example: "50C" or "50C,100C"*/,
            string voltage)
        {
            // Each query value must equal one list item exactly, and the voltage must equal
            // SupplyVoltage as text, so "3.3" and "3.30" differ.
            if (FrequencyStability.Contains(fStability) && TemperatureRange.Contains(tempRange) && SupplyVoltage.Equals(voltage))
            {

                return true;
            }
            else
            {
                return false;
            }
        }


    }
}
