/*
 * Wraps a PDH counter handle as a SafeHandle. Interop marshalling creates it through the private
 * constructor when PdhQuery.CreateCounter calls PdhAddEnglishCounter, and that method then records
 * the counter path. Releasing the handle, by disposal or finalization, removes the counter.
 * ReadValue<T> picks a PDH format from T's TypeCode, reads the sample from the owning query's last
 * collection, takes the union field that matches that format, and converts it to T.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Torritix.TechHub.Common.Utilities;

// https://learn.microsoft.com/en-us/windows/win32/api/pdh/nf-pdh-pdhaddenglishcountera
public class PdhCounter : SafeHandleZeroOrMinusOneIsInvalid, IPdhCounter
{
	private const string PdhDllPath = "pdh.dll";
	/// <summary>
	/// These two status codes are the only ones ThrowOnError reports as InvalidValueException.
	/// Every other nonzero code becomes a plain Win32Exception.
	/// </summary>
	private const uint PDH_INVALID_DATA = 0xc0000bc6;
	private const uint PDH_CALC_NEGATIVE_VALUE = 0x800007d8;

	private const uint PDH_FMT_LONG = 0x00000100;
	private const uint PDH_FMT_DOUBLE = 0x00000200;
	private const uint PDH_FMT_LARGE = 0x00000400;
	/// <summary>
	/// This flag is OR'd into every format request, so PDH does not cap values at 100, such as
	/// percentages summed across several processors.
	/// </summary>
	private const uint PDH_FMT_NOCAP100 = 0x00008000;

	/*
	   typedef struct _PDH_FMT_COUNTERVALUE {
	     DWORD CStatus;
	     #ifdef __midl
	     [switch_type(DWORD)] [switch_is(CStatus)]
	     #endif
	     union {
	         #ifdef __midl
	         [case(ERROR_SUCCESS, ERROR_SUCCESS)]
	         #endif
	         LONG            longValue;
	         #ifdef __midl
	         [case(ERROR_SUCCESS, ERROR_SUCCESS)]
	         #endif
	         double          doubleValue;
	         #ifdef __midl
	         [case(ERROR_SUCCESS, ERROR_SUCCESS)]
	         #endif
	         LONGLONG        largeValue;

	         #ifdef __midl
	         [case(ERROR_SUCCESS, ERROR_SUCCESS)]
	         #endif
	         LPCSTR          AnsiStringValue;
	         #ifdef __midl
	         [case(ERROR_SUCCESS, ERROR_SUCCESS)]
	         #endif
	         LPCWSTR         WideStringValue;
	     };
	 } 	PDH_FMT_COUNTERVALUE;
	*/
	[StructLayout(LayoutKind.Explicit, Size = 16)]
	public struct PDH_FMT_COUNTERVALUE
	{
		/// <summary>
		/// The explicit layout mirrors the native struct. The DWORD status sits at offset 0 and the
		/// union starts at 8, because its double and LONGLONG members need 8-byte alignment; the
		/// total size is 16. Only the member that matches the requested format holds a value.
		/// </summary>
		[FieldOffset(0)]
		public uint CStatus;
		[FieldOffset(8)]
		public int LongValue;
		[FieldOffset(8)]
		public double DoubleValue;
		[FieldOffset(8)]
		public long LargeValue;
	}

	[DllImport(PdhDllPath,
				SetLastError = true,
				EntryPoint = "PdhRemoveCounter")]
	[DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
	private static extern int PdhRemoveCounter(
		IntPtr handle
	);

	[DllImport(PdhDllPath,
				  EntryPoint = "PdhGetFormattedCounterValue"
				, ExactSpelling = true
				, PreserveSig = true
				, SetLastError = false)]
	[DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
	private static extern int PdhGetFormattedCounterValue(
		IntPtr counter,
		uint format,
		out IntPtr dataType,
		out PDH_FMT_COUNTERVALUE dataValue
	);


	#region - Implement SafeHandleZeroOrMinusOneIsInvalid -

	/// <summary>
	/// Set by PdhQuery.CreateCounter after creation and used only in exception messages.
	/// </summary>
	internal string? _path;

	/// <summary>
	/// base(true) marks the handle as owned, so ReleaseHandle runs when it is freed.
	/// </summary>
	private PdhCounter() : base(true)
	{
	}

	/// <summary>
	/// Reports success only when PdhRemoveCounter returns 0.
	/// </summary>
	protected override bool ReleaseHandle() => PdhRemoveCounter(handle) == 0;

	#endregion

	public T ReadValue<T>() where T : struct
	{
		void ThrowOnError(int rc)
		{
			if (rc == 0)
			{
				return;
			}

			// PDH status codes with the high bit set arrive as negative ints. Reinterpreting them
			// as uint lets them equal the unsigned constants.
			var errorCode = (uint)rc;
			var isInvalidData = errorCode == PDH_CALC_NEGATIVE_VALUE || errorCode == PDH_INVALID_DATA;

			throw isInvalidData
				? new InvalidValueException(rc, $"failed with invalid value on {nameof(PdhGetFormattedCounterValue)}, rc = {rc}, path: {_path}")
				: new Win32Exception(rc, $"failed on {nameof(PdhGetFormattedCounterValue)}, rc = {rc}, path: {_path}");
		}

		var typeCode = Type.GetTypeCode(typeof(T));
		int rc;
		PDH_FMT_COUNTERVALUE counterValue;
		IntPtr counterType;
		switch (typeCode)
		{
			// Integer types up to 32 bits are read as a 32-bit LONG and narrowed by
			// Convert.ChangeType, which throws OverflowException when the value does not fit, for
			// example 300 read as byte or -1 read as UInt32.
			case TypeCode.SByte:
			case TypeCode.Byte:
			case TypeCode.Int16:
			case TypeCode.UInt16:
			case TypeCode.Int32:
			case TypeCode.UInt32:
				rc = PdhGetFormattedCounterValue(handle
					, PDH_FMT_LONG | PDH_FMT_NOCAP100
					, out counterType
					, out counterValue);
				ThrowOnError(rc);

				return (T)Convert.ChangeType(counterValue.LongValue, typeof(T));
			// 64-bit types use the LONGLONG field. A negative value requested as UInt64 throws
			// OverflowException in ChangeType.
			case TypeCode.Int64:
			case TypeCode.UInt64:
				rc = PdhGetFormattedCounterValue(handle
					, PDH_FMT_LARGE | PDH_FMT_NOCAP100
					, out counterType
					, out counterValue);
				ThrowOnError(rc);

				return (T)Convert.ChangeType(counterValue.LargeValue, typeof(T));
			case TypeCode.Single:
			case TypeCode.Double:
				rc = PdhGetFormattedCounterValue(handle
					, PDH_FMT_DOUBLE | PDH_FMT_NOCAP100
					, out counterType
					, out counterValue);
				ThrowOnError(rc);

				return (T)Convert.ChangeType(counterValue.DoubleValue, typeof(T));
			// Any other type, such as decimal or bool, is rejected before any native call is made.
			default:
				throw new NotSupportedException($"type {typeof(T)} is not supported, , path: {_path}");
		}
	}

	public class InvalidValueException : Win32Exception
	{
		internal InvalidValueException(int rc, string msg) : base(rc, msg)
		{
		}
	}
}
