using Newtonsoft.Json;
using System;
using System.Text;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Wraps one native client handle created at construction; each call allocates fresh buffers,
    /// and any native failure surfaces as an exception carrying the native error text.
    /// </summary>
    public class IntelIpfClient : IIntelIpfClient
    {
        //The maximum size of the JSON data
        private const int MaxJsonSize = 65536;

        //The maximum size of the error message
        private const int MaxErrorMessageSize = 1024;

        //The API object to use
        private readonly IIntelIpfApi _api;

        //The handle to the client
        private readonly IntPtr _clientHandle;

        /// <summary>
        /// Static, so construction is serialized across every instance; the query methods take no
        /// lock.
        /// </summary>
        private static Object _lock = new object();

        /// <summary>
        /// Constructor of IntelIpfClient
        /// </summary>
        /// <param name="log">Log handler</param>
        public IntelIpfClient(IDtpLog log, string config)
        {
            lock (_lock)
            {
                // Capacity is passed alongside as the buffer limit, so the native side is told it
                // may write at most MaxErrorMessageSize characters.
                StringBuilder errorMessage = new StringBuilder(MaxErrorMessageSize);
                _api = new IntelIpfApiInvoker(log, false);
                // A true result alone is not enough; the handle is checked separately below.
                if (!_api.CreateClient(config, out _clientHandle, errorMessage, MaxErrorMessageSize))
                {
                    throw new Exception($"failed to create IPF client: {errorMessage}");
                }

                // A zero handle with a success result would make every later call use an invalid
                // client, so it is rejected here.
                if (_clientHandle == IntPtr.Zero)
                {
                    throw new Exception($"invalid handle returned from IPF: {_clientHandle}");
                }
            }
        }

        /// <summary>
        /// Gets the IPF data for the specified path and returns it as a JSON string.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public string GetNode(string path)
        {
            // Replies are bounded by MaxJsonSize (65536) characters; the returned string is
            // whatever the native call wrote into this buffer.
            StringBuilder json = new StringBuilder(MaxJsonSize);
            StringBuilder errorMessage = new StringBuilder(MaxErrorMessageSize);
            if (!_api.GetNode(path, _clientHandle, json, MaxJsonSize, errorMessage, MaxErrorMessageSize))
            {
                throw new Exception($"failed to get node from IPF: {errorMessage}");
            }

            return json.ToString();
        }

        /// <summary>
        /// Queries IPF for the specified path and returns the result as a JSON string.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public string QueryNode(string path)
        {
            StringBuilder json = new StringBuilder(MaxJsonSize);
            StringBuilder errorMessage = new StringBuilder(MaxErrorMessageSize);

            // Same buffer contract as GetNode; only the native entry point differs.
            if (!_api.QueryNode(path, _clientHandle, json, MaxJsonSize, errorMessage, MaxErrorMessageSize))
            {
                throw new Exception($"failed to query node from IPF: {errorMessage}");
            }

            return json.ToString();
        }

        /// <summary>
        /// Retrieves the schema information from IPF for a specified path and schema type
        /// </summary>
        /// <param name="path"></param>
        /// <param name="schemaType"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public string GetSchema(string path, SchemaType schemaType)
        {
            StringBuilder json = new StringBuilder(MaxJsonSize);
            StringBuilder errorMessage = new StringBuilder(MaxErrorMessageSize);

            // schemaType is forwarded unchanged to select which schema the native side returns.
            if (!_api.GetSchema(path, _clientHandle, schemaType, json, MaxJsonSize, errorMessage, MaxErrorMessageSize))
            {
                throw new Exception($"failed to get schema from IPF: {errorMessage}");
            }

            return json.ToString();
        }

        /// <summary>
        /// Executes the command on IPF.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public string ExecuteCommand(string path, object command)
        {
            string commandJson;
            // A null command is rejected before any buffers are allocated or the native side is
            // called.
            if (command != null)
            {
                // The command crosses the boundary as JSON text produced by Newtonsoft default
                // settings.
                commandJson = JsonConvert.SerializeObject(command);
            }
            else
            {
                throw new ArgumentNullException(nameof(command));
            }

            StringBuilder json = new StringBuilder(MaxJsonSize);
            StringBuilder errorMessage = new StringBuilder(MaxErrorMessageSize);
            if (!_api.ExecuteCommand(path, commandJson, _clientHandle, json, MaxJsonSize, errorMessage, MaxErrorMessageSize))
            {
                throw new Exception($"failed to execute command to IPF: {errorMessage}");
            }

            return json.ToString();
        }
    }
}
