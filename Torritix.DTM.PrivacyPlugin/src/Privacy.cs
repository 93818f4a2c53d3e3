/*
 * Replaces personal values in outgoing transmission payloads with one-way hashes before they leave
 * the agent. AnonymizeAsync walks the payload units of a TransmissionDataUnit. It rebuilds only
 * those whose datatype id is a key of _piiDictionary, through AnonymizePayloadUnit. Each item is
 * deserialized into its protobuf message, the listed string fields are rewritten by
 * TransformPIIData and HashData, and the message is reserialized into a new item flagged as
 * anonymized. The constructor must complete first, since the hashing relies on the
 * PIITransformations instance it creates from the agent configuration.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Security;
using Torritix.DTM.PrivacyPlugin.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.DTM.PrivacyPlugin
{
    [DtpPlugin("{d0187e3d-e664-4626-8dac-795fdbba9852}", Name, Description)]
    [DtpPublisher]
    [PublishedInterface(typeof(IPrivacy), typeof(IPrivacy))]
    public class Privacy : IPrivacy
    {
        private const string Name = "DTM Privacy Plugin";
        private const string LogId = "DTM_PRIV";
        private const string Description = "Privacy Plugin to handle PII data Anonymization";
        private readonly AgentPluginInfo _pluginInfo;
        private readonly IAgent _agent;
        private readonly IDtpLog? _log;
        private readonly DebugEx _debugEx;
        /// <summary>
        /// Created once in the constructor and used by HashData for every field value.
        /// </summary>
        private PIITransformations _piiTransformations;
        /// <summary>
        /// Maps each datatype id to the protobuf field names whose string values are hashed. Keys
        /// decide which payload units get rebuilt, and the names must match descriptor field names
        /// exactly as written, casing included. The collection initializer calls Add, so listing
        /// the same datatype twice throws when the plugin is constructed.
        /// </summary>
        private Dictionary<DatatypeId, List<string>> _piiDictionary =
             new Dictionary<DatatypeId, List<string>>
             {
                 { DatatypeMetadataVault.GetDatatypeId("BluetoothStaticInfo"), new List<string> { "MacAddress" } },
                 { DatatypeMetadataVault.GetDatatypeId("WiFiConnectEvent"), new List<string> { "Ssid" } },
                 { DatatypeMetadataVault.GetDatatypeId("WirelessSecurityEvent"), new List<string> { "Ssid" } },
                 { DatatypeMetadataVault.GetDatatypeId("LANStaticData"), new List<string> { "MACAddress" } },
                 { DatatypeMetadataVault.GetDatatypeId("NetworkDynamicInfo"), new List<string> { "IPv4Address", "IPv6Address", "DHCPServer" } },
                 { DatatypeMetadataVault.GetDatatypeId("NetworkStaticInfo"), new List<string> { "MACAddress" } },
                 { DatatypeMetadataVault.GetDatatypeId("SystemInformation"), new List<string> { "Hostname", "AssetTag"} },
                 { DatatypeMetadataVault.GetDatatypeId("WLANStaticData"), new List<string> { "MACAddress" } },
                 { DatatypeMetadataVault.GetDatatypeId("WWANStaticData"), new List<string> { "IMEI_number" } },
                 { DatatypeMetadataVault.GetDatatypeId("WWANData"), new List<string> { "IMEI_number" } },
                 { DatatypeMetadataVault.GetDatatypeId("NetworkAnalysis"), new List<string> { "MAC_address", "IMEI_number" } },
                 { DatatypeMetadataVault.GetDatatypeId("BluetoothMacChangeAlert"), new List<string> { "PreviousMacAddress", "CurrentMacAddress" } },
                 { DatatypeMetadataVault.GetDatatypeId("LanMacChangeAlert"), new List<string> { "PreviousMacAddress", "CurrentMacAddress" } },
                 { DatatypeMetadataVault.GetDatatypeId("WlanMacChangeAlert"), new List<string> { "PreviousMacAddress", "CurrentMacAddress" } },
                 { DatatypeMetadataVault.GetDatatypeId("WebBrowserInfo"), new List<string> { "Settings", "Path" } },
                 { DatatypeMetadataVault.GetDatatypeId("StartupSettingInfo"), new List<string> { "Command" } },
             };
        /// <summary>
        /// Fails fast on a null agent, builds the plugin description from the class's own attribute
        /// and prepares the hashing instance from the agent's company and service names.
        /// </summary>
        public Privacy(IAgent agent)
        {
            ArgumentNullException.ThrowIfNull(agent);
            _agent = agent;
            _log = DtpLog.Create("PrivacyPlugin");
            _debugEx = new DebugEx(_log);
            // Takes the first attribute on this class that is a PluginAttribute, and throws
            // DtpException when there is none, so construction cannot finish without one.
            var assemblyPluginAttribute = this.GetType().GetCustomAttributes(false)
            .FirstOrDefault(attr => attr is PluginAttribute) as PluginAttribute ?? throw new DtpException("PluginAttribute is not applied to class"); ;

            // Get assembly metadata:
            _pluginInfo = new AgentPluginInfo()
            {
                PluginName = assemblyPluginAttribute.Name,
                PluginGuid = PluginInformation.Transmission.PrivacyPlugin.Guid,
                PluginVersion = assemblyPluginAttribute.Version,
                PluginDescription = assemblyPluginAttribute.Description,
                PluginEnabled = true,
                PluginApiVersion = Const.SdkVersionString,
            };
            _piiTransformations = PIITransformations.InitInstance(
                true,
                _agent.AgentConfig.CompanyName,
                _agent.AgentConfig.ServiceName);
        }
        /// <summary>
        /// Runs synchronously and wraps the result in a completed task. The output is a new unit
        /// with the same Id and CreationTime. Client info, configuration and both custom metadata
        /// values are carried over, and only the payload unit list is rebuilt.
        /// </summary>
        public Task<TransmissionDataUnit>
        AnonymizeAsync(TransmissionDataUnit transmissionDataUnit)
        {
            ArgumentNullException.ThrowIfNull(transmissionDataUnit);

            // Only the TransmissionData form carries payload units; any other unit is handed back
            // unchanged as the same object.
            if (transmissionDataUnit is not TransmissionDataUnit<TransmissionData> tdu)
            {
                // Cannot handle, return the original:
                return Task.FromResult(transmissionDataUnit);
            }
            List<PayloadUnit> payloadUnits = [];

            foreach (var payloadUnit in tdu.Data.PayloadUnits)
            {
                try
                {
                    // A rebuilt unit keeps the original Status but may hold fewer items, because
                    // AnonymizePayloadUnit leaves out items it cannot deserialize.
                    if (_piiDictionary.ContainsKey(payloadUnit.DatatypeId))
                    {
                        IEnumerable<DatatypeItem> items = AnonymizePayloadUnit(payloadUnit);
                        payloadUnits.Add(new PayloadUnit(payloadUnit.DatatypeId, items) { Status = payloadUnit.Status });
                    }
                    else
                    {
                        // Datatypes without PII entries are passed through by reference, not
                        // copied.
                        payloadUnits.Add(payloadUnit);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is only traced and then rethrown, so one failing unit fails
                    // the whole transmission.
                    _log?.Trace("Exception while anonymizing: " + ex.Message);
                    throw;
                }
            }
            return Task.FromResult(TransmissionDataUnit.Create(
                new TransmissionData(
                    tdu.Data.ClientInfo,
                    tdu.Data.Configuration,
                    payloadUnits,
                    tdu.Data.CustomPayloadMetadata,
                    tdu.Data.CustomApplicationMetadata
                    ),
                    transmissionDataUnit.Id,
                    transmissionDataUnit.CreationTime));
        }

        /// <summary>
        /// Returns the anonymized replacements for a unit's items. An item whose kind matches no
        /// branch, or whose deserialization yields null, is logged and left out. Any exception ends
        /// the loop, and the items built so far are returned instead of the exception propagating.
        /// </summary>
        private IEnumerable<DatatypeItem> AnonymizePayloadUnit(PayloadUnit payloadUnit)
        {
            List<DatatypeItem> items = new();
            try
            {
                _log?.Trace($"Anonymizing Payload Unit. Count: {payloadUnit.Content.Count}");
                DatatypeId dataTypeId;

                foreach (IDatatypeItem item in payloadUnit.Content)
                {
                    IMessage computedObject = null;
                    dataTypeId = payloadUnit.DatatypeId;

                    // The indexer throws for an unknown id; the caller only passes units whose id
                    // passed ContainsKey.
                    List<string> valuesToMask = _piiDictionary[dataTypeId];

                    // The datatype's category and the item's interface must agree. For example, a
                    // collection datatype whose item is not an ICollectionDatatypeItem falls
                    // through every branch and is logged as undeserializable.
                    if (DatatypeMetadataVault.IsCollectionDatatype(dataTypeId) && item is ICollectionDatatypeItem colItem)
                    {
                        // Deserialize a Collection Datatype 
                        computedObject = colItem.Deserialize(DatatypeMetadataVault.Collection.GetDatatypeType(dataTypeId));
                        if (computedObject is not null)
                        {
                            computedObject = TransformPIIData(computedObject, valuesToMask);
                            // Every metadata property of the source item is copied, and only the
                            // blob is replaced by the rewritten message. AnonymizedData marks it
                            // as transformed.
                            items.Add(new CollectionDatatypeItem()
                            {
                                ItemId = colItem.ItemId,
                                CollectionId = colItem.CollectionId,
                                Interval = colItem.Interval,
                                Timestamp = colItem.Timestamp,
                                PluginId = colItem.PluginId,
                                PluginVersion = colItem.PluginVersion,
                                SerializedBlob = computedObject.ToByteArray(),
                                AnonymizedData = true
                            });
                        }
                    }
                    else if (DatatypeMetadataVault.IsAnalysisDatatype(dataTypeId) && item is IAnalysisDatatypeItem anItem)
                    {
                        // Deserialize an Analysis Datatype 
                        computedObject = item.Deserialize(DatatypeMetadataVault.Analysis.GetDatatypeType(dataTypeId));
                        if (computedObject is not null)
                        {
                            computedObject = TransformPIIData(computedObject, valuesToMask);
                            items.Add(new AnalysisDatatypeItem()
                            {
                                AnalysisId = anItem.AnalysisId,
                                AnalysisScore = anItem.AnalysisScore,
                                AnalysisType = anItem.AnalysisType,
                                CollectionDetails = anItem.CollectionDetails,
                                FromTime = anItem.FromTime,
                                ToTime = anItem.ToTime,
                                InputQuality = anItem.InputQuality,
                                ItemId = anItem.ItemId,
                                PluginId = anItem.PluginId,
                                PluginVersion = anItem.PluginVersion,
                                Timestamp = anItem.Timestamp,
                                SerializedBlob = computedObject.ToByteArray(),
                                AnonymizedData = true,
                            });
                        }
                    }
                    else if (DatatypeMetadataVault.IsAlertDatatype(dataTypeId) && item is IAlertDatatypeItem alertItem)
                    {
                        // Deserialize an Alert Datatype 
                        computedObject = item.Deserialize(DatatypeMetadataVault.Alert.GetDatatypeType(dataTypeId));
                        if (computedObject is not null)
                        {
                            computedObject = TransformPIIData(computedObject, valuesToMask);
                            items.Add(new AlertDatatypeItem()
                            {
                                AlertId = alertItem.AlertId,
                                AlertScore = alertItem.AlertScore,
                                AlertType = alertItem.AlertType,
                                CollectionDetails = alertItem.CollectionDetails,
                                AnalysisDetails = alertItem.AnalysisDetails,
                                FromTime = alertItem.FromTime,
                                ToTime = alertItem.ToTime,
                                InputQuality = alertItem.InputQuality,
                                ItemId = alertItem.ItemId,
                                PluginId = alertItem.PluginId,
                                PluginVersion = alertItem.PluginVersion,
                                Timestamp = alertItem.Timestamp,
                                SerializedBlob = computedObject.ToByteArray(),
                                AnonymizedData = true
                            });
                        }
                    }
                    // computedObject stays null both when deserialization returns null and when no
                    // branch matched.
                    if (computedObject is null)
                    {
                        _log.Error($"{nameof(AnonymizePayloadUnit)} cannot deserialize or anonymize {dataTypeId}" +
                            $"{(item.ItemId.IsAll ? "." : $", item \"{item.ItemId}\".")}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Swallowing here keeps partial results; the outer catch in AnonymizeAsync does
                // not see these exceptions.
                _log?.Trace($"Exception while anonymizing payload for datatype \"{payloadUnit.DatatypeId}\": {ex.Message}");
            }
            return items;
        }

        /// <summary>
        /// Rewrites the message in place and returns the same instance. Fields whose value is null,
        /// empty or not a string are left as they are and traced as empty. Those include repeated
        /// and message-typed fields, since "as string" yields null for them.
        /// </summary>
        private IMessage TransformPIIData(IMessage deserializedValue, List<string> valuesToMask)
        {
            foreach (string keyName in valuesToMask)
            {
                // FindFieldByName returns null when the name is not a field of this message, so
                // every name listed in _piiDictionary must exist in the datatype's schema.
                FieldDescriptor d = deserializedValue.Descriptor.FindFieldByName(keyName);
                string existingDatatypeValue = d.Accessor.GetValue(deserializedValue) as string;
                _log?.Trace("Anonymizing DataType Name: " + d.Name);
                string transformValue;
                if (!string.IsNullOrEmpty(existingDatatypeValue))
                {
                    transformValue = HashData(existingDatatypeValue);
                    if (!string.IsNullOrEmpty(transformValue))
                    {
                        // Written only when hashing produced a non-empty string, so a field is
                        // never blanked.
                        d.Accessor.SetValue(deserializedValue, transformValue);
                        continue;
                    }
                }
                _log.Trace("Anonymizing DataType Value is empty");
            }
            return deserializedValue;
        }

        /// <summary>
        /// Tries three producers in turn and takes the first non-empty result: the OneWay PII
        /// transformation, then DeterministicGuid.Create over the input, then a SHA-1 hex digest.
        /// The result is then stripped of hyphens and lowercased.
        /// </summary>
        private string HashData(string data)
        {
            string hashedData = string.Empty;

            // Apply PIITransformationType.OneWay
            hashedData = _piiTransformations.ApplyTransformation(PIITransformationType.OneWay, data);

            _log?.Trace($"PIITransformationType.OneWay hash value: {hashedData}");

            // The GUID fallback is seeded only by the input text, so equal inputs map to equal
            // outputs across calls.
            if (string.IsNullOrEmpty(hashedData))
            {
                // Fall back to a deterministic GUID
                hashedData = DeterministicGuid.Create(Guid.Empty, data).ToString();

                _log?.Trace("DeterministicGuid hash value: " + hashedData);
            }

            if (string.IsNullOrEmpty(hashedData))
            {
                using (SHA1 sha256 = SHA1.Create())
                {
                    // SHA-1 gives 20 bytes. BitConverter renders them as 20 hex pairs joined by 19
                    // hyphens, 59 characters, and removing the hyphens leaves 40 lowercase
                    // characters.
                    hashedData = BitConverter.ToString(sha256.ComputeHash(Encoding.UTF8.GetBytes(data))).Replace("-", "").ToLower();
                    _log?.Trace("SHA-1 hash value: " + hashedData);
                }
            }
            // Ensure the transformed data is in lower case
            hashedData = hashedData.Replace("-", "").ToLower();

            // Also applied to the other producers' output. For example, a 36-character GUID string
            // with four hyphens becomes 32 lowercase hex characters.
            _log?.Trace($"Anonymized Data Value: {hashedData}");
            return hashedData;
        }

        /// <summary>
        /// Returns the same instance built in the constructor on every call.
        /// </summary>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            return _pluginInfo;
        }

        /// <summary>
        /// Start and stop hold no work of their own; they only record entry and exit through
        /// DebugEx.
        /// </summary>
        public void OnStartPlugin()
        {
            using (_debugEx.TraceEntryAndExit(nameof(Privacy) + "." + nameof(OnStartPlugin)))
            {
            }
        }

        public void OnStopPlugin()
        {
            using (_debugEx.TraceEntryAndExit(nameof(Privacy) + "." + nameof(OnStopPlugin)))
            {
            }
        }
    }
}
