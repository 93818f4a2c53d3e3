/*
 * One setting id paired with its current integer value.
 */
namespace AMDDisplayLibrary
{
    public struct ADLOD8SingleCurrentSetting
    {
        public ADLOD8SettingId id;

        public int currentValue;
    }
}
