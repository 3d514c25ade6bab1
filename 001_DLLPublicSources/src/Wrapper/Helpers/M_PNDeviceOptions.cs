/*
 * One device's options: its id, frequency, programming string and revision, plus a list of allowed
 * keys for each option kind, named as BufferPropertyNames spells them.
 */
using System.Collections.Generic;

namespace Wrapper.Helpers
{
    public class M_PNDeviceOptions
    {
        public string id;
        public string Frequency;
        public string ProgramParameters;
        public string ChipRevision;

        public List<string> VoltageList;
        public List<string> SpreadOptionList;
        public List<string> VCMOList;
        public List<string> FeaturePinList;
        public List<string> DriveTypeList;
        public List<string> DriveStrengthList;
        public List<string> TemperatureRangeList;
        public List<string> FrequencyStabilityList;
        public List<string> PackageSizeList;
        public List<string> DeviceAddressList;
        public List<string> SpecialFeatureList;

        /// <summary>
        /// Only id gets a value, an empty string; every other field starts null.
        /// </summary>
        public M_PNDeviceOptions()
        {
            this.id = "";
        }
    }
}
