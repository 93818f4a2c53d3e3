// Stand-in for the Intel IPF client library (IIntelIpfApi and its invoker), which this plugin binds
// through a source generator whose input is not in the tree; it is here and not in stubs/ because it
// needs the plugin's SchemaType. The library is not on this machine: every call into it throws
// DllNotFoundException, so the callers' error paths run. Only the members that the plugin uses are here.
using System.Text;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public interface IIntelIpfApi
    {
        bool CreateClient(string config, out IntPtr clientHandle, StringBuilder errorMessage, int errorMessageSize);
        bool GetNode(string path, IntPtr clientHandle, StringBuilder json, int jsonSize, StringBuilder errorMessage, int errorMessageSize);
        bool QueryNode(string path, IntPtr clientHandle, StringBuilder json, int jsonSize, StringBuilder errorMessage, int errorMessageSize);
        bool GetSchema(string path, IntPtr clientHandle, SchemaType schemaType, StringBuilder json, int jsonSize, StringBuilder errorMessage, int errorMessageSize);
        bool ExecuteCommand(string path, string commandJson, IntPtr clientHandle, StringBuilder json, int jsonSize, StringBuilder errorMessage, int errorMessageSize);
    }

    public class IntelIpfApiInvoker : IIntelIpfApi
    {
        private static Exception NoLibrary() => new DllNotFoundException("The Intel IPF client library is not on this machine");

        public IntelIpfApiInvoker(IDtpLog log, bool useInternalLogger = true) { Log = log; UseInternalLogger = useInternalLogger; }

        public IDtpLog Log { get; }
        public bool UseInternalLogger { get; }

        public bool CreateClient(string config, out IntPtr clientHandle, StringBuilder errorMessage, int errorMessageSize) => throw NoLibrary();
        public bool GetNode(string path, IntPtr clientHandle, StringBuilder json, int jsonSize, StringBuilder errorMessage, int errorMessageSize) => throw NoLibrary();
        public bool QueryNode(string path, IntPtr clientHandle, StringBuilder json, int jsonSize, StringBuilder errorMessage, int errorMessageSize) => throw NoLibrary();
        public bool GetSchema(string path, IntPtr clientHandle, SchemaType schemaType, StringBuilder json, int jsonSize, StringBuilder errorMessage, int errorMessageSize) => throw NoLibrary();
        public bool ExecuteCommand(string path, string commandJson, IntPtr clientHandle, StringBuilder json, int jsonSize, StringBuilder errorMessage, int errorMessageSize) => throw NoLibrary();
    }
}
