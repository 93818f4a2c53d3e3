/*
 * Named integer codes 0 to 6; a default-initialized value reads as Undefined.
 */
namespace AMDDeviceLibraryExtra
{
    public enum ADLXAsicFamilyType
    {
	Undefined = 0,
	Radeon = 1,
	Firepro = 2,
	FireMV = 3,
	FireStream = 4,
	Fusion = 5,
	Embedded = 6,
    }
}
