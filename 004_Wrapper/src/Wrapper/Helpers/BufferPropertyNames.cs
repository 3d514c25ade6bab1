/*
 * Each string names a List<string> field of M_PNDeviceOptions; for example, Voltage gives
 * "VoltageList" and DriveStrength gives "DriveStrengthList". SpreadOptionList has no entry here.
 */
namespace Wrapper.Helpers
{
    public class BufferPropertyNames

    {
        public BufferPropertyNames(){}
        /// <summary>
        /// These fields are static but not readonly, so assigning one changes the name every reader
        /// sees.
        /// </summary>
        public static string FrequencyStability = "FrequencyStabilityList";
        public static string TemperatureRange = "TemperatureRangeList";
        public static string Voltage = "VoltageList";
        public static string PackageSize = "PackageSizeList";
        public static string FeaturePin = "FeaturePinList";
        public static string OutputDriverType = "OutputDriverTypeList";
        public static string DeviceAddress = "DeviceAddressList";
        public static string SpecialFeature = "SpecialFeatureList";
        public static string VCMO = "VCMOList";
        public static string DriveStrength = "DriveStrengthList";

    }
}
