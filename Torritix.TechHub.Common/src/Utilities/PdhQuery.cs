/*
 * Wraps a PDH query handle as a SafeHandle that closes the query when released. OpenQuery creates
 * it, CreateCounter adds counters by English path, and CollectData samples every counter on the
 * query at once, after which each counter's ReadValue returns that sample. Rate-based counters
 * such as "% Processor Time" need at least two CollectData calls before ReadValue gives a value.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Torritix.TechHub.Common.Utilities;

// https://learn.microsoft.com/en-us/windows/win32/api/pdh/nf-pdh-pdhopenqueryw
public class PdhQuery : SafeHandleZeroOrMinusOneIsInvalid, IPdhQuery
{
	internal const string PdhDllPath = "pdh.dll";

	/// <summary>
	/// With CharSet.Auto and ExactSpelling false, the runtime binds to the Unicode PdhOpenQueryW
	/// entry point. The out parameter makes the marshaller build a PdhQuery through the private
	/// constructor.
	/// </summary>
	[DllImport(PdhDllPath
		, CharSet = CharSet.Auto
		, EntryPoint = "PdhOpenQuery"
		, ExactSpelling = false
		, PreserveSig = true
		, SetLastError = false)]
	[DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
	private static extern int PdhOpenQuery(
		[MarshalAs(UnmanagedType.LPTStr)] string? dataSource,
		IntPtr userData,
		out PdhQuery query
	);

	[DllImport(PdhDllPath
			, SetLastError = true
			, EntryPoint = "PdhCloseQuery")]
	[DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
	private static extern int PdhCloseQuery(
		IntPtr handle
	);

	[DllImport(PdhDllPath
		, CharSet = CharSet.Auto
		, EntryPoint = "PdhAddEnglishCounter"
		, PreserveSig = true
		, SetLastError = false)]
	[DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
	private static extern int PdhAddEnglishCounter(
		IntPtr query,
		string fullCounterPath,
		IntPtr userData,
		out PdhCounter counter
	);

	/// <summary>
	/// PdhCollectQueryData takes no strings and has no A/W variants, so an exact name is used.
	/// </summary>
	[DllImport(PdhDllPath
		, CharSet = CharSet.Auto
		, EntryPoint = "PdhCollectQueryData"
		, ExactSpelling = true
		, PreserveSig = true
		, SetLastError = false)]
	[DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
	private static extern int PdhCollectQueryData(
		IntPtr query
	);

	private PdhQuery() : base(true)
	{
	}

	protected override bool ReleaseHandle() => PdhCloseQuery(handle) == 0;

	/// <summary>
	/// A null dataSource asks PDH for live data rather than a log file. Any nonzero return code
	/// throws before a handle is returned.
	/// </summary>
	public static IPdhQuery OpenQuery(string? dataSource = null, IntPtr userData = default)
	{
		var returnCode = PdhOpenQuery(dataSource, userData, out var query);
		if (returnCode is not 0x0)
		{
			throw new Win32Exception(returnCode, $"failed to open query via {nameof(PdhOpenQuery)}()");
		}

		return query;
	}

	public IPdhCounter CreateCounter(string category, string counterName, string instName = null)
	{
		// Example: "Processor", "% Processor Time", "_Total" gives \Processor(_Total)\% Processor
		// Time. English names resolve regardless of the system language.
		// A category without instances, such as "Memory", gives \Memory\Available Bytes.
		var path = instName == null ? $"\\{category}\\{counterName}" : $"\\{category}({instName})\\{counterName}";
		var returnCode = PdhAddEnglishCounter(handle, path, IntPtr.Zero, out var counter);
		if (returnCode != 0x0)
		{
			throw new Win32Exception(returnCode, $"failed on ${nameof(PdhAddEnglishCounter)} with path '{path}'");
		}

		// Stored so that ReadValue failures can name the counter path.
		counter._path = path;

		return counter;
	}

	public void CollectData()
	{
		var returnCode = PdhCollectQueryData(handle);
		if (returnCode != 0)
		{
			throw new Win32Exception(returnCode, $"failed on ${nameof(PdhCollectQueryData)}");
		}
	}

	/// <summary>
	/// Uses System.Diagnostics.PerformanceCounterCategory rather than this query's handle, so the
	/// result does not depend on the query's state. The names it returns can be passed as instName.
	/// </summary>
	public string[] GetInstanceNames(string categoryName)
	{
		var category = new PerformanceCounterCategory(categoryName);
		return category.GetInstanceNames();
	}
}
