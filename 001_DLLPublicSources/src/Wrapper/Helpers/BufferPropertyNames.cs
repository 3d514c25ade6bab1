/*
 * Static strings naming the option-list fields of M_PNDeviceOptions, one per option kind except
 * SpreadOptionList, so code can refer to a list by its field name.
 */
using System;

namespace Wrapper.Helpers
{
    public class BufferPropertyNames
    {
        public BufferPropertyNames() { }
        public static String FrequencyStability = "FrequencyStabilityList";
        public static String TemperatureRange = "TemperatureRangeList";
        public static String Voltage = "VoltageList";
        public static String PackageSize = "PackageSizeList";
        public static String FeaturePin = "FeaturePinList";
        public static String VCMO = "VCMOList";
        public static String SpecialFeature = "SpecialFeatureList";
        public static String DeviceAddress = "DeviceAddressList";
        public static String DriveStrength = "DriveStrengthList";
        public static String DriveType = "DriveTypeList";
    }
}
