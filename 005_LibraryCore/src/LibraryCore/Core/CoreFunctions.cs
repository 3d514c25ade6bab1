/*
 * Static helpers for lists of M_DeviceOption and for looking up restriction and drive-strength
 * rows, with shared settings read by other classes. The option helpers check that an option is
 * filled, intersect lists and append items without duplicates. CheckForRestrictions and
 * GetDriveStrengthValue scan rows whose own Check methods decide a match, and each returns the
 * value of the last matching row. ShowLVP_EXCL is shared state: CheckForRestrictions may ask the
 * user while it is set and then clears it.
 */
using LibraryCore.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LibraryCore.Core
{
    public class CoreFunctions
    {
        /// <summary>
        /// Separator between entries of a stored list; ProgramParametersContainer.Create splits its
        /// stored fields on it.
        /// </summary>
        public static char ListDivider = '|';
        public static char FrequencyRangeDivider = '-';

        /// <summary>
        /// While true, the next CheckForRestrictions call that meets an LVP_EXCL value asks the
        /// user, and that call resets it to false.
        /// </summary>
        public static bool ShowLVP_EXCL;

        public static Exception DBRowsNotFound =
            new Exception("Partnumber is not supported.");

        /// <summary>
        /// True only for a non-null option whose Key and Value are both non-empty; the U1 attribute
        /// marshals the result as a single byte for unmanaged callers.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool CheckKeyValuePair(M_DeviceOption value)
        {
            if (value == null)
            {
                return false;
            }
            if (String.IsNullOrEmpty(value.Key))
            {
                return false;
            }
            if (String.IsNullOrEmpty(value.Value))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Records the option's Key paired with the given property name, not with the option's
        /// Value; incomplete options are skipped.
        /// </summary>
        public static void AddToFiltringCheck(List<KeyValuePair<string, string>> selectedOptions, M_DeviceOption option, string bufferPropertyName)
        {
            if (CheckKeyValuePair(option))
            {
                selectedOptions.Add(new KeyValuePair<string, string>(option.Key, bufferPropertyName));
            }
        }

        /// <summary>
        /// Keeps the items of baseList that neededItems contains, in baseList's order and with
        /// baseList's duplicates; List.Contains matches through M_DeviceOption's Equals.
        /// </summary>
        public static List<M_DeviceOption> RemoveExtraElements(
            List<M_DeviceOption> baseList,
            List<M_DeviceOption> neededItems)
        {
            List<M_DeviceOption> filteredList = new List<M_DeviceOption>();

            for (Int32 i = 0; i < baseList.Count; i++)
            {
                if (neededItems.Contains(baseList[i]))
                {
                    filteredList.Add(baseList[i]);
                }
            }
            return filteredList;
        }

        /// <summary>
        /// Each string becomes an option whose Key and Value are both that string, and it is added
        /// unless an option with the same Key is already present. Items added earlier in the same
        /// call count, so ["A","A","B"] into an empty list gives A and B.
        /// </summary>
        public static void TryAddToFilteredCollection(List<M_DeviceOption> collection, List<String> item)
        {
            M_DeviceOption bItem = null;

            for (Int32 i = 0; i < item.Count; i++)
            {
                bItem = new M_DeviceOption(item[i], item[i]);

                if (collection.Count == 0)
                {
                    collection.Add(bItem);
                }
                else
                {
                    Boolean b = true;
                    for (Int32 j = 0; j < collection.Count; j++)
                    {
                        if (collection[j].Key == bItem.Key)
                        {
                            b = false;
                        }
                    }
                    if (b)
                    {
                        collection.Add(bItem);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the string overload, duplicates are judged by Equals through Contains, not by
        /// Key.
        /// </summary>
        public static void TryAddToFilteredCollection(List<M_DeviceOption> collection, List<M_DeviceOption> items)
        {
            for (Int32 i = 0; i < items.Count; i++)
            {
                if (!collection.Contains(items[i]))
                {
                    collection.Add(items[i]);
                }
            }
        }

        public static void TryAddToFilteredCollection(List<M_DeviceOption> collection, M_DeviceOption item)
        {
            if (!collection.Contains(item))
            {
                collection.Add(item);
            }
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static Boolean CheckForRestrictions(List<M_Restriction> restrictions,
            String fs /* Frequency stability  */,
            String tr /* Temperature range    */,
            String sv /* Supply voltage       */,
            ExclusionType type //excl or export
            )
        {
            String value = "";

            // The loop does not stop at a match, so when several rows match, the last one's Value
            // is used.
            for (Int32 i = 0; i < restrictions.Count; i++)
            {
                if (restrictions[i].CheckRestriction(fs, tr, sv))
                {
                    value = restrictions[i].Value;
                }
            }

            // For NotAllow the result is true when the last matching row has a non-empty value.
            if (type == ExclusionType.NotAllow)
            {
                if (String.IsNullOrEmpty(value))
                {
                    return false;
                }
                return true;
            }
            else
            {
                // Otherwise no value gives false, LVP_EXCL with the flag set asks OK/Cancel, and
                // any other value gives true.
                if (String.IsNullOrEmpty(value))
                {
                    return false;
                }
                else if (value.Equals("LVP_EXCL") && ShowLVP_EXCL)
                {
                    DialogResult result = MessageBox.Show("Click OK if using special lot specific coefficients", "Exclusion", MessageBoxButtons.OKCancel);

                    // Cleared whatever the answer, so later LVP_EXCL matches return true without
                    // asking.
                    ShowLVP_EXCL = false;

                    if (result == DialogResult.OK)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public static String GetDriveStrengthValue(List<M_DriveStrength> driveStrength,
            String ds // drive strength  
            , String fr // frequency        
            , String sv //supply voltage    
            )
        {
            // "-" is returned when the list is null or no row matches; otherwise the last matching
            // row's Value.
            String value = "-";

            if (driveStrength != null)
            {
                for (Int32 i = 0; i < driveStrength.Count; i++)
                {
                    if (driveStrength[i].CheckDriveStrength(ds, fr, sv))
                    {
                        value = driveStrength[i].Value;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Matches on Key only, ignoring Value and IsEnabled, and stops at the first hit; a list
        /// entry with a null Key throws NullReferenceException.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public static bool ListContainsOption(List<M_DeviceOption> list, M_DeviceOption option)
        {
            bool retT = false;

            for (Int32 i = 0; i < list.Count; i++)
            {
                if (list[i].Key.Equals(option.Key))
                {
                    retT = true;
                    break;
                }
            }

            return retT;
        }
    }
}
