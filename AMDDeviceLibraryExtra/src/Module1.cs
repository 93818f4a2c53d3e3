/*
 * Holds module-level startup and shutdown state: progress flags, P/Invoke entry points,
 * malloc/free wrappers, a GCHandle slot inside a LanguageSupport block that carries the current
 * failure message, a lock with a use count, and 256-byte exit-callback tables. InitializeModule
 * stores a message, increments dw inside a finally block and calls gl; if anything throws, it runs
 * exit callbacks through CleanupAfterFailure and rethrows as ModuleLoadException with the stored
 * message. DomainUnload proceeds at most once after Initialized is set, and like
 * CleanupAfterFailure it calls go only when its decrement of dw reaches zero.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using a;
using adlx;
using b;

internal unsafe partial class Module1
{
    #region Fields

    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one fixed address. The first
    /// DomainUnload sets this to 1 through Interlocked.Exchange, which makes every later call
    /// return early.
    /// </summary>
    [FixedAddressValueType]
    internal static int UnloadStarted;

    [FixedAddressValueType]
    internal static Progress StageOneProgress;

    [FixedAddressValueType]
    internal static Progress StageTwoProgress;

    /// <summary>
    /// While this is 0, DomainUnload does nothing at all.
    /// </summary>
    [FixedAddressValueType]
    internal static int Initialized;

    [FixedAddressValueType]
    internal static bool IsDefaultDomain;

    [FixedAddressValueType]
    internal static Progress StageThreeProgress;

    [FixedAddressValueType]
    internal static Progress StageFourProgress;

    /// <summary>
    /// Set equal to __onexitbegin_app_domain by _initatexit_app_domain, so the begin and end
    /// pointers start out identical.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// GetLockHandle treats a non-null value as a GCHandle pointer; InitializeLock resets it to
    /// null before calling ha.
    /// </summary>
    [FixedAddressValueType]
    internal static void* LockHandle;

    /// <summary>
    /// Raised by IncrementLockCount and lowered by DecrementLockCount, which calls hc once it
    /// reaches zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int LockCount;

    /// <summary>
    /// Set to 0x20 (32) next to a 256-byte buffer; in a 64-bit process, 32 eight-byte entries fill
    /// exactly 256 bytes.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    /// <summary>
    /// Holds an EncodePointer result, so it must pass through DecodePointer before being
    /// dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_app_domain;

    #endregion

    #region Functions

    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern void* DecodePointer(void* _Ptr);

    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    public static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Returns 0 on success and a nonzero error code when the combined string would not fit the
    /// stated element count.
    /// </summary>
    [DllImport("ucrtbase.dll", EntryPoint="wcscat_s", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int wcscat_s(
		char* p0,
		ulong p1,
		char* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void OperatorDelete(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* OperatorNew(ulong p0);

    /// <summary>
    /// Returns nonzero on success and zero on failure.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="FreeLibrary", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int FreeLibrary(
		HINSTANCE__* p0);

    /// <summary>
    /// Returns null on failure, with the reason available through the last Win32 error because
    /// SetLastError is true.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="LoadLibraryW", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern HINSTANCE__* LoadLibraryW(
		char* p0);

    /// <summary>
    /// Returns the characters written without the terminator, the required size if the buffer is
    /// too small, or 0 on failure.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="GetSystemDirectoryW", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint GetSystemDirectoryW(
		char* p0,
		uint p1);

	[DllImport("ucrtbase.dll", EntryPoint="free", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void free(
		void* p0);

    [DllImport("ucrtbase.dll", EntryPoint="malloc", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* malloc(
		ulong p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
	internal static extern void* _getFiberPtrId();

	/// <summary>
	/// Runs CRT exit processing without ending the process; ProcessExitCleanup calls it.
	/// </summary>
	[DllImport("ucrtbase.dll", EntryPoint="_cexit", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

    [DllImport("KERNEL32.dll", EntryPoint="Sleep", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

    [DllImport("ucrtbase.dll", EntryPoint="abort", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

    [DllImport("VCRUNTIME140.dll", EntryPoint="__FrameUnwindFilter", SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __FrameUnwindFilter(
		_EXCEPTION_POINTERS* p0);

    #endregion

    #region Helpers

    #region Memory Allocation wrappers

    /// <summary>
    /// Allocates memory of the specified size and returns a pointer to the allocated memory.
    /// </summary>
    /// <param name="iSize">The amount of bytes to allocate.</param>
    /// <returns>A pointer to the allocated memory.</returns>
    internal static void* ADL_Main_Memory_Alloc(int iSize)
    {
        // A negative iSize converts to a huge unsigned size, e.g. -1 becomes 18446744073709551615,
        // so malloc returns null.
        return malloc((ulong)iSize);
    }

    /// <summary>
    /// Frees the allocated memory to which the specified pointer points.
    /// </summary>
    /// <param name="lpBuffer">A pointer to the memory block to be freed.</param>
    internal static void ADL_Main_Memory_Free(void* lpBuffer)
    {
        // Passing null to free does nothing.
        free(lpBuffer);
    }

    #endregion

    internal static int AppendToPathBuffer(ac* _Destination, char* _Source)
    {
        // The destination is always treated as 260 wide characters; a result longer than that,
        // terminator included, makes wcscat_s fail instead of appending.
        return wcscat_s((char*)_Destination, (ulong)260, _Source);
    }

    internal static void* AllocateMemory(int iSize)
    {
        return malloc((ulong)iSize);
    }

    /// <summary>
    /// Takes the address of a pointer slot: a null address is ignored, the slot is freed only when
    /// nonzero, and zeroing it afterwards means a second call on the same slot frees nothing.
    /// </summary>
    internal static void FreeMemory(void** lpBuffer)
    {
        if (lpBuffer != null)
        {
            ulong num = *(ulong*)lpBuffer;
            if (num != 0UL)
            {
                free((void*)num);
                *(long*)lpBuffer = 0L;
            }
        }
    }

    internal static IADLXGPU* GetGpuPointer(ax* p)
    {
        // Reads the pointer stored at the start of the block p points to.
        return *(IADLXGPU**)p;
    }

    internal static IADLXSystemPartner_V1* GetSystemPartnerPointer(ay* p)
    {
        return *(IADLXSystemPartner_V1**)p;
    }

    /// <summary>
    /// Throw a ModuleLoadExceptionHandlerException indicating that an exception has occurred during for an initialization error.
    /// </summary>
    /// <remarks>
    /// The module loading problem is the initialization failure. We first encountered the exception and are now failing due to a second exception encountered while handling the first.
    /// </remarks>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Throw a ModuleLoadException indicating that the module could not be initialized.
    /// </summary>
    /// <remarks>
    /// The initialization failure was not caused by another exception.
    /// </remarks>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    /// <summary>
    /// Throw a ModuleLoadException indicating that an exception has occurred during for an initialization error.
    /// </summary>
    /// <remarks>
    /// The exception we encountered caused the module loading failure.
    /// </remarks>
    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    internal static void AddUnloadHandler(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Determines whether the CRT initialization has progressed to the point of running user-provided managed code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // Reasons 0 and 1 give false; any other value, e.g. 2, gives true.
        switch (__scrt_native_dllmain_reason)
        {
        case 0:
        case 1:
            return false;
        }
        return true;
    }

    [SecuritySafeCritical]
    internal static int KeepAliveCallback(void* cookie)
    {
        // Ignores cookie and always returns 0.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CheckShutdownState()
    {
        // True when ft() holds and dv is false, or when fu() holds, eb is false and the native
        // startup state is uninitialized.
        return (ft() && !dv) || (fu() && !eb && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetStartupFlag() => dt;

    /// <summary>
    /// Each Reset method writes its cleared value into one static and takes no lock.
    /// </summary>
    internal static void ResetInitialized()
    {
        Initialized = 0;
    }

    internal static void ResetUnloadStarted()
    {
        UnloadStarted = 0;
    }

    internal static void ResetDefaultDomainFlag()
    {
        IsDefaultDomain = false;
    }

    internal static void ResetStageThreeProgress()
    {
        StageThreeProgress = Progress.NotStarted;
    }

    internal static void ResetStageOneProgress()
    {
        StageOneProgress = Progress.NotStarted;
    }

    internal static void ResetStageFourProgress()
    {
        StageFourProgress = Progress.NotStarted;
    }

    internal static void ResetStageTwoProgress()
    {
        StageTwoProgress = Progress.NotStarted;
    }

    [SecuritySafeCritical]
    internal static void InitializeDefaultDomain(LanguageSupport* ls)
    {
        // The message is stored before fx runs, so GetHandleTarget can report this text if fx
        // fails.
        SetHandleTarget((ba*)ls, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        fx();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void RegisterUnloadEvents(LanguageSupport* ls)
    {
        // Same order as above: the failure text is set before the handler is registered.
        SetHandleTarget((ba*)ls, "The C++ module failed to load during registration for the unload events.\n");
        AddUnloadHandler(new EventHandler(DomainUnload));
    }

    [SecurityCritical]
    internal static void RunAppExitCallbacks()
    {
        _app_exit_callback();
    }

    [SecurityCritical]
    internal static int ProcessExitCleanup(void* cookie)
    {
        // Runs _exit_callback and clears dv, then runs _cexit and resets the startup state only if
        // dy is set, clearing dy so a repeat call skips _cexit unless dy is set again.
        _exit_callback();
        dv = false;
        if (dy)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            dy = false;
        }
        eb = false;
        return 0;
    }

    [PrePrepareMethod]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object A_0, EventArgs A_1)
    {
        if (Initialized == 0)
            return;
        // Exchange lets only the first caller past this point, even when unload events arrive
        // concurrently.
        if (Interlocked.Exchange(ref UnloadStarted, 1) != 0)
            return;
        int num = 0;
        // Only the caller whose decrement brings dw to zero calls go; with dw at 2, the first
        // decrement leaves 1 and skips go, the next reaches 0 and calls it. Exit callbacks run
        // either way.
        if (Interlocked.Decrement(ref dw) == 0)
            num = 1;
        RunAppExitCallbacks();
        if (num == 0)
            return;
        go();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void CleanupAfterFailure(LanguageSupport* ls, Exception innerException)
    {
        try
        {
            // Same decrement path as DomainUnload, but without the Initialized and UnloadStarted
            // checks.
            int num = 0;
            if (Interlocked.Decrement(ref dw) == 0)
                num = 1;
            RunAppExitCallbacks();
            if (num == 0)
                return;
            go();
        }
        catch (Exception ex)
        {
            // Always throws, wrapping both the original failure and the one raised during cleanup.
            ThrowNestedModuleLoadException(innerException, ex);
        }
    }

    [SecurityCritical]
    internal static LanguageSupport* ConstructLanguageSupport(LanguageSupport* p)
    {
        // Puts a GCHandle to null in the first 8 bytes of the block; this must happen before
        // SetHandleTarget or GetHandleTarget, and DestructLanguageSupport frees it.
        AllocateHandle((ba*)p);
        return p;
    }

    [SecurityCritical]
    internal static void DestructLanguageSupport(LanguageSupport* p)
    {
        FreeHandle((ba*)p);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void InitializeModule(LanguageSupport* ls)
    {
        var flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleTarget((ba*)ls, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment and flag = true sit in a finally block of a constrained region, so an
            // asynchronous thread abort cannot separate them.
            try { }
            finally
            {
                Interlocked.Increment(ref dw);
                flag = true;
            }

            gl(ls);
        }
        catch (Exception ex)
        {
            // Cleanup runs only if the increment above happened, so dw is lowered only after it
            // was raised here.
            if (flag)
                CleanupAfterFailure(ls, ex);
            // Reports whichever text was stored last; this line is not reached if
            // CleanupAfterFailure throws its nested exception first.
            ThrowModuleLoadException(GetHandleTarget((ba*)ls), ex);
        }
    }

    [SecuritySafeCritical]
    internal static string GetHandleTarget(ba* p)
    {
        // The slot holds a GCHandle as a 64-bit integer; casting it back recovers the handle, and
        // the cast of its target requires a string or null.
        IntPtr target = new IntPtr(*(long*)p);
        GCHandle gcHandle = (GCHandle)target;
        return (string)gcHandle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static ba* SetHandleTarget(ba* p, string t)
    {
        IntPtr target = new IntPtr(*(long*)p);
        GCHandle gcHandle = (GCHandle)target;
        // Replaces only the target; the same handle slot is reused for each new message.
        gcHandle.Target = (object)t;
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeHandle(ba* p)
    {
        IntPtr target = new IntPtr(*(long*)p);
        GCHandle gcHandle = (GCHandle)target;
        // Zeroing the slot makes a later cast of it back to a GCHandle throw
        // InvalidOperationException instead of reaching a freed handle.
        gcHandle.Free();
        *(long*)p = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static ba* AllocateHandle(ba* p)
    {
        // A Normal handle with a null target keeps no object alive until SetHandleTarget gives it
        // one.
        IntPtr ptr = (IntPtr)GCHandle.Alloc((object)null);
        *(long*)p = (long)ptr.ToPointer();
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static ValueType GetLockHandle()
    {
        // Returns the GCHandle boxed as ValueType, or null while LockHandle is null.
        if (LockHandle != null)
        {
            IntPtr value = new IntPtr(LockHandle);
            return (ValueType)GCHandle.FromIntPtr(value);
        }
        return null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void InitializeLock(object value)
    {
        LockHandle = (void*)0L;
        ha(value);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return hb() != null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void IncrementLockCount()
    {
        if (!IsLockInitialized())
        {
            // The first use creates a lock object and resets the count, so after one call
            // LockCount is 1.
            InitializeLock(new object());
            LockCount = 0;
        }
        LockCount += 1;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void DecrementLockCount()
    {
        // With two increments followed by two decrements, hc is called on the second decrement.
        LockCount -= 1;
        if (LockCount == 0)
        {
            hc();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        // Monitor.Enter throws on a null object, which is why TryEnterLock checks
        // IsLockInitialized first.
        Monitor.Enter(hb());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(hb());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        // Returns false at once when there is no lock object; otherwise blocks until the lock is
        // held and returns true.
        bool result = false;
        if (IsLockInitialized())
        {
            EnterLock();
            result = true;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        // Monitor.Exit throws SynchronizationLockException if the current thread does not hold the
        // lock.
        bool result = false;
        if (IsLockInitialized())
        {
            ExitLock();
            result = true;
        }
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcquireLockCount()
    {
        // The count rises even when the result is false.
        IncrementLockCount();
        return IsLockInitialized();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseLockCount()
    {
        DecrementLockCount();
    }

    /// <summary>
    /// Calls to this function are inserted by the compiler in the global
    /// constructors of native modules loaded by the CRT.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static int _initatexit_m()
    {
        // On success, allocates 256 bytes with AllocHGlobal, which throws OutOfMemoryException if
        // it fails, stores the encoded pointer in el, copies it to ep, sets em to 32 and returns
        // 1; otherwise returns 0.
        if (AcquireLockCount() == true)
        {
            IntPtr p = Marshal.AllocHGlobal(256);
            el = (delegate*<void>*)EncodePointer(p.ToPointer());
            ep = el;
            em = 0x20uL;
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Calls to this function are inserted by the compiler in the global
    /// constructors of native modules loaded by the CRT.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static int _initatexit_app_domain()
    {
        if (AcquireLockCount() == true)
        {
            IntPtr p = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(p.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 0x20uL;
        }
        // Unlike _initatexit_m, returns 1 even when AcquireLockCount is false, leaving the table
        // unset in that case.
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // Tokens are resolved against the module that defines ThisModule.
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        // The pointer argument carries a metadata token, narrowed to int; the resolved method's
        // entry point is returned as a callable pointer.
        RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
        IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    #endregion
}
