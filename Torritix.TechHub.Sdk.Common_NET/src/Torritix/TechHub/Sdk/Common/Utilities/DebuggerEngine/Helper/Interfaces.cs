/*
 * COM bindings for a debugger engine: IDebugClient opens a dump file and registers output
 * callbacks, IDebugControl sets symbol paths, runs commands and waits for events, and
 * IDebugOutputCallbacks receives text. Each interface derives from IUnknown, so methods map to
 * vtable slots strictly by declaration order, and the numbered DebuggerEngine methods hold the
 * slots before and between the used ones. Only the PreserveSig methods return the raw HRESULT; for
 * the others interop turns a failing HRESULT into an exception. Removing or reordering any
 * declaration shifts every later slot onto a different native method.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.DebuggerEngine.Helper
{
    #region IDebugClient
    /// <summary>
    /// DebuggerEngine00 through 15 fill slots 0 to 15 after IUnknown, which puts OpenDumpFile at
    /// slot 16 and SetOutputCallbacks at slot 31.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("27fe5639-8407-4f47-8364-ee118fb08ac8")]
    public interface IDebugClient
    {
        int DebuggerEngine00();

        int DebuggerEngine01();

        int DebuggerEngine02();

        int DebuggerEngine03();

        int DebuggerEngine04();

        int DebuggerEngine05();

        int DebuggerEngine06();

        int DebuggerEngine07();

        int DebuggerEngine08();

        int DebuggerEngine09();

        int DebuggerEngine10();

        int DebuggerEngine11();

        int DebuggerEngine12();

        int DebuggerEngine13();

        int DebuggerEngine14();

        int DebuggerEngine15();

        /// <summary>
        /// Returns the HRESULT unchanged; dumpFile is marshaled as a null-terminated ANSI string,
        /// so characters outside the current code page are not preserved.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int OpenDumpFile(
           [In]
           [MarshalAs(UnmanagedType.LPStr)]
           string dumpFile);

        int DebuggerEngine17();

        int DebuggerEngine18();

        int DebuggerEngine19();

        int DebuggerEngine20();

        int DebuggerEngine21();

        int DebuggerEngine22();

        int DebuggerEngine23();

        int DebuggerEngine24();

        int DebuggerEngine25();

        int DebuggerEngine26();

        int DebuggerEngine27();

        int DebuggerEngine28();

        int DebuggerEngine29();

        int DebuggerEngine30();

        /// <summary>
        /// Registers a managed IDebugOutputCallbacks implementation whose Output method the engine
        /// can call; the HRESULT comes back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetOutputCallbacks([In()] IDebugOutputCallbacks callbacks);
    }
    #endregion

    #region IDebugControl
    /// <summary>
    /// Numbering here starts at 01, so DebuggerEngineN sits in slot N-1: SetSymbolPath lands in
    /// slot 2, Execute in slot 63 and WaitForEvent in slot 90.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("5182e668-105e-416e-ad92-24ef800424ba")]
    public interface IDebugControl
    {
        int DebuggerEngine01();

        int DebuggerEngine02();

        /// <summary>
        /// Both paths go as ANSI strings and flags passes through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetSymbolPath([In][MarshalAs(UnmanagedType.LPStr)] string symbolSearchPath, [In][MarshalAs(UnmanagedType.LPStr)] string symbolCachePath, [In] int flags);

        int DebuggerEngine04();

        int DebuggerEngine05();

        int DebuggerEngine06();

        int DebuggerEngine07();

        int DebuggerEngine08();

        int DebuggerEngine09();

        int DebuggerEngine10();

        int DebuggerEngine11();

        int DebuggerEngine12();

        int DebuggerEngine13();

        int DebuggerEngine14();

        int DebuggerEngine15();

        int DebuggerEngine16();

        int DebuggerEngine17();

        int DebuggerEngine18();

        int DebuggerEngine19();

        int DebuggerEngine20();

        int DebuggerEngine21();

        int DebuggerEngine22();

        int DebuggerEngine23();

        int DebuggerEngine24();

        int DebuggerEngine25();

        int DebuggerEngine26();

        int DebuggerEngine27();

        int DebuggerEngine28();

        int DebuggerEngine29();

        int DebuggerEngine30();

        int DebuggerEngine31();

        int DebuggerEngine32();

        int DebuggerEngine33();

        int DebuggerEngine34();

        int DebuggerEngine35();

        int DebuggerEngine36();

        int DebuggerEngine37();

        int DebuggerEngine38();

        int DebuggerEngine39();

        int DebuggerEngine40();

        int DebuggerEngine41();

        int DebuggerEngine42();

        int DebuggerEngine43();

        int DebuggerEngine44();

        int DebuggerEngineD45();

        int DebuggerEngine46();

        int DebuggerEngine47();

        int DebuggerEngine48();

        int DebuggerEngine49();

        int DebuggerEngine50();

        int DebuggerEngine51();

        int DebuggerEngine52();

        int DebuggerEngine53();

        int DebuggerEngine54();

        int DebuggerEngine55();

        int DebuggerEngine56();

        int DebuggerEngine57();

        int DebuggerEngine58();

        int DebuggerEngine59();

        int DebuggerEngine60();

        int DebuggerEngine61();

        int DebuggerEngine62();

        int DebuggerEngine63();

        /// <summary>
        /// outputControl and flags reach the engine as given and command as an ANSI string; the raw
        /// HRESULT is returned, so callers must check it themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Execute([In] int outputControl, [In][MarshalAs(UnmanagedType.LPStr)] string command, [In] int flags);

        int DebuggerEngine65();

        int DebuggerEngine66();

        int DebuggerEngine67();

        int DebuggerEngine68();

        int DebuggerEngine69();

        int DebuggerEngine70();

        int DebuggerEngine71();

        int DebuggerEngine72();

        int DebuggerEngine73();

        int DebuggerEngine74();

        int DebuggerEngine75();

        int DebuggerEngine76();

        int DebuggerEngine77();

        int DebuggerEngine78();

        int DebuggerEngine79();

        int DebuggerEngine80();

        int DebuggerEngine81();

        int DebuggerEngine82();

        int DebuggerEngine83();

        int DebuggerEngine84();

        int DebuggerEngine85();

        int DebuggerEngine86();

        int DebuggerEngine87();

        int DebuggerEngine88();

        int DebuggerEngine89();

        int DebuggerEngine90();

        /// <summary>
        /// wait and timeout pass through unchanged; the HRESULT is returned directly rather than
        /// thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int WaitForEvent([In] int wait, [In] int timeout);
    }
    #endregion

    #region IDebugOutputCallbacks
    /// <summary>
    /// Passed to IDebugClient.SetOutputCallbacks; Output receives a mask and the text as an ANSI
    /// string.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("4bf58045-d654-4c40-b0af-683090f356dc")]
    public interface IDebugOutputCallbacks
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void Output([In] int mask, [In][MarshalAs(UnmanagedType.LPStr)] string text);
    }
    #endregion
}
