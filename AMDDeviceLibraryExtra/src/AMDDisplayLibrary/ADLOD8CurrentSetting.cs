/*
 * Wraps an array of id and current-value pairs; the array starts null.
 */
namespace AMDDisplayLibrary
{
    public struct ADLOD8CurrentSetting
    {
        public ADLOD8SingleCurrentSetting[] od8SettingTable;
    }
}
