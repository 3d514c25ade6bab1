/*
 * Names the fields a part number is cut into, used as the keys of the dictionaries that
 * ParseWorker fills.
 */
namespace Wrapper.Core
{
    public enum ParameterName
    {
        PartFamily,
        RevisionLetter,
        PartNumber,
        TimingGrade,
        DriveStrength,
        TemperatureRange,
        PackageSize,
        PartNumberLength,
        FrequencyStability,
        SupplyVoltage,
        Frequency,
        FeaturePin,
        VCMO,
        DividerBeforeFrequency,
        SpecialFeature,
        DriveType,
        DeviceAddress
    }
}
