/*
 * Integer result codes 0 to 14; ADLX_OK shares value 0 with Ok, so both names compare equal.
 */
namespace AMDDeviceLibraryExtra
{
    public enum ADLXResults
    {
	Ok = 0,
	AlreadyEnabled = 1,
	AlreadyInitialized = 2,
	Fail = 3,
	InvalidArguments = 4,
	BadVersion = 5,
	UnknownInterface = 6,
	Terminated = 7,
	AdlInitError = 8,
	NotFound = 9,
	InvalidObject = 10,
	OrphanObjects = 11,
	NotSupported = 12,
	PendingOperation = 13,
	GpuInactive = 14,
	ADLX_OK = Ok,
    }
}
