/*
 * Launches a driver installer chosen by the machine's processor architecture and waits for it to
 * finish. Main reads the architecture and picks an appSettings key for it. It then builds a
 * ProcessStartInfo whose file path comes from GetConfigurationProperty and whose arguments come
 * from GetDPinstStartupParameters. Both helpers read the application configuration, so the
 * installer paths and the silent flag live there. An unrecognised architecture launches nothing.
 */
using System;
using System.Diagnostics;
using System.Configuration;

namespace ExecuteDPInstSilently
{
    class Program
    {
        static void Main(string[] args)
        {
            //Detect OS Acrhitecture
            string processorArchitecture = string.Empty;
            // Windows sets PROCESSOR_ARCHITEW6432 only for a 32-bit process on 64-bit Windows, so
            // checking it first reports the OS architecture (for example AMD64) rather than the
            // x86 the process itself sees.
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
            {
                processorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");
            }
            else
            {
                processorArchitecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            }

            //Extract OS Acrchitecture and the option for executing the DPinst silently
            if (processorArchitecture != null)
            {
                // Matching is exact and case-sensitive, so any other value, such as ARM64, falls
                // to default and the program exits without running anything.
                switch (processorArchitecture)
                {
                    case "x86":
                        ProcessStartInfo startInfoForx86 = new ProcessStartInfo();
                        // If the key is absent or empty, FileName stays empty and Process.Start
                        // throws instead of starting a process.
                        startInfoForx86.FileName = GetConfigurationProperty("DPInstForx86");
                        startInfoForx86.CreateNoWindow = true;
                        startInfoForx86.Arguments = GetDPinstStartupParameters();
                        Process processForx86 = Process.Start(startInfoForx86);
                        // Blocking here keeps this program running until the installer exits, so
                        // anything waiting on this process also waits for the installation.
                        processForx86.WaitForExit();
                        break;
                    case "AMD64":
                        ProcessStartInfo startInfoForAMD64 = new ProcessStartInfo();
                        startInfoForAMD64.FileName = GetConfigurationProperty("DPInstForAMD64");
                        startInfoForAMD64.CreateNoWindow = true;
                        startInfoForAMD64.Arguments = GetDPinstStartupParameters();
                        Process processForAMD64 = Process.Start(startInfoForAMD64);
                        processForAMD64.WaitForExit();
                        break;
                    case "IA64":
                        ProcessStartInfo startInfoForIA64 = new ProcessStartInfo();
                        startInfoForIA64.FileName = GetConfigurationProperty("DPInstForIA64");
                        startInfoForIA64.CreateNoWindow = true;
                        startInfoForIA64.Arguments = GetDPinstStartupParameters();
                        Process processForIA64 = Process.Start(startInfoForIA64);
                        processForIA64.WaitForExit();
                        break;
                    default:
                        break;
                }
            }
        }

        private static string GetDPinstStartupParameters()
        {
            // Only the exact value "Yes" adds the switch; "yes", "true" or a missing key give
            // empty arguments.
            string DPinstParameterSetting = GetConfigurationProperty("RunDriverInstallationSilently");
            if (string.IsNullOrEmpty(DPinstParameterSetting))
            {
                return string.Empty;
            }

            if (DPinstParameterSetting != "Yes")
            {
                return string.Empty;
            }

            return "/q";
        }

        private static string GetConfigurationProperty(string property)
        {
            // Returns string.Empty instead of null for a missing or empty key, so callers only
            // need to check for empty.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings.Get(property)))
            {
                return ConfigurationManager.AppSettings.Get(property);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
