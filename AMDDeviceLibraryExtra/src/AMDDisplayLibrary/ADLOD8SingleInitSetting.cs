/*
 * Per-setting id, feature flag, and integer minimum, maximum and default values.
 */
namespace AMDDisplayLibrary
{
    public struct ADLOD8SingleInitSetting
    {
        public ADLOD8SettingId id;

        public ADLOD8FeatureControl featureID;

        public int minValue;

        public int maxValue;

        public int defaultValue;
    }
}
