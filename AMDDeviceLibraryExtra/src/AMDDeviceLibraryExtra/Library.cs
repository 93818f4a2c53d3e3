/*
 * Holds native module handles and interface pointers behind a reference count guarded by one
 * static lock that every instance shares. The count starts at 1 in the constructor, AddRef raises
 * it, and Release lowers it only while it is positive, calling Uninitialize when it reaches zero.
 * Dispose and both teardown hooks go through Release, so each AddRef needs a matching Release
 * before Uninitialize runs.
 */
using adlx;
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using AMDDisplayLibrary;


namespace AMDDeviceLibraryExtra
{
	// Provides both IADLXSystem and AdlMapping APIs

	public sealed unsafe partial class Library : IDisposable
	{
		HINSTANCE__* _adlx;
		IADLXSystem* _system;
		IADLMapping* _mapping;
		IADLXSystemPartner_V1* _systemV1;
		HINSTANCE__* _adl;
		void* _context;

		static Object _locker = new Object();
		void ReleaseOnDestroy()
		{
			Release();
		}
		void ReleaseOnFinalize()
		{
			Release();
		}
		internal void AddRef()
		{
				lock (_locker)
				{
					_ref_count += 1;
				}
		}

		internal void Release()
		{

			lock (_locker)
			{
				// At zero, further Release calls do nothing, so a repeated Dispose never reaches
				// Uninitialize again.
				if (_ref_count > 0)
				{
					if (--_ref_count == 0)
						Uninitialize();
				}
			}

		}

		internal IADLXSystemPartner_V1* GetSystemV1() {
			return _systemV1;
		}

		internal IADLMapping* GetAdlMapping() {
			return _mapping;
		}

		public Library()
		{
			_adlx = null;
			_system = null;
			_mapping = null;
			_systemV1 = null;
			ADLXInitializeWithCallerAdl = null;
			ADLXTerminate = null;
			ADLXQueryFullVersion = null;
			_adl = null;
			_context = null;
			ADL2_Main_ControlX2_Create = null;
			ADL2_Main_Control_Destroy = null;
			_ref_count = 1;

		}


		int _ref_count;

		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Release managed resources
			if (disposing)
			{
				Release();
			}
			// Release unmanaged resources
			else
			{
				Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
