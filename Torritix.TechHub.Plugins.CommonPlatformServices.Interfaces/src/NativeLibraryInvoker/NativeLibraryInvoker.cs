using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Text;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.NativeLibraryInvoker
{
    /// <summary>
    /// Reads the DllImport defaults from a placeholder declaration so that NativeMethodAttribute
    /// starts with the same flag values the runtime gives a DllImport that sets none of them.
    /// </summary>
    internal static class DefaultPInvokeAttribute {
        static DefaultPInvokeAttribute() {
            // The reflection lookup names the private placeholder below by string, so renaming
            // that method leaves the cached attribute null and every property here throws.
            var method = typeof(DefaultPInvokeAttribute).GetMethod("SampleDllImportMethod", BindingFlags.NonPublic | BindingFlags.Static);
            _defaultAttributeValue = method?.GetCustomAttribute<DllImportAttribute>();
        }

        private static DllImportAttribute? _defaultAttributeValue;

        /// <summary>
        /// The null-forgiving reads assume the static constructor found the placeholder; the
        /// placeholder is never called, so the library named in it is never loaded.
        /// </summary>
        public static bool SetLastError => _defaultAttributeValue!.SetLastError;
        /// <summary>
        /// CharSet and CallingConvention are fixed constants rather than read from the placeholder,
        /// and they match the defaults declared on NativeLibraryAttribute.
        /// </summary>
        public const CharSet CharSet_ = CharSet.Ansi;
        public static bool ExactSpelling => _defaultAttributeValue!.ExactSpelling;
        public static bool BestFitMapping => _defaultAttributeValue!.BestFitMapping;
        public static bool PreserveSig => _defaultAttributeValue!.PreserveSig;
        public static bool ThrowOnUnmappableChar => _defaultAttributeValue!.ThrowOnUnmappableChar;
        public const CallingConvention CallingConvention_ = CallingConvention.Cdecl;
        [DllImport("_", EntryPoint = "SampleDllImportMethod")] private static extern void SampleDllImportMethod();
    }


    /// <summary>
    /// This attribute is to be used on an interface or class representing a collection of native, 
    /// imported methods.  A Source Generator will implement this interface based on the metadata
    /// found within the attribute.
    /// 
    /// For information about which arguments are mandatory, see the respective members of this class:
    /// <see cref="DllName"/>, <see cref="PreferredName"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
    public class NativeLibraryAttribute : Attribute
    {
        /// <summary>
        /// The default value for <see cref="CharSet"/> if it is not otherwise specified via the
        /// <see cref="NativeLibraryAttribute"/> or <see cref="NativeMethodAttribute"/>.
        /// 
        /// Implementing class or method will be considered for applying default P/Invoke attributes.
        /// </summary>
        public const CharSet DefaultCharSet = CharSet.Ansi;
        /// <summary>
        /// The default value for <see cref="CallingConvention"/> if it is not otherwise specified via the
        /// <see cref="NativeLibraryAttribute"/> or <see cref="NativeMethodAttribute"/>.
        /// 
        /// Implementing class or method will be considered for applying default P/Invoke attributes.
        /// </summary>
        public const CallingConvention DefaultCallingConvention = CallingConvention.Cdecl;

        /// <summary>
        /// Required.
        /// The filename to use for the imported module.
        /// </summary>
        /// <example>"example.dll"</example>
        public string DllName;
        /// <summary>
        /// [Optional].
        /// The preferred name to use when generating the code.  If not provided the 
        /// implementation will be emitted as <code>{InterfaceName}Impl</code>.
        /// </summary>
        /// <example>"ExampleProvider"</example>
        public string PreferredName;
        /// <summary>
        /// [Optional]
        /// When set, this option will generate the name of the interface to *not* have an "I" prefix before appending "Impl".  This
        /// is done to facilitate the generation of headers with the EmitHeader function.
        /// 
        /// Additionally, all protected methods will be emitted as public methods to facilitate using the generated headers in
        /// import scenarios.
        /// </summary>
        public bool IsToGenerateHeader;
        /// <summary>
        /// [Optional]
        /// The directory to search for the module if it can't be found on the normal path.
        /// 
        /// Should the speed of source generation become prevalent, this parameter may
        /// change to accept strings for each directory if more than one needs to be specified.
        /// </summary>
        public DllImportSearchPath DllSearchPath;
        /// <summary>
        /// [Optional]
        /// Used to instruct the generator to apply this CallingConvention to all methods
        /// according to DllImportAttribute rules.  If not specified, CallingConvention.Cdecl
        /// will be used.
        /// </summary>
        public CallingConvention CallingConvention;
        /// <summary>
        /// [Optional]
        /// Used to instruct the generator to apply this CharSet to all methods
        /// according to DllImportAttribute rules. If not specified, CharSet.Ansi
        /// will be used.
        /// </summary>
        public CharSet CharSet;
    }

    /// <summary>
    /// This attribute is to facilitate overriding the parameters for a specific native method.
    /// 
    /// This attribute is not required to be applied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class NativeMethodAttribute : Attribute
    {
        /// <summary>
        /// [Optional]
        /// When applied to a method, provides the alternative mapping for the named token or ordinal number in the unmanaged DLL.
        /// 
        /// Note that this member is case sensitive.
        /// </summary>
        public string? EntryPoint;
        /// <summary>
        /// [Optional]
        /// When applied to a method, controls the marshaling behavior of string arguments.
        /// </summary>
        public CharSet CharSet;
        /// <summary>
        /// [Optional] the same as the one in <see cref="DllImportAttribute">DllImportAttribute</see>
        /// </summary>
        public bool SetLastError = DefaultPInvokeAttribute.SetLastError;
        /// <summary>
        /// Field initializers run on every construction, so each new NativeMethodAttribute copies
        /// the cached defaults; only CharSet and CallingConvention start at their enum zero values.
        /// </summary>
        public bool ExactSpelling = DefaultPInvokeAttribute.ExactSpelling;
        public CallingConvention CallingConvention;

        /// <summary>
        /// [Optional] the same as the one in <see cref="DllImportAttribute">DllImportAttribute</see>
        /// </summary>
        public bool BestFitMapping = DefaultPInvokeAttribute.BestFitMapping;
        public bool PreserveSig = DefaultPInvokeAttribute.PreserveSig;
        public bool ThrowOnUnmappableChar = DefaultPInvokeAttribute.ThrowOnUnmappableChar;
    }
    /// <summary>
    /// Indicates the native representation of this type and when applied to a parameter filters
    /// which unmanaged method to import.  If not specified will attempt to be derived from its managed 
    /// representation.
    /// 
    /// When an unmanaged method has overloads for several variants of native types that were previously
    /// represented as the same managed type, for example, an <code>int</code> can be represented as a 
    /// <list type="bullet">
    ///   <item>System.Byte</item>
    ///   <item>System.UInt16</item>
    ///   <item>System.UInt32</item>
    ///   <item>System.UInt64</item>
    ///   <item>System.SByte</item>
    ///   <item>System.Int16</item>
    ///   <item>System.Int32</item>
    ///   <item>System.Int64</item>
    /// </list>
    /// The resulting interface method will participate in overload resolution and the runtime will emit appropriate
    /// code for that type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = false, AllowMultiple = false)]
    public class NativeTypeAttribute : Attribute
    {
        /// <summary>
        /// The name of the native type.
        /// </summary>
        public string NativeTypeName;
        /// <summary>
        /// The name is stored as given, with no check for null or empty text.
        /// </summary>
        public NativeTypeAttribute(string n)
        {
            NativeTypeName = n;
        }
    }
    /// <summary>
    /// Indicates a file that needs to be included when generating a header with 
    /// INativeInvokable.EmitCHeader.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false, AllowMultiple = true)]
    public class NativeIncludeAttribute : Attribute
    {
        public string FilePath;
        public bool SystemInclude;
        /// <summary>
        /// SystemInclude defaults to false, so a path counts as a local include unless stated
        /// otherwise.
        /// </summary>
        public NativeIncludeAttribute(string path, bool systemInclude = false)
        {
            FilePath = path;
            SystemInclude = systemInclude;
        }
    }

    /// <summary>
    /// Builds P/Invoke wrapper types at run time in one shared dynamic module and caches one type
    /// per attribute and delegate pair.
    /// </summary>
    public static class DelegateHelper
    {
        /// <summary>
        /// The assembly is created with Run access only, so the generated types live in memory for
        /// the life of the process and are never saved.
        /// </summary>
        private static readonly ModuleBuilder _moduleBuilder = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("DelegateHelperInternalAssembly"), AssemblyBuilderAccess.Run).DefineDynamicModule("DelegateHelperInternalModule");
        /// <summary>
        /// The cache is a plain Dictionary, so every lookup, type creation and Add on it is done
        /// under a lock on the dictionary itself.
        /// </summary>
        private static readonly IDictionary<(DllImportAttribute, Type), Type> _wrapperTypes = new Dictionary<(DllImportAttribute, Type), Type>();
        /// <summary>
        /// This function generates code at runtime to create a delegate that mimics 
        /// P/Invoke (DllImport) behavior for the given attribute.  It's primary use
        /// is when generating a native library Impl class via the NativeLibraryGenerator,
        /// this can improve performance beyond the generally "everywhere slow" reflection API.
        /// 
        /// If any of the attributes are custom attributes, this function does NOT use the
        /// <see cref="Marshal.GetCustomAttributes(ICustomAttributeProvider)"/> or its
        /// like to help resolve the extended behaviors of these custom attributes.  In
        /// many cases, this is possible, but the decision to avoid using the general
        /// purpose resolver is three fold.
        /// 
        /// First, the behaviors of these custom attribute base classes sometimes differ from the
        /// corresponding intrinsic attribute, which is not desired during generic P/Invoke.
        /// Second, this hypothetical mimic of the P/Invoke layer may not even be available on some
        /// platforms, such as portable azure sphere or mobile platforms, which conflict with TechHub's
        /// multiple platform targeting.
        /// Third, since this function is called in a generator context, emitting code as strings
        /// as opposed to using reflection to call these nonstandard marshalling behaviors can provide
        /// greater flexibility in subsequent modification.
        /// 
        /// Please note that any custom attributes that extend the P/Invoke layer will not function with
        /// native signature classes, for example:
        /// <code>
        /// [NativeMethod(nameof(GetFunctionCustom))]
        /// [return: MarshalCustom(UnmanagedType.LPWStr)]
        /// string GetString(nint addr, [MarshalUsing(typeof({someclass}))]string s);
        /// </code>
        /// </summary>
        /// <typeparam name="T">The function delegate type that best matches the managed method for the given function.</typeparam>
        /// <param name="dllImportAttribute">The general dllImportAttribute for which to prepare the corresponding code.</param>
        /// <param name="dllImportSearchPath">a dllimportsearchpath value used to filter the search directory for resolving dynamic libraries</param>
        /// <param name="newDelegate">An out value that will contain the delegate instance after this function returns.</param>
        public static void CreateDelegate<T>(DllImportAttribute dllImportAttribute, out T newDelegate, DllImportSearchPath dllImportSearchPath = DllImportSearchPath.System32) where T : class
        {
            (DllImportAttribute dllImportAttribute, Type type) key = (dllImportAttribute, typeof(T));
            // The key uses DllImportAttribute, which does not override Equals, so two attribute
            // objects with equal settings are separate keys and each one builds a new wrapper
            // type.
            Type wrapperType;
            lock (_wrapperTypes)
            {
                if (!_wrapperTypes.TryGetValue(key, out wrapperType))
                {
                    wrapperType = CreateWrapperType(typeof(T), dllImportAttribute, dllImportSearchPath);
                    // The lock keeps the lookup, the type naming and this Add together, so no
                    // other thread can insert the same key in between.
                    _wrapperTypes.Add(key, wrapperType);
                }
            }
            // The delegate binds to the static method named by EntryPoint, so the wrapper method
            // has to carry that exact name; a null EntryPoint makes this lookup fail.
            newDelegate = Delegate.CreateDelegate(typeof(T), wrapperType, dllImportAttribute.EntryPoint) as T;
        }
        private static Type CreateWrapperType(Type delegateType, DllImportAttribute dllImportAttribute, DllImportSearchPath dllImportSearchPath)
        {
            // The cache count keeps the type names unique, as long as every created type is added
            // to the cache before the next one is built.
            TypeBuilder tb = _moduleBuilder.DefineType("DelegateHelperInternalWrapperType" + _wrapperTypes.Count);
            // The wrapper copies the return and parameter types of the delegate's Invoke, so the
            // delegate signature is taken as the native signature.
            MethodInfo methodInfo = delegateType.GetMethod("Invoke");
            ParameterInfo[] parameters = methodInfo.GetParameters();
            Type[] parameterTypes = parameters.Select(pInfo => pInfo.ParameterType).ToArray();

            // The DllImportAttribute is copied with every field onto the method; its Value (the
            // library file name), charset, calling convention and flags such as SetLastError become
            // the P/Invoke metadata the runtime uses when it marshals the call.
            MethodBuilder wrapperMethodBuilder = tb.DefineMethod(
                dllImportAttribute.EntryPoint,
                MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static | MethodAttributes.PinvokeImpl,
                CallingConventions.Standard, methodInfo.ReturnType, parameterTypes
            );
            // BestFitMapping is copied only when set, so an unset one keeps the runtime's default.
            FieldInfo[] dllImportFields = typeof(DllImportAttribute).GetFields()
                .Where(f => f.Name != nameof(DllImportAttribute.BestFitMapping) || dllImportAttribute.BestFitMapping).ToArray();
            wrapperMethodBuilder.SetCustomAttribute(new CustomAttributeBuilder(
                typeof(DllImportAttribute).GetConstructor(new Type[] { typeof(string) }), new object[] { dllImportAttribute.Value },
                dllImportFields, dllImportFields.Select(f => f.GetValue(dllImportAttribute)).ToArray()));

            // Without this attribute the runtime would use its default library search, so
            // dllImportSearchPath decides where the library is looked for.
            wrapperMethodBuilder.SetCustomAttribute(new CustomAttributeBuilder(
                typeof(DefaultDllImportSearchPathsAttribute).GetConstructor(new Type[] { typeof(DllImportSearchPath) }),
                new object[] { dllImportSearchPath }));

            (string name, CustomAttributeBuilder builder)[] injectAttributes = methodInfo.ReturnParameter.GetCustomAttributes()
                .Select(attr => (attr.GetType().Name, builder: ConvertToBuilder(attr))).Where(i => i.builder != null).ToArray();
            // Parameter 0 is only defined when the return value has marshalling attributes that
            // ConvertToBuilder knows; the rest are dropped.
            if (injectAttributes.Length > 0)
            {
                ParameterBuilder returnParameterBuilder = wrapperMethodBuilder.DefineParameter(0, ParameterAttributes.Retval | ParameterAttributes.HasFieldMarshal, null);
                foreach ((string _, CustomAttributeBuilder builder) in injectAttributes)
                {
                    returnParameterBuilder.SetCustomAttribute(builder);
                }
            }

            // The parameters are set again before DefineParameter is called; positions start at 1
            // because 0 means the return value.
            wrapperMethodBuilder.SetParameters(parameterTypes);
            parameters.ForEach(p =>
            {
                ParameterBuilder parameterBuilder = wrapperMethodBuilder.DefineParameter(p.Position + 1, p.Attributes, p.Name);

                // This reuses injectAttributes from the return value step, so each parameter gets
                // only its own converted attributes.
                injectAttributes = parameters[p.Position].GetCustomAttributes()
                    .Select(attr => (attr.GetType().Name, builder: ConvertToBuilder(attr))).Where(i => i.builder != null)
                    .ToArray();
                foreach ((string _, CustomAttributeBuilder builder) in injectAttributes)
                {
                    parameterBuilder.SetCustomAttribute(builder);
                }
            });
            // PreserveSig is off by default for DllImport and keeps the native return value instead
            // of turning HRESULTs into exceptions; the copied attribute already sets it, and this
            // sets the flag once more.
            if (dllImportAttribute.PreserveSig)
            {
                wrapperMethodBuilder.SetImplementationFlags(MethodImplAttributes.PreserveSig);
            }
            return tb.CreateType();
        }

        /// <summary>
        /// Rebuilds just MarshalAs with its UnmanagedType, and In and Out; any other attribute
        /// returns null and is dropped, and optional MarshalAs fields such as SizeConst are lost.
        /// </summary>
        internal static CustomAttributeBuilder? ConvertToBuilder(Attribute attribute)
        {
            CustomAttributeBuilder? result;
            switch (attribute)
            {
                case MarshalAsAttribute attr:
                    result = new CustomAttributeBuilder(typeof(MarshalAsAttribute).GetConstructor(new Type[] { typeof(UnmanagedType) }),
                                                        new object[] { attr.Value });
                    break;
                case InAttribute:
                    result = new CustomAttributeBuilder(typeof(InAttribute).GetConstructor(Array.Empty<Type>()),
                                                        Array.Empty<object>());
                    break;
                case OutAttribute:
                    result = new CustomAttributeBuilder(typeof(OutAttribute).GetConstructor(Array.Empty<Type>()),
                                                        Array.Empty<object>());
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
    }

    /// <summary>
    /// The base class for a native library invocator.
    /// </summary>
    public abstract class BaseNativeLibrary
    {
        /// <summary>
        /// One set of logger delegates for each host logger, kept so the delegates handed to native
        /// code stay referenced and are not collected while native code still calls them.
        /// </summary>
        private record LoggerDelegateSet(
			NativeLoggerDelegate InfoLogger,
			NativeLoggerDelegate ErrorLogger,
			NativeLoggerDelegate DebugLogger,
			NativeLoggerDelegate TraceLogger,
			NativeLoggerDelegate FatalLogger);

		/// <summary>
		/// The map is static and entries are never removed, so each logger and its delegates live
		/// for the rest of the process.
		/// </summary>
		static Dictionary<IDtpLog, LoggerDelegateSet> _loggerSetMap = new();


        [return: MarshalAs(UnmanagedType.U1)]
        private delegate bool IsLoggerSetDelegate();
        /// <summary>
        /// The delegate is passed as a raw function pointer, and the native side keeps only that
        /// pointer, so the managed delegate must stay reachable on its own.
        /// </summary>
        private delegate void SetLoggerDelegate([In, MarshalAs(UnmanagedType.FunctionPtr)] NativeLoggerDelegate log);
        private string _dllName;
        private DllImportSearchPath _searchPath;
        private IDtpLog _log;
        protected abstract void InitializeInvoker();
        /// <summary>
        /// Builds a fresh DllImportAttribute on each call, so because of the identity key the
        /// wrapper cache never hits and each resolve emits a new type.
        /// </summary>
        protected void ResolveDelegate<T>(NativeMethodAttribute attr, out T @delegate) where T : class
        {
            DelegateHelper.CreateDelegate(new DllImportAttribute(_dllName)
            {
                EntryPoint = attr.EntryPoint,
                CharSet = attr.CharSet,
                SetLastError = attr.SetLastError,
                ExactSpelling = attr.ExactSpelling,
                CallingConvention = attr.CallingConvention,
                BestFitMapping = attr.BestFitMapping,
                PreserveSig = attr.PreserveSig,
                ThrowOnUnmappableChar = attr.ThrowOnUnmappableChar
            }, out @delegate, _searchPath);
        }
        private string ValueToString(object? value)
        {
            if (value == null) { return "null"; }
            string valStr = value.ToString();
            // When ToString returns only the type name it was never overridden, so the value is
            // written as JSON instead.
            return valStr == value.GetType().FullName ? JsonConvert.SerializeObject(value) : valStr;
        }
        /// <summary>
        /// Short pairs of 40 characters or less are packed onto shared lines that wrap once they
        /// pass 80 characters; longer pairs each go on their own line after them.
        /// </summary>
        private StringBuilder BuildParameterString(StringBuilder sb, (string name, object value)[] parameters)
		{
            List<string> nameValuePairs = parameters.Select(param => param.name + " = " + ValueToString(param.value)).ToList();
            // each pair of parameters on a new line, unless the parameter is short
            string lineSep = Environment.NewLine + "  ";
            const int maxShortPair = 40;
            StringBuilder line = new();
            // The result of AppendLine puts a line break before the next lineSep, which already
            // starts with a newline, so a wrap leaves a blank line between packed lines.
            sb = nameValuePairs.Where(p => p.Length <= maxShortPair).Aggregate(sb, (b, pair) =>
                {
                    if (line.Length + pair.Length > 80)
                    {
                        b.AppendLine(lineSep + line);
                        line.Clear();
                    }
                    line.Append(line.Length > 0 ? ", " + pair : pair);
                    return b;
                });
            if (line.Length > 0) { sb.Append(lineSep + line); }
            // Longer pairs come last, so the output order can differ from the order the parameters
            // were passed in.
            return nameValuePairs.Where(p => p.Length > maxShortPair)
                .Aggregate(sb, (b, pair) => b.Append(lineSep + pair));
        }
        protected void LogCallingInfo(string signature, params (string name, object value)[] parameters)
		{
            StringBuilder sb = new ($"Calling {GetType().Name}.{signature}");
            if (parameters.Length > 0)
            {
                sb.Append(':');
                BuildParameterString(sb, parameters);
            }
            _log.Debug(sb.ToString());
        }
		protected void LogReturnInfo(string signature, params (string name, object value)[] parameters)
		{
            StringBuilder sb = new ($"Return from calling {GetType().Name}.{signature}");
            if (parameters.Length > 0)
            {
                sb.Append(':');
                BuildParameterString(sb, parameters);
            }
            _log.Debug(sb.ToString());
        }
        /// <summary>
        /// Gives the native library a callback for each log level, routed to the host logger; when
        /// replaceOldLoggers is false, levels that already have a logger are skipped.
        /// </summary>
        private void NativeLoggerSetup(bool replaceOldLoggers)
        {
            LoggerDelegateSet? loggerDelegateSet;

            // The lock covers only the map lookup and insert; the native setter calls below run
            // outside it.
            lock(_loggerSetMap)
            {
                if (!_loggerSetMap.TryGetValue(_log, out loggerDelegateSet))
                {
                    // The delegates capture the _log of the first instance that registered this
                    // logger, which is the same object because the map key is that logger.
                    loggerDelegateSet = new(
                        delegate(string? msg) { _log.Info(msg!); },
                        delegate(string? msg) { _log.Error(msg!); },
                        delegate(string? msg) { _log.Debug(msg!); },
                        delegate(string? msg) { _log.Trace(msg!); },
                        delegate(string? msg) { _log.Fatal(msg!); });
                    _loggerSetMap.Add(_log, loggerDelegateSet);
                }
            }

            List<(string setterFuncName, string isSetFuncName, NativeLoggerDelegate loggerDelegate)> loggerAndIsSetPairsCollector = 
            [
                ("SetInfoLogger", "IsInfoLoggerSet", loggerDelegateSet.InfoLogger),
                ("SetErrorLogger", "IsErrorLoggerSet", loggerDelegateSet.ErrorLogger),
                ("SetDebugLogger", "IsDebugLoggerSet", loggerDelegateSet.DebugLogger),
                ("SetTraceLogger", "IsTraceLoggerSet", loggerDelegateSet.TraceLogger),
                ("SetFatalLogger", "IsFatalLoggerSet", loggerDelegateSet.FatalLogger)
            ];
            // One attribute object is reused and EntryPoint is changed before each resolve, which
            // is fine because ResolveDelegate copies its fields at once.
            NativeMethodAttribute nativeMethodAttribute = new NativeMethodAttribute()
            {
                CharSet = CharSet.Ansi,
                CallingConvention = CallingConvention.Cdecl
            };
            foreach ((string setterFuncName, string isSetFuncName, NativeLoggerDelegate loggerDelegate) in loggerAndIsSetPairsCollector)
            {
                string? funcName = null;
                string? cFuncSignature = null;
                try
                {
                    // The check for an existing logger needs the matching IsXLoggerSet export; if
                    // it is missing, the EntryPointNotFoundException handler also skips the setter
                    // for that level.
                    if (!replaceOldLoggers)
                    {
                        funcName = isSetFuncName;
                        nativeMethodAttribute.EntryPoint = funcName;
                        // cFuncSignature is only used in the error message below, to tell which C
                        // export the library should provide.
                        cFuncSignature = $"{"bool"} {funcName}()";
                        ResolveDelegate(nativeMethodAttribute, out IsLoggerSetDelegate? isLoggerSet);
                        if (isLoggerSet!())
                        {
                            _log.Trace($"not calling {setterFuncName}() because it was already called");
                            continue;
                        }
                    }
                    funcName = setterFuncName;
                    nativeMethodAttribute.EntryPoint = funcName;
                    cFuncSignature = $"{"void"} {funcName}(void (*log)(const char*))";
                    ResolveDelegate(nativeMethodAttribute, out SetLoggerDelegate? fnSetLogger);
                    _log.Trace($"calling {setterFuncName}()");
                    fnSetLogger(loggerDelegate!);
                }
                catch (EntryPointNotFoundException ex)
                {
                    _log.Error(ex.Message);
                    _log.Error(_dllName + " should implement and export C function: " + cFuncSignature);
                    continue;
                }
                catch (DllNotFoundException ex)
                {
                    _log.Fatal(ex.Message ?? "");
                    throw;
                }
                catch (Exception ex)
                {
                    _log.Error(string.Format("caught exception to invoke the native function '{0}' in {1}: {2}", funcName, _dllName, ex.Message));
                    continue;
                }
            }
        }
        /// <summary>
        /// Creates a native library invoker instance.
        /// </summary>
        /// <param name="log">torritix tech hub logger</param>
        /// <param name="dllName">the name of the DLL to load</param>
        /// <param name="searchPath">the search path to load the DLL</param>
        /// <param name="replaceOldLoggers">if to replace the old loggers</param>
        protected BaseNativeLibrary(IDtpLog log, string dllName, DllImportSearchPath searchPath, bool replaceOldLoggers)
        {
            _dllName = dllName;
            _searchPath = searchPath;
            _log = log;
            NativeLoggerSetup(replaceOldLoggers);
            // This is a virtual call from the base constructor, so the derived class's fields and
            // constructor body are not set yet when it runs.
            InitializeInvoker();
        }
    }
}
