/*
 * Builds delegates that call native functions by emitting, at runtime, a type with one static
 * P/Invoke method whose signature copies the delegate's Invoke method. Emitted types are cached by
 * attribute and delegate type, and the delegate is then bound to the emitted method named by
 * EntryPoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    public static class DelegateHelper
    {
        /// <summary>
        /// A single in-memory assembly and module, created with Run access, holds every wrapper
        /// type emitted during the process.
        /// </summary>
        private static readonly ModuleBuilder _moduleBuilder =
            AssemblyBuilder.
            DefineDynamicAssembly(new AssemblyName("DelegateHelperInternalAssembly"), AssemblyBuilderAccess.Run).
            DefineDynamicModule("DelegateHelperInternalModule");

        /// <summary>
        /// The key is the attribute paired with the delegate type; the search path is not part of
        /// it, so a later call with another search path reuses the type built first.
        /// </summary>
        private static readonly IDictionary<(DllImportAttribute, Type), Type> _wrapperTypes = new Dictionary<(DllImportAttribute, Type), Type>();

        /// <summary>
        /// T must be a delegate type whose Invoke signature the native function matches; binding
        /// looks up the static method named EntryPoint on the wrapper type.
        /// </summary>
        public static void CreateDelegate<T>(DllImportAttribute dllImportAttribute, out T newDelegate, DllImportSearchPath dllImportSearchPath = DllImportSearchPath.System32) where T : class
        {
            if (!_wrapperTypes.TryGetValue((dllImportAttribute, typeof(T)), out Type wrapperType))
            {
                wrapperType = CreateWrapperType(typeof(T), dllImportAttribute, dllImportSearchPath);
                _wrapperTypes.Add((dllImportAttribute, typeof(T)), wrapperType);
            }
            newDelegate = Delegate.CreateDelegate(typeof(T), wrapperType, dllImportAttribute.EntryPoint) as T;
        }

        private static Type CreateWrapperType(Type delegateType, DllImportAttribute dllImportAttribute, DllImportSearchPath dllImportSearchPath)
        {
            // The cache count gives each type a distinct name: the first is suffixed 0, the next
            // 1, since each type is cached right after it is built.
            TypeBuilder typeBuilder = _moduleBuilder.DefineType("DelegateHelperInternalWrapperType" + _wrapperTypes.Count);
            MethodInfo delegateMI = delegateType.GetMethod("Invoke");
            ParameterInfo[] delegateParameters = delegateMI.GetParameters();
            Type[] parameterTypes = delegateParameters.Select(pInfo => pInfo.ParameterType).ToArray();
            // Return and parameter types are copied from T's Invoke so that the stub signature
            // matches the delegate exactly; the DllImportAttribute is copied with every field, so
            // the library, charset, calling convention and flags such as SetLastError all apply.
            MethodBuilder methodBuilder = typeBuilder.DefineMethod(
                dllImportAttribute.EntryPoint,
                MethodAttributes.PrivateScope | MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.PinvokeImpl,
                CallingConventions.Standard,
                delegateMI.ReturnType,
                parameterTypes);
            // BestFitMapping is copied only when set, so an unset one keeps the runtime's default.
            FieldInfo[] dllImportFields = typeof(DllImportAttribute).GetFields()
                .Where(f => f.Name != nameof(DllImportAttribute.BestFitMapping) || dllImportAttribute.BestFitMapping).ToArray();
            // Value, the library name, goes to the string constructor; the filtered fields are set
            // as named fields with their current values.
            methodBuilder.SetCustomAttribute(new CustomAttributeBuilder(
                typeof(DllImportAttribute).GetConstructor(new Type[] { typeof(string) }),
                new object[] { dllImportAttribute.Value },
                dllImportFields,
                dllImportFields.Select(f => f.GetValue(dllImportAttribute)).ToArray()));
            // This limits where the library is searched for; by default only System32.
            methodBuilder.SetCustomAttribute(new CustomAttributeBuilder(
                typeof(DefaultDllImportSearchPathsAttribute).GetConstructor(new Type[] { typeof(DllImportSearchPath) }),
                new object[] { dllImportSearchPath }));
            // Parameter positions are 1-based here because 0 is the return value, so Invoke's
            // first parameter at Position 0 becomes 1.
            Array.ForEach(
                delegateParameters,
                p => methodBuilder.DefineParameter(p.Position + 1, p.Attributes, p.Name));
            // When PreserveSig is set, the method also gets the PreserveSig implementation flag,
            // so the native return value is handed back unchanged.
            if (dllImportAttribute.PreserveSig)
            {
                methodBuilder.SetImplementationFlags(MethodImplAttributes.PreserveSig);
            }
            // CreateType completes the type; it cannot be changed after this.
            return typeBuilder.CreateType();
        }
    }
}
