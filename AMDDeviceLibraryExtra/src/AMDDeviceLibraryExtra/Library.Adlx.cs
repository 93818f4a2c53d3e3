using adlx;
using System.Runtime.InteropServices;

namespace AMDDeviceLibraryExtra
{
	// The calls into the native ADLX library: start-up on the caller's ADL context, shutdown and the
	// services that the managed wrappers hand out.
	public sealed unsafe partial class Library
	{
		delegate*<ulong, IADLXSystem**, IADLMapping**, void*, int> ADLXInitializeWithCallerAdl;
		delegate*<int> ADLXTerminate;
		delegate*<ulong*, int> ADLXQueryFullVersion;
		delegate*<int, void**, int> ADL2_Main_ControlX2_Create;
		delegate*<void*, int> ADL2_Main_Control_Destroy;

		/// <summary>
		/// Loads the display library, creates its context, then starts ADLX on that context. False
		/// when the driver refuses either step; what was started is undone.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Initialize()
		{
			lock (_locker)
			{
				if (_system != null)
					return true;

				_adl = (HINSTANCE__*)AdlLibrary.Load();
				ADL2_Main_ControlX2_Create = &AdlLibrary.ADL2_Main_ControlX2_Create;
				ADL2_Main_Control_Destroy = &AdlLibrary.ADL2_Main_Control_Destroy;
				void* context = null;
				if (ADL2_Main_ControlX2_Create(1, &context) != 0)
				{
					Uninitialize();
					return false;
				}
				_context = context;

				_adlx = (HINSTANCE__*)AdlxLibrary.Load();
				ADLXInitializeWithCallerAdl = &AdlxLibrary.ADLXInitializeWithCallerAdl;
				ADLXTerminate = &AdlxLibrary.ADLXTerminate;
				ADLXQueryFullVersion = &AdlxLibrary.ADLXQueryFullVersion;
				ulong version = 0;
				IADLXSystem* system = null;
				IADLMapping* mapping = null;
				if (ADLXQueryFullVersion(&version) != 0 || ADLXInitializeWithCallerAdl(version, &system, &mapping, _context) != 0)
				{
					Uninitialize();
					return false;
				}
				_system = system;
				_mapping = mapping;
				return true;
			}
		}

		void Uninitialize()
		{
			lock (_locker)
			{
				if (_system != null)
					ADLXTerminate();
				_system = null;
				_mapping = null;
				_systemV1 = null;
				if (_adlx != null)
					AdlxLibrary.Free(_adlx);
				_adlx = null;
				if (_context != null)
					ADL2_Main_Control_Destroy(_context);
				_context = null;
				if (_adl != null)
					AdlLibrary.Free(_adl);
				_adl = null;
			}
		}

		public ADLXResults GetGPUs(out ADLXGPUList gpus)
		{
			gpus = null;
			IADLXGPUList* list = null;
			var result = (ADLXResults)_system->GetGPUs(&list);
			if (result == ADLXResults.Ok)
				gpus = new ADLXGPUList(list, this, _locker);
			return result;
		}

		public ADLXResults GetPerformanceMonitoringServices(out ADLXPerformanceMonitoringServices services)
		{
			services = null;
			IADLXPerformanceMonitoringServices* monitoring = null;
			var result = (ADLXResults)_system->GetPerformanceMonitoringServices(&monitoring);
			if (result == ADLXResults.Ok)
				services = new ADLXPerformanceMonitoringServices(monitoring, this, _locker);
			return result;
		}
	}
}
