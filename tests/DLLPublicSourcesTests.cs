/*
 * Loads 001_DLLPublicSources under an extern alias, because its types share the Wrapper namespace
 * with 004_Wrapper. The tests drive it from outside: they open families and part numbers,
 * round-trip through Generate, build a preview from selections, and check frequency limits,
 * restrictions and programming data. Each test starts from its own CreateContent call.
 */
extern alias PublicSources;

using System;
using System.Linq;
using LibraryCore;
using LibraryCore.Core;
using Xunit;
using PublicDBHelper = PublicSources::Wrapper.DBHelper;
using ContentWithDeviceAddress = PublicSources::Wrapper.Core.ContentWithDeviceAddress;
using ContentWithDeviceAddressAndSpecialFeatures = PublicSources::Wrapper.Core.ContentWithDeviceAddressAndSpecialFeatures;

namespace Tests
{
    /// <summary>001_DLLPublicSources through its DBHelper, as a host application opens it, on the data file it ships.</summary>
    public class DLLPublicSourcesTests
    {

        [Fact]
        public void OpenFamily_GivesTheOptionListsOfItsData()
        {
            // The cast checks which class CreateContent picks for this family, and each option
            // list is compared key by key in order.
            var content = (ContentWithDeviceAddressAndSpecialFeatures)PublicDBHelper.CreateContent("SiT5146");

            Assert.Equal("C,I,E", WrapperTests.Keys(content.TemperatureRange));
            Assert.Equal("Q,P,N", WrapperTests.Keys(content.FrequencyStability));
            Assert.Equal("25,33", WrapperTests.Keys(content.SupplyVoltage));
            Assert.Equal("F,D", WrapperTests.Keys(content.PackageSize));
            Assert.Equal("-,C", WrapperTests.Keys(content.DriveType));
            Assert.Equal("E,N", WrapperTests.Keys(content.FeaturePin));
            Assert.Equal("0", WrapperTests.Keys(content.VCMO));
            Assert.Equal("-,1", WrapperTests.Keys(content.DeviceAddress));
            Assert.Equal("A,B", WrapperTests.Keys(content.SpecialFeature));
            // FixedFrequency is read from a second family's content, as plain strings.
            Assert.Equal("75,100,122.88,125,156.25,187.5", string.Join(",", PublicDBHelper.CreateContent("SiT5357").FixedFrequency));
            // An unknown family and an empty string each throw a plain Exception, told apart only
            // by the message.
            Assert.Equal("Device not supported.", Assert.Throws<Exception>(() => PublicDBHelper.CreateContent("SiT5999")).Message);
            Assert.Equal("Input string bad format", Assert.Throws<Exception>(() => PublicDBHelper.CreateContent("")).Message);
        }

        [Fact]
        public void Parse_TakesLowerCaseAndACommaAndWantsTheDividerBeforeTheFrequency()
        {
            // Lower case and a decimal comma are both accepted: "19,2" becomes 19.2 with no
            // content errors.
            IBehaviour content = PublicDBHelper.CreateContent("sit5356ac-fq-33e0-19,2");
            Assert.Empty(content.ContentErrors);
            Assert.Equal(19.2M, content.Frequency);

            // An X where the separator before the frequency belongs becomes a content error, not
            // an exception.
            content = PublicDBHelper.CreateContent("SiT5356AC-FQ-33E0X19.200000");
            Assert.Equal(new[] { "Missing divider before frequency." }, content.ContentErrors.Select(e => e.Message));
        }

        [Theory]
        [InlineData("SiT5356AC-FQ-33E0-19.200000")]
        [InlineData("SiT5147AI-DP133N0B122.880000")]
        public void Generate_GivesBackThePartNumberThatParseReads(string partNumber)
        {
            // Parsing and then generating must return the same string, for both the divider layout
            // and the special-feature layout.
            Assert.Equal(partNumber, PublicDBHelper.CreateContent(partNumber).Generate());
        }

        [Fact]
        public void ChooseOptions_OnAFamilyWithItsDriveTypeGivesThePreview()
        {
            // Options are chosen by index, so the keys picked depend on the order of each list in
            // the data file.
            var content = (ContentWithDeviceAddress)PublicDBHelper.CreateContent("SiT5356");
            content.SelectedDriveType = content.DriveType[1];
            content.SelectedTemperatureRange = content.TemperatureRange[0];
            content.SelectedPackageSize = content.PackageSize[1];
            content.SelectedFrequencyStability = content.FrequencyStability[0];
            content.SelectedDeviceAddress = content.DeviceAddress[1];
            content.SelectedSupplyVoltage = content.SupplyVoltage[0];
            content.SelectedFeaturePin = content.FeaturePin[1];
            content.SelectedVCMO = content.VCMO[0];

            // Once every option is chosen, a frequency text fills the preview. "30" is written
            // with six decimals, and the keys land at the positions ParseWorker reads: C at 8, C
            // at 9, D at 10, Q at 11, 1 at 12, 25 at 13–14, N at 15, 0 at 16, then "-" and
            // "30.000000".
            content.FrequencyStr = "30";

            Assert.Equal("SiT5356ACCDQ125N0-30.000000", content.PartnumberPreview);
            Assert.Equal(string.Empty, content.LastError);
        }

        [Fact]
        public void SiT5358_TakesFrequenciesInItsOwnRange()
        {
            IBehaviour content = PublicDBHelper.CreateContent("SiT5358AI-FQ-33E0-19.200000");
            Assert.Empty(content.ContentErrors);
            Assert.True(content.ValidateContent());

            // 61 is above this family's 60 MHz limit, so the setter reports the problem in
            // LastError instead of throwing.
            content.Frequency = 61M;
            Assert.Equal("The frequency should be less than 60MHz", content.LastError);
        }

        [Fact]
        public void Validate_RefusesAStabilityAndTemperatureThatNoRestrictionLists()
        {
            IBehaviour content = PublicDBHelper.CreateContent("SiT5356AE-FQ-33E0-19.200000");

            // Stability Q with temperature E is not in the family's restrictions, so validation
            // fails with this message.
            Assert.False(content.ValidateContent());
            Assert.Equal("The frequency stability and temperature range combination is not supported.", content.LastError);
        }

        [Fact]
        public void ProgrammingData_HoldsTheFrequencyAndTheRecordFields()
        {
            IBehaviour content = PublicDBHelper.CreateContent("SiT5157");

            // The part number is passed in directly, and its 100 MHz frequency shows up as
            // "100.000000" padded with two underscores to a 12-character field.
            ProgramParametersContainer container = content.GetProgramParametersInClass("SiT5157AI-FP-33E0-100.000000");

            Assert.Equal(61, container.Parameters.Count);
            Assert.Contains(",100.000000__,", container.GetProgramString());
            // The content's own GetProgramParameters returns the same string as the container
            // built above.
            Assert.Equal(container.GetProgramString(), content.GetProgramParameters());
            // The orientation check names F, the package letter at position 10 of this part
            // number.
            Assert.Equal("CHECK_ORIENTATION(F,B0)", content.GetCheckOrientationParameters());
        }
    }
}
