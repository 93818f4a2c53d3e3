/*
 * Works out which datatypes a scheduled action covers and returns them as a set of action
 * elements. It reads schedules from the default configuration profile and turns datatype names
 * into ids through the metadata collection for that datatype family. Run actions compare each
 * datatype's schedule text with the action time here and tag each element with that family's
 * manager client app id. Transmit actions pass the time to the profile enumeration, tag elements
 * with the transmission manager id and also return a parsed priority. Both paths gather results
 * through local callbacks that the profile calls once per configured datatype.
 */
using Torritix.DTM.Orchestration.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.DTM.Orchestration
{
    internal class ActionListRetriever : DebugExProperty, IActionListRetriever
    {
        /// <summary>
        /// These client app ids are stamped on the returned elements: each run action uses its own
        /// manager's id, and every transmit action uses the transmission id.
        /// </summary>
        private static readonly ClientAppId TransmissionManagerClientAppId = new ClientAppId("{11f16b1d-d979-490c-9f0b-a118d6b58017}");
        private static readonly ClientAppId CollectionManagerClientAppId = new ClientAppId("{08343D8F-1CAB-44A5-AE7C-2202DAB86AEB}");
        private static readonly ClientAppId AnalysisManagerClientAppId = new ClientAppId("{c0196f8a-2a57-486d-a829-3f33eb998cab}");
        private static readonly ClientAppId AlertManagerClientAppId = new ClientAppId("{ef49f010-23d3-4ce6-9cfc-2921c82b8500}");

        private readonly IDtpLog _log;
        private readonly DefaultConfigurationProfile _defaultConfigurationProfile;

        public ActionListRetriever(IDtpLog log) : base(log)
        {
            _log = log;
            // One profile is built per retriever and shared by both schedule paths.
            _defaultConfigurationProfile = new DefaultConfigurationProfile(_log);
        }

        public async Task<(IEnumerable<ActionElement>, ActionPriority?)> RetrieveAsync(ActionType actionType, ActionTime actionTime, CancellationToken ct)
        {
            // Any exception, whether from validation, a profile read or a repeated datatype, is
            // logged with the action type and time, then rethrown.
            try
            {
                EnumValidator.Validate(actionType);

                // Run actions always return a null priority. Analyses and computed alerts read the
                // same Analytics DefaultComputationSchedule property but use different metadata
                // and client ids.
                return actionType switch
                {
                    ActionType.RunCollections => (await GetScheduleAsync(DatatypeMetadataVault.Collection, actionTime, "Instrumentation", "DefaultCollectionSchedule", CollectionManagerClientAppId, ct).ConfigureAwait(false), default),
                    ActionType.RunAnalyses => (await GetScheduleAsync(DatatypeMetadataVault.Analysis, actionTime, "Analytics", "DefaultComputationSchedule", AnalysisManagerClientAppId, ct).ConfigureAwait(false), default),
                    ActionType.RunComputedAlerts => (await GetScheduleAsync(DatatypeMetadataVault.Alert, actionTime, "Analytics", "DefaultComputationSchedule", AlertManagerClientAppId, ct).ConfigureAwait(false), default),
                    ActionType.TransmitCollections => await GetTransmissionScheduleAsync(DatatypeMetadataVault.Collection, actionTime, "CollectionDatatypes", ct).ConfigureAwait(false),
                    ActionType.TransmitAnalyses => await GetTransmissionScheduleAsync(DatatypeMetadataVault.Analysis, actionTime, "AnalysisDatatypes", ct).ConfigureAwait(false),
                    ActionType.TransmitComputedAlerts => await GetTransmissionScheduleAsync(DatatypeMetadataVault.Alert, actionTime, "ComputedAlertDatatypes", ct).ConfigureAwait(false),
                    ActionType.TransmitRealtimeAlerts => await GetTransmissionScheduleAsync(DatatypeMetadataVault.Alert, actionTime, "RealtimeAlertDatatypes", ct).ConfigureAwait(false),
                    _ => throw new InvalidOperationException(),
                };
            }
            catch (Exception ex)
            {
                _log.Error(ex, $"Error retrieving the information for the {actionType} action type at {actionTime}.");
                throw;
            }
        }

        private async Task<IEnumerable<ActionElement>> GetScheduleAsync<TMetadata>(IDatatypeMetadataCollection<TMetadata> metadata, ActionTime actionTime, string datatypesSectionParent, string schedulePropertyName, ClientAppId clientAppId, CancellationToken ct)
            where TMetadata : IDatatypeMetadata
        {
            // A set is used so that Add returning false shows a datatype was configured twice.
            var elementsResult = new HashSet<ActionElement>();
            var actionTimeText = actionTime.ToString();
            var clientAppIds = new[] { clientAppId };

            // The match ignores case, so schedule text that differs from the action time's name
            // only in letter case still selects the datatype.
            async Task datatypeScheduleHandler(string datatypeName, string profileActionTime, CancellationToken ct)
            {
                if (string.Equals(profileActionTime, actionTimeText, StringComparison.OrdinalIgnoreCase))
                {
                    var datatypeId = metadata.GetDatatypeId(datatypeName);

                    // A default id means the name is not in this family's metadata. It is logged
                    // only when the vault rejects the name outright, so a valid datatype of
                    // another family is skipped silently.
                    if (datatypeId == default)
                    {
                        if (!DatatypeMetadataVault.IsValid(datatypeName))
                        {
                            _log.Error($"Skipping the invalid {datatypeName} datatype under {datatypesSectionParent}");
                        }
                    }
                    else if (!elementsResult.Add(new ActionElement(clientAppIds, datatypeId)))
                    {
                        // A repeat throws instead of being skipped, which aborts the whole
                        // retrieval through the catch in RetrieveAsync.
                        throw new DtpException($"Repeated {datatypeName} with the same {clientAppIds} ClientAppId under {datatypesSectionParent}");
                    }
                }

                await Task.CompletedTask.ConfigureAwait(false);
            }

            await _defaultConfigurationProfile.EnumerateScheduleAsync(datatypesSectionParent, schedulePropertyName, datatypeScheduleHandler, ct).ConfigureAwait(false);

            return elementsResult;
        }

        private async Task<(IEnumerable<ActionElement> actions, ActionPriority? priority)> GetTransmissionScheduleAsync<TMetadata>(IDatatypeMetadataCollection<TMetadata> metadata, ActionTime actionTime, string datatypeSectionName, CancellationToken ct)
            where TMetadata : IDatatypeMetadata
        {
            var elementsResult = new HashSet<ActionElement>();
            var actionTimeText = actionTime.ToString();
            // Captured and updated by the callback, then returned with the set.
            ActionPriority priorityResult = default;
            var clientAppIds = new[] { TransmissionManagerClientAppId };

            // The profile has already filtered by actionTimeText. The callback's bool decides
            // whether enumeration continues.
            async Task<bool> datatypeScheduleHandler(string priority, string datatypeName, CancellationToken ct)
            {
                await Task.CompletedTask.ConfigureAwait(false);

                if (metadata.GetDatatypeId(datatypeName) is not DatatypeId datatypeId)
                {
                    _log.Warning($"Skipping the {datatypeName} datatype as it should not be under {datatypeSectionName}");
                    return true; // true because we don't want to stop the enumeration, just skip this datatype
                }
                else
                {
                    // The priority is parsed only while it still holds the enum default. In
                    // practice it comes from the first resolvable datatype, and later priority
                    // strings are ignored unless that parse yielded the default value.
                    if (priorityResult == default && !Enum.TryParse(priority, out priorityResult))
                    {
                        _log.Error($"Invalid {priority} schedule priority");
                        return false; //false here we want to abort the configuration
                    }
                    else if (!elementsResult.Add(new(clientAppIds, datatypeId)))
                    {
                        // Unlike the run path, a repeated datatype here only produces a warning.
                        _log.Warning($"Skipping the repeated instance of {datatypeName} datatype  in {datatypeSectionName}:Datatypes");
                        return true;
                    }
                }

                return true;
            }

            await _defaultConfigurationProfile.EnumerateTransmissionScheduleAsync(metadata, actionTimeText, datatypeSectionName, datatypeScheduleHandler, ct).ConfigureAwait(false);

            // The priority is never null here. If nothing matched, it carries the enum default.
            return (elementsResult, priorityResult);
        }
    }
}
