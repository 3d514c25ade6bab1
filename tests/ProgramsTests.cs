/*
 * Starts the two console programs under Mono, each in a fresh temporary folder, and checks their
 * output and the files they leave. The driver launcher picks an installer copy from the processor
 * architecture variables and passes /q only when its config asks for a silent run. The unpacking
 * program extracts an archive beside itself and overwrites files left by an earlier run.
 */
using System;
using System.Diagnostics;
using System.IO;
using Ionic.Zip;
using Xunit;

namespace Tests
{
    /// <summary>Runs the two console programs as a user does, under Mono, each in a folder of its own.</summary>
    public class ProgramsTests
    {
        /// <summary>
        /// Files to copy come from the test's own build output folder.
        /// </summary>
        private static readonly string BuildFolder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Each call gets a new GUID-named folder, so runs never see each other's files; every
        /// listed file must exist in the build folder or File.Copy throws.
        /// </summary>
        private static string NewFolderWith(params string[] files)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string file in files)
            {
                File.Copy(Path.Combine(BuildFolder, file), Path.Combine(folder, file));
            }
            return folder;
        }

        private static string Run(string folder, string program, string architecture, string wow64Architecture = null)
        {
            var startInfo = new ProcessStartInfo("mono", program)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            // The programs read the architecture from the environment, so the test sets it rather
            // than depending on the machine it runs on.
            startInfo.EnvironmentVariables["PROCESSOR_ARCHITECTURE"] = architecture;
            // An inherited PROCESSOR_ARCHITEW6432 would take precedence over the value above, so
            // it is removed and set only when a case asks for it.
            startInfo.EnvironmentVariables.Remove("PROCESSOR_ARCHITEW6432");
            if (wow64Architecture != null)
            {
                startInfo.EnvironmentVariables["PROCESSOR_ARCHITEW6432"] = wow64Architecture;
            }
            using (Process process = Process.Start(startInfo))
            {
                // Output is read to the end before waiting, so a full pipe cannot block the child
                // while the test waits for it to exit.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // A non-zero exit code fails the test even when the output looks right.
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        /// <summary>
        /// One printing program is copied under three installer names; it prints its own file name,
        /// so the output shows which copy was started.
        /// </summary>
        private static string DPInstFolder(bool silently)
        {
            string folder = NewFolderWith("ExecuteDPInst.exe", "ExecuteDPInst.exe.config");
            foreach (string installer in new[] { "DPInst_x86.exe", "DPInst_amd64.exe", "DPInst_ia64.exe" })
            {
                File.Copy(Path.Combine(BuildFolder, "DPInst.exe"), Path.Combine(folder, installer));
            }
            if (!silently)
            {
                string config = Path.Combine(folder, "ExecuteDPInst.exe.config");
                // The built config asks for a silent run; changing its Yes value to No asks for a
                // run without arguments.
                File.WriteAllText(config, File.ReadAllText(config).Replace("value=\"Yes\"", "value=\"No\""));
            }
            return folder;
        }

        [Theory]
        [InlineData("x86", "DPInst_x86.exe")]
        [InlineData("AMD64", "DPInst_amd64.exe")]
        [InlineData("IA64", "DPInst_ia64.exe")]
        public void ExecuteDPInst_StartsTheInstallerOfTheProcessorSilently(string architecture, string installer)
        {
            string output = Run(DPInstFolder(true), "ExecuteDPInst.exe", architecture);

            Assert.Contains(installer + ":", output);
            Assert.Contains("arguments [/q]", output);
        }

        [Fact]
        public void ExecuteDPInst_PrefersTheWow64ArchitectureAndPassesNoArgumentsUnlessSilent()
        {
            // With x86 in PROCESSOR_ARCHITECTURE and AMD64 in the WOW64 variable, the AMD64 copy
            // is the one chosen.
            string output = Run(DPInstFolder(false), "ExecuteDPInst.exe", "x86", "AMD64");

            Assert.Contains("DPInst_amd64.exe:", output);
            Assert.Contains("arguments []", output);
        }

        [Fact]
        public void ExecuteDPInst_StartsNothingForAnUnknownArchitecture()
        {
            // An architecture with no installer copy prints nothing and still exits with code 0.
            Assert.Equal(string.Empty, Run(DPInstFolder(true), "ExecuteDPInst.exe", "ARM64"));
        }

        [Fact]
        public void PrepareDriverContents_ExtractsTheArchiveBesideTheProgram()
        {
            string folder = NewFolderWith("PrepareDriverContents.exe", "PrepareDriverContents.exe.config", "DotNetZip.dll");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("driver.inf", "[Version]");
                zip.AddEntry("driver.cat", "catalog");
                zip.AddEntry("amd64/driver.sys", "system file");
                // The archive includes an entry in a subfolder, to check that paths inside the
                // archive are kept.
                zip.Save(Path.Combine(folder, "DriverContents.zip"));
            }

            Run(folder, "PrepareDriverContents.exe", "AMD64");

            Assert.Equal("[Version]", File.ReadAllText(Path.Combine(folder, "driver.inf")));
            Assert.Equal("catalog", File.ReadAllText(Path.Combine(folder, "driver.cat")));
            Assert.Equal("system file", File.ReadAllText(Path.Combine(folder, "amd64", "driver.sys")));

            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("driver.inf", "[Version] 2");
                // A second archive with changed content must replace the file already extracted
                // rather than fail or keep the old content.
                zip.Save(Path.Combine(folder, "DriverContents.zip"));
            }

            Run(folder, "PrepareDriverContents.exe", "AMD64");

            Assert.Equal("[Version] 2", File.ReadAllText(Path.Combine(folder, "driver.inf")));
        }
    }
}
