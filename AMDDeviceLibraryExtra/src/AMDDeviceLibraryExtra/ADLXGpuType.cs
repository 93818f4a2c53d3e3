/*
 * Integer codes 0 to 2; a default-initialized value reads as Undefined.
 */
namespace AMDDeviceLibraryExtra
{
    public enum ADLXGpuType
    {
	Undefined = 0,
	Integrated = 1,
	Discrete = 2,
    }
}
