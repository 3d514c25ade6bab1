/*
 * Part-number field keys in 004_Wrapper; unlike the other ParameterName, this one has
 * SignallingType and no DriveType or DeviceAddress.
 */
namespace Wrapper.Core
{
    public enum ParameterName
    {
        PartFamily,
        RevisionLetter,
        TemperatureRange,
        DriveStrength,
        SignallingType,
        PackageSize,
        FrequencyStability,
        SpecialFeature,
        SupplyVoltage,
        FeaturePin,
        VCMO,
        Frequency
    }
}
