/*
 * Pairs a capability flag set with an array of per-setting limits that is null until assigned.
 */
namespace AMDDisplayLibrary
{
    public struct ADLOD8InitSetting
    {
        public ADLOD8FeatureControl overdrive8Capabilities;

        public ADLOD8SingleInitSetting[] od8SettingTable;
    }
}
