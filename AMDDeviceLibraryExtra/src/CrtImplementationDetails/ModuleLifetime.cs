/*
 * Defines exception types for module load failures and a singleton that runs registered cleanup
 * handlers when the domain unloads or the process exits. Touching ModuleUninitializer runs its
 * static constructor, which creates the shared lock and the single instance; that instance hooks
 * one callback onto both events. AddHandler pushes onto the underlying Stack under the lock, and
 * the callback invokes every entry under the same lock, newest first.
 * ModuleLoadExceptionHandlerException keeps a second, nested failure next to the inner one and
 * carries it through serialization and ToString.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Collections;
using System.Reflection;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Inside this namespace the bare name Exception resolves to this class rather than
    /// System.Exception, which is why the other types here spell out System.Exception in full.
    /// </summary>
    [Serializable]
    internal class Exception : System.Exception
    {
        protected Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
        public Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Exception(string message) : base(message) { }
    }

    /// <summary>
    /// Exception to notify that module load failed
    /// </summary>
    [Serializable]
    internal class ModuleLoadException : System.Exception
    {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public ModuleLoadException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        public ModuleLoadException(string message) : base(message)
        {
        }
    }

    /// <summary>
    ///     Exception to notify that there was an exception handling module load failure
    /// </summary>
    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Arguments fill, in order, the runtime type, the message, the inner exception text and
        /// the nested exception text; with no inner exception the primary block still prints its
        /// start and end markers around an empty line.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        private System.Exception _NestedException;

        /// <summary>
        /// Reads the same NestedException key that GetObjectData writes; GetValue throws if the key
        /// is absent, so renaming one side alone breaks deserialization.
        /// </summary>
        protected ModuleLoadExceptionHandlerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            string key;
            Type exceptionType = typeof(System.Exception);
            key = "NestedException";
            _NestedException = (System.Exception)info.GetValue(key, exceptionType);
            GC.KeepAlive(this);
        }

        public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public System.Exception NestedException
        {
            get
            {
                return _NestedException;
            }
            set
            {
                _NestedException = value;
            }
        }

        /// <summary>
        ///     Creates and returns a string representation of the current exception
        /// </summary>
        /// <returns>
        ///     A string representation of the current exception
        /// </returns>
        public override string ToString()
        {
            // A null inner exception, nested exception or message prints as empty text, never as
            // an omitted section.
            string inner = InnerException != null ? InnerException.ToString() : string.Empty;
            string nested = NestedException != null ? NestedException.ToString() : string.Empty;
            string result = string.Format(formatString, GetType(), Message ?? string.Empty, inner, nested);
            GC.KeepAlive(this);
            return result;
        }

        [SecurityCritical]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            System.Exception nestedException;
            Type exceptionType = typeof(System.Exception);
            nestedException = NestedException;
            info.AddValue("NestedException", nestedException, exceptionType);
            GC.KeepAlive(this);
        }
    }


    /// <summary>
    /// Entries are plain objects cast back to EventHandler at unload, so anything else pushed
    /// through the inherited public Push makes that cast throw.
    /// </summary>
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Serializes AddHandler against the unload callback, so no handler is added while the
        /// stack is being walked.
        /// </summary>
        private static object @lock;

        internal static ModuleUninitializer _ModuleUninitializer; //Singleton

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                // lockTaken becomes true only once the monitor is held, so each finally exits only
                // a lock actually entered.
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler up front so it is ready to run inside the unload callback's
                // constrained region.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally { if (lockTaken) { Monitor.Exit(@lock); } }
        }
        /// <summary>
        /// Runs once before the type is first used, so the lock and the singleton both exist before
        /// AddHandler can be called.
        /// </summary>
        [System.Security.SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer() : base()
        {
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }
        [System.Security.SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Stack enumerates from top to bottom, so handlers run newest first: pushing A
                // then B calls B, then A. Enumeration leaves them on the stack.
                IEnumerator enumerator = GetEnumerator();
                try
                {
                    // If a handler throws, later ones are skipped and the exception propagates,
                    // while the finally blocks still dispose the enumerator and release the lock.
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current)(source, arguments);
                    }
                }
                finally
                {
                    IDisposable disposable = (enumerator as IDisposable);
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }


    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException() : base()
        {
        }
    }
}

namespace vc.cppcli.attributes.TranslationUnit1
{
    /// <summary>
    /// Each TranslationUnit namespace declares its own attribute type, so the five identical names
    /// do not clash; AllowMultiple lets an assembly carry several, and the name argument is taken
    /// only by the constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute(string name) : Attribute { }
}
namespace vc.cppcli.attributes.TranslationUnit2
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute(string name) : Attribute { }
}
namespace vc.cppcli.attributes.TranslationUnit3
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute(string name) : Attribute { }
}
namespace vc.cppcli.attributes.TranslationUnit4
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute(string name) : Attribute { }
}
namespace vc.cppcli.attributes.TranslationUnit5
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    class CppInlineNamespaceAttribute(string name) : Attribute { }
}
