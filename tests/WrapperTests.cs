/*
 * Drives 004_Wrapper through DBHelper.CreateContent the way a host does. It checks option lists
 * per family, parsing of case, commas and bad fields, round trips through Generate and Clear, and
 * independence from culture. It also covers live checks while options and a frequency are chosen,
 * restriction and exclusion handling with a dialog, and the program, verify, orientation and JEDEC
 * strings. Definitions and CoreFunctions.ShowLVP_EXCL are static, so tests that change them
 * restore them in finally blocks, and the assembly turns off parallel test runs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LibraryCore;
using LibraryCore.Core;
using Wrapper;
using Wrapper.Core;
using Wrapper.DefinitionNamespace;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>004_Wrapper through DBHelper, as a host application opens it, on the data file it ships.</summary>
    public class WrapperTests
    {
        /// <summary>
        /// Joins option keys with commas in list order; DLLPublicSourcesTests uses it as well.
        /// </summary>
        internal static string Keys(System.Collections.Generic.List<LibraryCore.Models.M_DeviceOption> options)
        {
            return string.Join(",", options.Select(o => o.Key));
        }

        [Fact]
        public void OpenFamily_GivesTheOptionListsOfItsData()
        {
            // The cast checks which class CreateContent picks for this family, and each list is
            // compared key by key in order.
            var content = (ContentVCXOWithSpecialFeatures)DBHelper.CreateContent("SiT3342");

            Assert.Equal("C,I,E", Keys(content.TemperatureRange));
            Assert.Equal("1,2,3,8", Keys(content.FrequencyStability));
            Assert.Equal("33,25", Keys(content.SupplyVoltage));
            Assert.Equal("C,B", Keys(content.PackageSize));
            Assert.Equal("-", Keys(content.DriveStrength));
            Assert.Equal("1,2", Keys(content.SignallingType));
            Assert.Equal("E,N", Keys(content.FeaturePin));
            Assert.Equal("M,B", Keys(content.VCMO));
            Assert.Equal("A,B", Keys(content.SpecialFeature));
            // FixedFrequency is read from a second family, as plain strings.
            Assert.Equal("245.76,312.5,491.52,622.08,644.53125", string.Join(",", DBHelper.CreateContent("SiT3373").FixedFrequency));
        }

        [Fact]
        public void OpenFamily_RefusesAnUnknownFamilyAndEmptyInput()
        {
            // Both failures are plain Exceptions, told apart only by their messages.
            Assert.Equal("Device not supported.", Assert.Throws<Exception>(() => DBHelper.CreateContent("SiT9999")).Message);
            Assert.Equal("Input string bad format", Assert.Throws<Exception>(() => DBHelper.CreateContent("")).Message);
        }

        [Fact]
        public void Parse_TakesLowerCaseAndACommaAndReportsABadField()
        {
            // Lower case and a decimal comma parse without errors, and "125,5" becomes 125.5.
            var content = (ContentWithSignalType_Pin)DBHelper.CreateContent("sit9365ai-2c2-33e125,5");

            Assert.Empty(content.ContentErrors);
            Assert.Equal(125.5M, content.Frequency);
            // The selected keys come back in upper case, I, 2, C, 2, 33 and E, even though the
            // input was lower case.
            Assert.Equal("I2C233E", content.SelectedTemperatureRange.Key + content.SelectedSignallingType.Key + content.SelectedPackageSize.Key
                + content.SelectedFrequencyStability.Key + content.SelectedSupplyVoltage.Key + content.SelectedFeaturePin.Key);

            // A field with no matching option, X for the temperature, becomes a single content
            // error naming that field, not an exception.
            IBehaviour bad = DBHelper.CreateContent("SiT9365AX-1C2-33E125.000000");
            Assert.Equal(new[] { "No such Temperature Range" }, bad.ContentErrors.Select(e => e.Message));
        }

        [Theory]
        [InlineData("SiT9365AI-1C2-33E125.000000")]
        [InlineData("SiT9346AI-1C2A33E100.000000")]
        [InlineData("SiT3373AI-2C3-33EB312.500000")]
        [InlineData("SiT3343AIB2C3-33EB312.500000")]
        public void Generate_GivesBackThePartNumberThatParseReads(string partNumber)
        {
            // Each of four part numbers from different families must come back unchanged from both
            // Generate and PartnumberPreview.
            IBehaviour content = DBHelper.CreateContent(partNumber);

            Assert.Equal(partNumber, content.Generate());
            Assert.Equal(partNumber, content.PartnumberPreview);

            var changed = new System.Collections.Generic.List<string>();
            ((System.ComponentModel.INotifyPropertyChanged)content).PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            // Clear empties the preview and raises PropertyChanged for InternalErrors, which the
            // handler above records.
            content.Clear();
            Assert.Equal("", content.PartnumberPreview);
            Assert.Contains("InternalErrors", changed);
        }

        [Fact]
        public void Parse_ReadsTheFrequencyUnderACultureWithADecimalComma()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma, so this checks that the dot in the
            // part number is read and written the same way regardless of culture; the finally
            // block restores the old culture in every case.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                IBehaviour content = DBHelper.CreateContent("SiT3373AI-1C1-33EM245.760000");

                Assert.Equal(245.76M, content.Frequency);
                Assert.True(content.ValidateContent());
                Assert.Equal("SiT3373AI-1C1-33EM245.760000", content.Generate());
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ChooseOptions_FilteringSelectsWhatTheRecordFixesAndTheFrequencyIsChecked()
        {
            // Four options are picked by index, and the rest are left for filtering to decide.
            var content = (ContentWithSignalType_Pin)DBHelper.CreateContent("SiT9365");
            content.SelectedTemperatureRange = content.TemperatureRange[1];
            content.SelectedFrequencyStability = content.FrequencyStability[1];
            content.SelectedPackageSize = content.PackageSize[0];
            content.SelectedFeaturePin = content.FeaturePin[0];

            // With this frequency the matching record fixes signalling type 2, so filtering
            // selects it and both previews fill; a valid entry turns the background light green.
            content.FrequencyStr = "125";
            Assert.Equal("2", content.SelectedSignallingType.Key);
            Assert.Equal("SiT9365AI-2C2-33E125.000000", content.PartnumberPreview);
            Assert.Equal("SiT9365AI-2C1-XXX000.FP000", content.FpPartnumber);
            Assert.Equal(System.Windows.Media.Colors.LightGreen, content.FrequencyBackground.Color);

            // 400 is above the family's 325 MHz limit, so the error is set, the background turns
            // light coral and the preview falls back to its prompt text.
            content.FrequencyStr = "400";
            Assert.Equal("The frequency should be less than 325MHz", content.LastError);
            Assert.Equal(System.Windows.Media.Colors.LightCoral, content.FrequencyBackground.Color);
            Assert.Equal("(please select all the options)", content.PartnumberPreview);

            // Seven decimals are one more than the six allowed, and text that is not a number gets
            // its own message.
            content.FrequencyStr = "125.1234567";
            Assert.Equal("Frequency should have only 6 digits after dot", content.LastError);

            content.FrequencyStr = "abc";
            Assert.Equal("Frequency value entered is invalid", content.LastError);
        }

        [Fact]
        public void ChooseOptions_AFrequencyThatNoRecordHoldsIsNotSupported()
        {
            IBehaviour content = DBHelper.CreateContent("SiT9367AI-1C2-33E312.500000");

            // No record of this family holds 710 MHz, so LastError reports the part number as
            // unsupported and validation fails.
            content.Frequency = 710M;

            Assert.Equal("Partnumber is not supported.", content.LastError);
            Assert.False(content.ValidateContent());
        }

        [Fact]
        public void Validate_RefusesAnUnlistedCombinationAndAsksForAnLVP_EXCLOne()
        {
            // Temperature E with stability 1 is not listed in the restrictions, so validation
            // fails.
            Assert.False(DBHelper.CreateContent("SiT9365AE-2C1-33E125.000000").ValidateContent());

            // Stability 2 at temperature E is listed as an LVP_EXCL combination, which opens a
            // modal dialog while ShowLVP_EXCL is set.
            IBehaviour content = DBHelper.CreateContent("SiT9365AE-2C2-33E125.000000");
            CoreFunctions.ShowLVP_EXCL = true;
            string caption = null;
            // The Windows Forms timer ticks on the UI thread inside the dialog's message loop. It
            // answers OK on every open form and records the caption, so ValidateContent can
            // return.
            var answer = new Timer { Interval = 200 };
            answer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    caption = form.Text;
                    form.DialogResult = DialogResult.OK;
                }
            };
            answer.Start();

            Assert.True(content.ValidateContent());
            answer.Stop();
            Assert.Equal("Exclusion", caption);
            // Answering the dialog leaves ShowLVP_EXCL false.
            Assert.False(CoreFunctions.ShowLVP_EXCL);
        }

        [Fact]
        public void SetValues_WithExclusionsNotAllowedSortsTheStabilities()
        {
            var content = (BaseContent)DBHelper.CreateContent("SiT9366");
            try
            {
                // With isAllow 0, rebuilding the option lists moves stability 8 ahead of 3.
                Definitions.SetValues("1", "2", "3", "4", 0, "5");
                content.SetOptionLists();
                Assert.Equal("1,2,8,3", Keys(content.FrequencyStability));
            }
            finally
            {
                // Setting isAllow 1 and nulls again, then rebuilding, restores the order the other
                // tests expect.
                Definitions.SetValues(null, null, null, null, 1, null);
                content.SetOptionLists();
            }
            Assert.Equal("1,2,3,8", Keys(content.FrequencyStability));
        }

        [Fact]
        public void ProgrammingData_HoldsTheSettingsTheFrequencyAndTheRecordFields()
        {
            IBehaviour content = DBHelper.CreateContent("SiT9386");
            try
            {
                // Each setting is padded with underscores to the size Definitions gives it: V1 to
                // 4, FW3 to 8 and 10000000 to 12.
                Definitions.SetValues("V1", "S2", "FW3", "10000000", 1, "TM");
                ProgramParametersContainer container = content.GetProgramParametersInClass("SiT9386AI-2C2-33E50.000000");

                string program = container.GetProgramString();
                Assert.Equal(61, container.Parameters.Count);
                // After the five settings comes the frequency, "50.000000" padded to 12
                // characters.
                Assert.StartsWith("PROGRAM(V1__,S2__,FW3_____,10000000____,TM__,50.000000___,", program);
                Assert.Equal(program, content.GetProgramParameters());
                // The verify string is the program string with its seven-character PROGRAM prefix
                // replaced by VERIFY.
                Assert.Equal("VERIFY" + program.Substring(7), content.GetVerifyParameters());
                Assert.Equal("CHECK_ORIENTATION(C,B0)", content.GetCheckOrientationParameters());

                string jedec = content.GetJEDECContent();
                // Each parameter's key is its size in bytes, so the fuse count is eight times the
                // sum of the sizes.
                int fuses = 8 * container.Parameters.Sum(p => int.Parse(p.Key));
                // The JEDEC text starts with STX, followed by the fuse count, a default fuse state
                // of 0 and a first L field at address 0.
                Assert.StartsWith("\x02*\nQF" + fuses + "*\nF0*\nL0 ", jedec);
                // The last four hex digits are the sum of all the characters before them, masked
                // to 16 bits.
                Assert.Equal(jedec.Substring(0, jedec.Length - 4).Sum(c => c) & 0xFFFF, Convert.ToInt32(jedec.Substring(jedec.Length - 4), 16));

                // For a combination the restrictions do not list, building the programming data
                // throws instead of returning.
                Assert.Throws<Exception>(() => content.GetProgramParametersInClass("SiT9386AE-2C1-33E50.000000"));
            }
            finally
            {
                // Settings go back to nulls and isAllow 1, so later tests see the defaults.
                Definitions.SetValues(null, null, null, null, 1, null);
            }
        }
    }
}
