/*
 * Calls two static helpers of CoreFunctions directly, using hand-made restrictions and options
 * instead of a data file.
 */
using System.Collections.Generic;
using LibraryCore;
using LibraryCore.Core;
using LibraryCore.Models;
using Xunit;

namespace Tests
{
    public class CoreFunctionsTests
    {
        [Fact]
        public void CheckForRestrictions_NeedsAListedCombinationAndAsksNothingWhenExclusionsAreNotAllowed()
        {
            var restrictions = new List<M_Restriction> { new M_Restriction("+-20,+-25", "C,I", "3.3", "LVP_EXCL") };
            // ShowLVP_EXCL is static and shared with other tests, so it is set here and put back
            // at the end.
            CoreFunctions.ShowLVP_EXCL = true;

            Assert.False(CoreFunctions.CheckForRestrictions(restrictions, "+-20", "E", "3.3", ExclusionType.NotAllow));
            Assert.True(CoreFunctions.CheckForRestrictions(restrictions, "+-25", "I", "3.3", ExclusionType.NotAllow));
            Assert.True(CoreFunctions.ShowLVP_EXCL);
            CoreFunctions.ShowLVP_EXCL = false;
        }

        [Fact]
        public void AddToFiltringCheck_AddsOnlyASelectedOptionWithItsBufferField()
        {
            var selected = new List<KeyValuePair<string, string>>();

            // An option with no key is not added; a chosen option is stored as its key paired with
            // the buffer field name.
            CoreFunctions.AddToFiltringCheck(selected, new M_DeviceOption(), "FrequencyStabilityList");
            CoreFunctions.AddToFiltringCheck(selected, new M_DeviceOption("I", "-40 to 85C"), "TemperatureRangeList");

            Assert.Equal(new[] { new KeyValuePair<string, string>("I", "TemperatureRangeList") }, selected);
        }
    }
}
