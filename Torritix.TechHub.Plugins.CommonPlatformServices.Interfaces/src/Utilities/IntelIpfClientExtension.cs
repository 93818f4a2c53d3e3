using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Numerics;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// This is an extension class to derive from <see
    /// cref="Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces.IIntelIpfClient"/>. It provides a set of tools
    /// helping to comprehend and deserialize JSON strings read from IPF data structures. The design concept is to group
    /// tasks in two layers:
    /// - Providing impacts in an extension method, for example read a JSON value pointed by a given IPF domain
    /// - Deserializing JSON into user defined type instances across multiple domains
    /// The issues we wanted to address:
    /// - Reduce reduntant work, as IPF APIs are not fully functional in old and new systems.
    /// - Simpfy and unify deserialization. Since IPF data are represented in JSON, we utilize Newtonsoft.Json.Linq to
    ///   parse and deserialize data. This needs special attention to create the mapping between data types. This
    ///   extension class helps this job.
    /// </summary>
    public static class IntelIpfClientExtension
    {
        /// <summary>
        /// Maps the type names returned in IPF property listings to IpfPropertyType, ignoring case;
        /// any name not in this table is treated as NotClassified.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, IpfPropertyType> _ipfPropertyStringMap = new Dictionary<string, IpfPropertyType>(StringComparer.OrdinalIgnoreCase)
        {
            { "null",    IpfPropertyType.Null },
            { "object",  IpfPropertyType.Object },
            { "string",  IpfPropertyType.String },
            { "number",  IpfPropertyType.Number },
            { "array",   IpfPropertyType.Array },
            { "boolean", IpfPropertyType.Boolean},
        };

        /// <summary>
        /// Get IPF node properties.
        /// Properties are keys or names that referred in unique domain string and the value of a node.
        /// For example:
        /// ipf.SetAttribute('BSPInfo.Legacy.Ver1', '0.0.1');
        /// ipf.SetAttribute('BSPInfo.Legacy.Ver2', '1.0.0');
        /// ipf.SetAttribute('BSPInfo.Legacy.Ver3', '1.1.0');
        /// ipf.SetAttribute('BSPInfo.Legacy.Ver4', '1.1.0');
        /// GetProperties('BSPInfo.Legacy') will return a dictionary with these properties:
        /// {
        ///   "Ver1", IpfPropertyType.String,
        ///   "Ver2", IpfPropertyType.String,
        ///   "Ver3", IpfPropertyType.String,
        ///   "Ver4", IpfPropertyType.String,
        /// }
        /// </summary>
        /// <param name="domain">identifier pointing to IPF node</param>
        /// <param name="log">logger</param>
        /// <returns>a hash table with key referring to all properities and associated with their types</returns>
        public static Dictionary<string, IpfPropertyType>? GetProperties(this IIntelIpfClient ipfClient, string domain, bool noThrow = true, IDtpLog? log = null)
        {
            // Shared error path for this method: it logs only when a logger is given, then returns
            // null.
            Dictionary<string, IpfPropertyType>? ReturnNullAndLogError(string err)
            {
                log?.Error(err);
                return null;
            }

            if (ipfClient == null)
            {
                var err = $"failed to get properties of node at domain '{domain}' due to IPF client instance is not available";
                // With noThrow false, every failure is raised as an exception; otherwise it is
                // logged and the method returns null.
                if (!noThrow) { throw new ArgumentNullException(err); }
                return ReturnNullAndLogError(err);
            }

            string ipfJsonString;
            try
            {
                ipfJsonString = ipfClient.QueryNode(domain);
                // A blank reply is turned into an exception so that it takes the same error path
                // as a failed query.
                if (string.IsNullOrWhiteSpace(ipfJsonString)) { throw new Exception("the return string is null, empty or space"); }
            }
            catch (Exception e)
            {
                var err = $"failed to read IPF properties at domain '{domain}': {e.Message}";
                if (!noThrow) { throw new ArgumentException(err); }
                return ReturnNullAndLogError(err);
            }

            JArray ipfPropertyJsonArray;
            try
            {
                // The reply must be a JSON array whose items each look like {"name":"type"}; any
                // other top-level token is rejected.
                ipfPropertyJsonArray = (JToken.Parse(ipfJsonString) as JArray) ?? throw new Exception($"the JSON string is not an array: '{ipfJsonString}'");
            }
            catch (Exception e)
            {
                var err = $"failed to deserialize JSON into IPF properties at domain '{domain}': {e.Message}";
                if (!noThrow) { throw new ArgumentException(err, e); }
                return ReturnNullAndLogError(err);
            }

            var ipfPropertyDict = new Dictionary<string, IpfPropertyType>();
            int i = 0;
            try
            {
                // Switch from using IntelIpfClient.GetChildKeys to IIntelIpfClient.QueryNode. the
                // reason is the Intel BSP design flaw cannot be circumvented by using the existing IIntelIpfClient
                // API. Furthermore, we encounted another problem: key names of child nodes can be different from
                // values in some nodes (see another case of 'IPMI.PSUM_REDUNDANCY_STATE' which has a decimal
                // number as key name while it really means 'PSUM_REDUNDANCY_STATE.TEX_OK').
                // Query.Node is the only API that can be used to read IPF nodes directly. however, it returns a
                // JSON string that undermines a bit of API design philosophy of IntelIpfClient. Thus, we
                // create our own extension function to build compatilabities.
                foreach (JToken ipfPropertyJson in ipfPropertyJsonArray)
                {
                    // Each item must be an object with exactly one property whose value is a
                    // string naming the type; anything else fails the whole listing.
                    if (ipfPropertyJson is not JObject ipfPropertyObj  ||
                        ipfPropertyObj.Properties().Count() != 1       ||
                        ipfPropertyObj.Properties().First() is not JProperty ipfProperty ||
                        ipfProperty.Value is not JValue  ipfPropertyValue ||
                        ipfPropertyValue.Value is not string ipfPropertyTypeName)
                    {
                        throw new Exception($"JSON element at index {i} is invalid");
                    }

                    if (!_ipfPropertyStringMap.TryGetValue(ipfPropertyTypeName, out var ipfPropertyType))
                    {
                        ipfPropertyType = IpfPropertyType.NotClassified;
                    }

                    // A repeated property name aborts the listing rather than overwriting the
                    // earlier entry.
                    if (!ipfPropertyDict.TryAdd(ipfProperty.Name, ipfPropertyType))
                    {
                        throw new Exception($"property name at index {i} is duplicated: '{ipfProperty.Name}'");
                    }

                    if (ipfPropertyType == IpfPropertyType.Object)
                    {
                        // We encountered a design flaw of the Intel BSP for some nodes. The ipf.GetChildKeys() only
                        // returns key names of top-layer child nodes and it never returns additional layers no matter
                        // how many layers under the end point of domain requested. The same issue applies to the
                        // IntelWmiClient.GetKeys() method.
                        // We chose simple approach to emit a recursion to expand deeper layers of nodes based on the
                        // information from the JSON array.
                        var childDict = GetProperties(ipfClient, $"{domain}.{ipfProperty.Name}", noThrow, log);
                        if (childDict is not null)
                        {
                            foreach (var (childName, childType) in childDict)
                            {
                                // Child names are prefixed with their parent, e.g. "A" holding "B"
                                // becomes "A.B". Add throws if that key already exists, and that
                                // failure is handled by the catch below.
                                ipfPropertyDict.Add($"{ipfProperty.Name}.{childName}", childType);
                            }
                        }
                    }

                    // i counts items only for error messages and increases only after an item is
                    // fully handled.
                    i++;
                }

                return ipfPropertyDict;
            }
            catch (Exception e)
            {
                var err = $"failed to interpret JSON array into IPF properties: {e.Message}";
                if (!noThrow) { throw new ArgumentException(err, e); }
                return ReturnNullAndLogError(err);
            }
        }

        /// <summary>
        /// Returns object so the callers can cast the null to the type they need with as or (T?).
        /// </summary>
        private static object? ReturnNullAndLogError(IDtpLog log, string err)
        {
            log?.Error(err);
            return null;
        }

        /// <summary>
        /// Get IPF node JSON tree from the domain.
        /// </summary>
        /// <param name="ipfClient"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        public static JToken? GetValueInJson(this IIntelIpfClient ipfClient, string domain, bool noThrow = true, IDtpLog? log = null)
        {
            if (ipfClient == null)
            {
                string err = $"failed to read IPF data at domain '{domain}' due to the client instance is not available";
                if (!noThrow) { throw new ArgumentNullException(err); }
                return ReturnNullAndLogError(log, err) as JToken;
            }

            string jsonString;
            try
            {
                // GetNode returns the node's value as JSON text, unlike QueryNode, which lists
                // child property types.
                jsonString = ipfClient.GetNode(domain);
                if (string.IsNullOrWhiteSpace(jsonString)) { throw new Exception("the return data is null, empty or space"); }
            }
            catch (Exception e)
            {
                var err = $"failed to read IPF data at domain '{domain}': {e.Message}";
                if (!noThrow) { throw new ArgumentException(err); }
                return ReturnNullAndLogError(log, err) as JToken;
            }

            try
            {
                return JToken.Parse(jsonString);
            }
            catch (Exception e)
            {
                var err = $"failed to deserialize JSON into IPF data at domain '{domain}': {e.Message}";
                if (!noThrow) { throw new Exception(err, e); }
                return ReturnNullAndLogError(log, err) as JToken;
            }
        }

        /// <summary>
        /// Get string type value from IPF node.
        /// </summary>
        /// <param name="ipfClient"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        public static string? GetString(this IIntelIpfClient ipfClient, string domain, bool noThrow = true, IDtpLog? log = null)
        {
            // When the read fails under noThrow, the null JToken flows into AsString, which also
            // returns null.
            return ipfClient.GetValueInJson(domain, noThrow, log).AsString(noThrow, log, $"failed to read string at domain '{domain}'");
        }

        /// <summary>
        /// Get a user defined type value from IPF node.
        /// </summary>
        /// <param name="ipfClient"></param>
        /// <param name="domain"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T? GetValue<T>(this IIntelIpfClient ipfClient, string domain, bool noThrow = true, IDtpLog? log = null)
            where T : struct
        {
            return ipfClient.GetValueInJson(domain, noThrow, log).AsType<T>(noThrow, log, $"failed to read data at domain '{domain}'");
        }

        /// <summary>
        /// Get array type value from IPF node.
        /// </summary>
        /// <param name="ipfClient"></param>
        /// <param name="domain"></param>
        /// <param name="noThrow"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public static JToken[]? GetArray(this IIntelIpfClient ipfClient, string domain, bool noThrow = true, IDtpLog? log = null)
        {
            return ipfClient.GetValueInJson(domain, noThrow, log).AsArray(noThrow, log, $"failed to read array at domain '{domain}'");
        }

        /// <summary>
        /// Get string from JSON.
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static string? AsString(this JToken? json, bool noThrow = true, IDtpLog? log = null, string? errSubject = null)
        {
            // The prefix is built so the message reads "<caller subject>: failed to get string
            // from JSON".
            errSubject = (errSubject != null ? $"{errSubject}: " : "") + $"failed to get string from JSON";

            // treat null as a special case
            if (json == null) { return null; }

            switch (json)
            {
                case JValue jsonValue:
                    try
                    {
                        // The cast succeeds only when the underlying value is already a string or
                        // null; a JSON number fails here and takes the error path.
                        return (string?) jsonValue.Value;
                    }
                    catch (Exception e)
                    {
                        var err = $"{errSubject}: cannot be converted into string type: {e.Message}";
                        if (!noThrow) { throw new ArgumentException(err); }
                        return ReturnNullAndLogError(log, err) as string;
                    }
                default:
                    var notValueErr = $"{errSubject}: not an JSON value but {json.GetType()}: {json}";
                    if (!noThrow) { throw new ArgumentException(notValueErr); }
                    return ReturnNullAndLogError(log, notValueErr) as string;
            }
        }

        /// <summary>
        /// The primitive types AsType&lt;T&gt; can convert to; any other struct is rejected before
        /// conversion is attempted.
        /// </summary>
        private static HashSet<Type> _supportedPrimitiveValueTypes = new HashSet<Type>
        {
            typeof(Boolean),
            typeof(Decimal),
            typeof(Char),
            typeof(SByte), 
            typeof(Int32), 
            typeof(Int16), 
            typeof(Int64), 
            typeof(Byte),
            typeof(UInt32),
            typeof(UInt16), 
            typeof(UInt64),
            typeof(Single),
            typeof(Double),
        };

        public static T? AsType<T>(this JToken? json, bool noThrow = true, IDtpLog? log = null, string? errSubject = null)
            where T : struct
        {
            errSubject = (errSubject != null ? $"{errSubject}: " : "") + $"failed to get {typeof(T)} from JSON";

            var type = typeof(T);
            // The supported-type check runs before the null check, so an unsupported T is reported
            // even when the JSON is missing.
            if (!_supportedPrimitiveValueTypes.Contains(type))
            {
                var err = $"{errSubject}: {type} type is not supported";
                if (!noThrow) { throw new ArgumentException(err); }
                return (T?) ReturnNullAndLogError(log, err);
            }

            // treat null as a special case
            if (json == null) { return null; }

            switch (json)
            {
                case JValue jsonValue:
                    try
                    {
                        // InvariantCulture keeps string conversion independent of locale, e.g.
                        // "1.5" always parses with a dot. A JSON null reaching ChangeType for a
                        // value type throws and takes the error path.
                        return (T) Convert.ChangeType(jsonValue.Value, type, CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        var err = $"{errSubject}: cannot be converted into {type} type: {e.Message}";
                        if (!noThrow) { throw new ArgumentException(err); }
                        return (T?) ReturnNullAndLogError(log, err);
                    }
                default:
                    var notValueErr = $"{errSubject}: not an JSON value but {json.GetType()}: {json}";
                    if (!noThrow) { throw new ArgumentException(notValueErr); }
                    return (T?) ReturnNullAndLogError(log, notValueErr);
            }
        }

        /// <summary>
        /// Get an JSON array as an array.
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static JToken?[]? AsArray(this JToken? json, bool noThrow = true, IDtpLog? log = null, string? errSubject = null)
        {
            // treat null as a special case
            if (json == null) { return null; }

            // The result is a shallow copy of the element list; the tokens themselves are shared
            // with the source array.
            if (json is JArray jsonArray) { return jsonArray.ToArray(); }

            errSubject = (errSubject != null ? $"{errSubject}: " : "") + $"failed to get array from JSON";
            var err = $"{errSubject}: not an JSON array but {json.GetType()}: {json}";
            if (!noThrow) { throw new ArgumentException(err); }
            return ReturnNullAndLogError(log, err) as JToken[];
        }

        /// <summary>
        /// Get the value of a field from a JSON object.
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static JToken? GetProperty(this JToken json, string fieldName, bool noThrow = true, IDtpLog? log = null)
        {
            string errDescription = $"failed to read field value '{fieldName}'";

            // Only single-level names are looked up, so "a.b" is refused instead of being read as
            // a path.
            if (fieldName.Contains('.'))
            {
                string nestedErrDescription = $"{errDescription}: nested field is not supported";
                if (!noThrow) { throw new NotSupportedException(nestedErrDescription); }
                return ReturnNullAndLogError(log, nestedErrDescription) as JToken;
            }

            switch (json)
            {
                case JObject jsonObject:
                    // JObject.TryGetValue(string, out) matches the name exactly, including case.
                    if (!jsonObject.TryGetValue(fieldName, out var fieldValue))
                    {
                        string missingErrDescription = $"{errDescription}: the field does not exist";
                        if (!noThrow) { throw new ArgumentException(missingErrDescription); }
                        return ReturnNullAndLogError(log, missingErrDescription) as JToken;
                    }

                    return fieldValue;

                default:
                    string notObjectErrDescription = $"{errDescription}: not an JSON object but {json.GetType()}: {json}";
                    if (!noThrow) { throw new ArgumentException(notObjectErrDescription); }
                    return ReturnNullAndLogError(log, notObjectErrDescription) as JToken;
            }
        }

        /// <summary>
        /// True only when the last dotted segment is listed under its parent and its type is not
        /// Null, e.g. "A.B.C" checks "C" among the properties of "A.B".
        /// </summary>
        public static bool ValidateNamespace(this IIntelIpfClient ipfClient, string name, IDtpLog? log = null)
        {
            string? propName;
            string? parentNamespace;
            Dictionary<string, IpfPropertyType>? props;

            try
            {
                // find the dot separator to separate the parent namespace and the name of the property
                int index = name.LastIndexOf('.');
                // A name with no dot has no parent to list, so it is reported as malformed.
                if (index == -1) { throw new Exception($"no sub-namespace is found"); }

                // extract each part
                propName = name.Substring(index + 1);
                parentNamespace = name.Substring(0, index);
            }
            catch (Exception e)
            {
                log?.Error(e, $"malformed namespace string to validate {name}");
                return false;
            }

            // list properties
            props = ipfClient.GetProperties(parentNamespace, true, log);
            if (props == null || !props.TryGetValue(propName, out var type))
            {
                log?.Error($"invalid namespace {name}");
                return false;
            }

            if (type == IpfPropertyType.Null)
            {
                log?.Error($"{name} existed but it does not have value on this platform");
                return false;
            }

            return true;
        }
    }
}
