using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PInvoke
{
    /// <summary>
    /// NtQueryTimerResolution returns an NTSTATUS directly. Zero is success, and failure codes have
    /// the high bit set, so they read as negative ints. All three outputs are in 100-nanosecond
    /// units, so dividing by 10000 gives milliseconds: 156250 is 15.625 ms and 5000 is 0.5 ms.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "UnusedParameter.Global")]
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    public static class Ntdll
    {
        #region Privates

        /// <summary>
        /// The search-path attribute on the import loads this library from System32 only.
        /// </summary>
        private const string NtdllDllFilePath = "ntdll.dll";

        #endregion Privates

        #region Methods

        /// <summary>Retrieves information about the current value of the resolution of the global system timer.</summary>
        /// <param name="minimumResolution">[out] Returns the period between timer interrupts - the minimum resolution (in 100-nanosecond units) that can be set. The finest resolution that can be set is the value returned in the MinimumResolution parameter.</param>
        /// <param name="maximumResolution">[out] Returns the period between timer interrupts - the maximum resolution (in 100-nanosecond units) that can be set. This is the value that will be used each time the resolution is set by calling ZwSetTimerResolution with DesiredResolution=TRUE. The coarsest resolution that can be set is the value returned in the MaximumResolution parameter.</param>
        /// <param name="currentResolution">[out] Returns the period between timer interrupts - the current resolution (in 100-nanosecond units).</param>
        /// <returns>The return value specifies the status code for the request. If the function fails, use the GetLastError function to retrieve the error code.</returns>
        /// <remarks>
        /// <para>This function is exported by the Ntdll.dll dynamic link library (DLL).</para>
        /// <para>Note Every process has a thread quantum that is set to the system's maximum timer resolution at process creation. When a process changes the timer resolution using ZwSetTimerResolution with DesiredResolution = TRUE, the system updates the timer interrupt with the process thread's timer resolution of the currently running thread. When this thread is preempted by another process, the timer resolution is updated according to the new thread's timer resolution. Because thread quantum values can vary significantly between processes, we recommend that you call this function from each process for which you want to change the timer resolution.</para>
        /// </remarks>
        /// <seealso cref="https://msdn.microsoft.com/en-us/library/windows/desktop/ms724336(v=vs.85).aspx"/>
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport(NtdllDllFilePath, CharSet = CharSet.Unicode)]
        public static extern int NtQueryTimerResolution(out uint minimumResolution, out uint maximumResolution, out uint currentResolution);

        #endregion Methods
    }
}
