/*
 * Maps an integer onto an ExclusionType value through one static method.
 */
using System;
using LibraryCore;

namespace LibraryCore
{
    public class ExclusionTypeConverter
    {
        public static ExclusionType FromIntToExclusionType(Int32 value)
        {
            // Only zero maps to NotAllow; any other value, such as -1 or 5, yields Allow.
            if (value == 0)
            {
                return ExclusionType.NotAllow;
            }
            else
            {
                return ExclusionType.Allow;
            }
        }
    }
}
