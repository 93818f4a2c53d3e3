/*
 * Turns power-management trace events from a system-notification plugin into collectable datatype
 * items for three kinds of data: modern standby sessions, sleep study top offenders and energy
 * estimation. Each event callback converts its trace event into a protobuf-backed item, puts it in
 * that datatype's queue under a lock, and raises a value-changed notification. The matching
 * collection method then drains that queue and returns everything buffered since the last call.
 * OnStart must succeed first: it checks modern standby support, finds the notification plugin and
 * creates the three listeners. Two listeners start at once, while the energy estimation listener
 * runs only between its Activate and Deactivate calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Google.Protobuf.WellKnownTypes;
using Duration = Google.Protobuf.WellKnownTypes.Duration;

namespace Torritix.TechHub.Plugins
{
    using Torritix.Client.Framework.Common.Annotations;

    [DtpPlugin("{8f2856f0-aed5-4b3b-b2b1-366bf6e9bd06}", Name, Description)]
    [PluginRequires(Id = "{b06f1a67-adc4-44e2-9cb8-d178e3d5f0c5}", Version = "3.5.13.8973")]
    public class ModernStandbyPlugin : BaseCollectorPlugin
    {
        private const string Id = "{8f2856f0-aed5-4b3b-b2b1-366bf6e9bd06}";
        private const string Name = "Modern Standby Collector Plugin";
        private const string LogId = "MdrnStby";
        private const string Description = "Collect the information of Modern Standby event tracing";

        private readonly ItemId _etwEnergyEstimationItemId = new("EtwEnergyEstimation");
        /// <summary>
        /// Each queue is filled by its event callback and emptied by its collection method, and
        /// both sides lock the queue object itself, so items are neither lost nor returned twice.
        /// </summary>
        private readonly Queue<CollectionDatatypeItem<EtwEnergyEstimationData>> _etwE3EventQueue = new();
        private readonly ItemId _modernStandbyItemId = new("ModernStandby");
        private readonly Queue<CollectionDatatypeItem<ModernStandbyData>> _modernStandbyEventQueue = new();
        private readonly ItemId _sleepStudyItemId = new("SleepStudy");
        private readonly Queue<CollectionDatatypeItem<SleepStudyData>> _sleepStudyEventQueue = new();

        /// <summary>
        /// Only the log id goes to the base class; the agent argument is not kept here, and OnStart
        /// reads _agent from the base instead.
        /// </summary>
        public ModernStandbyPlugin(IAgent agent)
            : base(LogId)
        {
        }

        /// <summary>
        /// These fields stay null until OnStart gets far enough to create them, which is why every
        /// later use goes through the null-conditional operator.
        /// </summary>
        private IEventListener _modernStandbyEventListener;
        private IEventListener _sleepStudyEventListener;
        private IEventListener _etwE3EventListener;
        private ISystemNotificationSupport _sns;

        /// <summary>
        ///     Process E3 ETW data from SystemNotification plugin
        /// </summary>
        private void OnEnergyEstimationEvent(EnergyEstimationTraceEvent etwData)
        {
            // A null event is logged and dropped, so nothing is queued and no change notification
            // is raised.
            if (etwData is null)
            {
                _log.Debug("No valid Data for E3 data from ETW, do nothing");
                return;
            }


            // Event times are converted to UTC before becoming protobuf timestamps, and the item's
            // own timestamp comes from the event's OccurrenceTime.
            CollectionDatatypeItem<EtwEnergyEstimationData> item = new(
                new EtwEnergyEstimationData()
                {
                    AppName = etwData.AppName,
                    EventTime = etwData.EventTime.ToUniversalTime().ToTimestamp(),
                    CpuEnergy = etwData.CpuEnergy,
                    SocEnergy = etwData.SocEnergy,
                    DisplayEnergy = etwData.DisplayEnergy,
                    DiskEnergy = etwData.DiskEnergy,
                    NetworkEnergy = etwData.NetworkEnergy,
                    MbbEnergy = etwData.MbbEnergy
                },
                _etwEnergyEstimationItemId,
                etwData.OccurrenceTime);
            lock (_etwE3EventQueue)
            {
                _etwE3EventQueue.Enqueue(item);
            }

            // The datatype id is read from the metadata of a new, empty instance, because the
            // notification needs the type's id, not the data.
            OnDatatypeValueChanged(new DatatypeValueChangedArg(item.Timestamp,
                new EtwEnergyEstimationData().Metadata.DatatypeId,
                item.ItemId));
        }

        /// <summary>
        /// Filled from a system global property; CheckModernStandbyApplicability may overwrite it
        /// with a directly detected value when it is false.
        /// </summary>
        [SystemGlobal(GlobalProperty.MsbAcpiEnabled)]
        private bool MsbAcpiEnabled { get; set; }

        [Activate(typeof(EtwEnergyEstimationData))]
        private void ActivateCollectEnergyEstimation(CancellationToken ct)
        {
            // Starts the listener that OnStart created but did not run; if OnStart failed before
            // creating it, activation does nothing.
            _etwE3EventListener?.RunAsync();
        }

        [Deactivate(typeof(EtwEnergyEstimationData))]
        private void DeactivateCollectEnergyEstimation(CancellationToken _)
        {
            _etwE3EventListener?.Stop();
        }

        /// <summary>
        ///     Process E3 data from ETW
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        [CollectionMethod]
        private List<CollectionDatatypeItem<EtwEnergyEstimationData>> CollectEnergyEstimationFromEtw(ItemId itemId, CancellationToken ct)
        {
            // An unspecific item id is accepted and returns the single energy estimation item set;
            // a specific id must equal "EtwEnergyEstimation", so a request for "Foo" throws.
            if (itemId.IsSpecific && itemId != _etwEnergyEstimationItemId)
            {
                throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
            }

            List<CollectionDatatypeItem<EtwEnergyEstimationData>> items = new();
            lock (_etwE3EventQueue)
            {
                // Every queued item is moved out, oldest first, and an empty list is returned when
                // no event has arrived since the last collection.
                while (_etwE3EventQueue.Any())
                {
                    items.Add(_etwE3EventQueue.Dequeue());
                }
            }

            return items;
        }


        /// <summary>
        ///     Process Modern standby data from SystemNotification plugin
        /// </summary>
        private void OnModernStandbyEvent(ModernStandbyTraceEvent etwData)
        {
            // The session id is the event's OccurrenceId as a string, and both drips percentages
            // and the energy change rate are copied unchanged.
            CollectionDatatypeItem<ModernStandbyData> item = new(
                new ModernStandbyData()
                {
                    SessionID = etwData.OccurrenceId.ToString(),
                    StartTime = etwData.StartTime.ToUniversalTime().ToTimestamp(),
                    StopTime = etwData.StopTime.ToUniversalTime().ToTimestamp(),
                    EnterReason = etwData.EnterReason,
                    ExitReason = etwData.ExitReason,
                    SessionDuration = Duration.FromTimeSpan(etwData.Duration),
                    SwDripsInPercentage = etwData.SwDrips,
                    HwDripsInPercentage = etwData.HwDrips,
                    ScenarioInstanceId = etwData.ScenarioInstanceIdV2,
                    EnergyChangeRate = etwData.EnergyChangeRate
                },
                _modernStandbyItemId,
                etwData.OccurrenceTime);
            lock (_modernStandbyEventQueue)
            {
                _modernStandbyEventQueue.Enqueue(item);
            }

            // The notification carries the same timestamp and item id as the queued item, so the
            // caller can match it to the data that the next collection returns.
            OnDatatypeValueChanged(new DatatypeValueChangedArg(item.Timestamp,
                new ModernStandbyData().Metadata.DatatypeId,
                item.ItemId));
        }

        [CollectionMethod]
        private List<CollectionDatatypeItem<ModernStandbyData>> CollectModernStandbySession(
            ItemId itemId,
            CancellationToken ct)
        {
            // Uses the same rule as the energy estimation collector, but here the only specific id
            // accepted is "ModernStandby".
            if (itemId.IsSpecific && itemId != _modernStandbyItemId)
            {
                throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
            }

            List<CollectionDatatypeItem<ModernStandbyData>> items = new();
            lock (_modernStandbyEventQueue)
            {
                while (_modernStandbyEventQueue.Any())
                {
                    items.Add(_modernStandbyEventQueue.Dequeue());
                }
            }

            return items;
        }


        public override void OnStart()
        {
            try
            {
                // Applicability is checked before any listener exists, so on a computer without
                // modern standby no events are subscribed at all.
                CheckModernStandbyApplicability();

                _sns = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>();
                if (_sns == null)
                {
                    // Raised inside the try block, so it ends up in the catch below and leaves all
                    // three listeners null.
                    throw new PluginNotReadyException("plugin of ISystemNotificationSupport is not found");
                }

                _modernStandbyEventListener = _sns.GetEventListener<ModernStandbyTraceEvent>(OnModernStandbyEvent);
                // The standby and sleep study streams run for the whole plugin lifetime,
                // independent of activation.
                _modernStandbyEventListener.RunAsync();
                _sleepStudyEventListener = _sns.GetEventListener<PowerSleepStudyTraceEvent>(OnSleepStudyEvent);
                _sleepStudyEventListener.RunAsync();

                // Created but not started; ActivateCollectEnergyEstimation starts it and
                // DeactivateCollectEnergyEstimation stops it.
                _etwE3EventListener = _sns.GetEventListener<EnergyEstimationTraceEvent>(OnEnergyEstimationEvent);
            }
            catch (Exception e)
            {
                // A failure is logged rather than rethrown, so the plugin keeps running with
                // whichever listeners were created before the failing step.
                _log.Error(
                        $"{Name}: failed to register ModernStandbyTraceEvent")
                    .Debug(e);
            }
        }

        public override void OnStop()
        {
            try
            {
                // Disposal is the counterpart of creation in OnStart, so listeners that were never
                // created are skipped.
                _modernStandbyEventListener?.Dispose();
                _sleepStudyEventListener?.Dispose();
                _etwE3EventListener?.Dispose();
            }
            catch (Exception e)
            {
                _log.Error(
                        $"{Name}: failed to deregister ModernStandbyTraceEvent")
                    .Debug(e);
            }
        }

        /// <summary>
        ///     Validate whether modern standby is supported on the system.
        /// </summary>
        private void CheckModernStandbyApplicability()
        {
            // The system global is trusted only when it is true; a false value triggers direct
            // detection through the helper before deciding.
            if (!MsbAcpiEnabled)
            {
                _log.Debug("Fallback for CheckModernStandbyApplicability");
                MsbAcpiEnabled = ModernStandbyStateHelper.GetCurrentModernStandbySupportStatus(_log);
            }

            if (MsbAcpiEnabled)
            {
                return;
            }

            // Reached only when both the global property and the fallback detection report false.
            ThrowDatatypeNotApplicableOn($"this computer when {nameof(MsbAcpiEnabled)} is {MsbAcpiEnabled}");

        }
        
        /// <summary>
        ///     Process sleep study data from SystemNotification plugin
        /// </summary>
        private void OnSleepStudyEvent(PowerSleepStudyTraceEvent etwData)
        {
            // An event without offender data is dropped, since the sleep study item carries
            // nothing except the top offender.
            if (etwData is null || etwData.Offender == null)
            {
                _log.Debug("No valid offender Data for sleep study, do nothing");
                return;
            }

            // The offender type is cast directly to OffenderType, so the numeric values of the
            // event type and the enum must line up.
            TopOffender offender = new()
            {
                AppName = etwData.Offender.Name,
                EventTime = etwData.Offender.EventTime.ToUniversalTime().ToTimestamp(),
                Type = (OffenderType)etwData.Offender.Type,
                ActiveTimeInHundredNs = etwData.Offender.ActiveTimeInHundredNs,
                SegmentDurationInUs = etwData.Offender.SegmentDurationInUs,
                CurrentSegmentSessionId = etwData.Offender.CsSessionId
            };
            // Unlike the other two item types, the sleep study item wraps only the offender record
            // and no session times of its own.
            CollectionDatatypeItem<SleepStudyData> item = new(
                new SleepStudyData()
                {
                    TopOffender = offender
                },
                _sleepStudyItemId,
                etwData.OccurrenceTime);
            lock (_sleepStudyEventQueue)
            {
                _sleepStudyEventQueue.Enqueue(item);
            }

            OnDatatypeValueChanged(new DatatypeValueChangedArg(item.Timestamp,
                new SleepStudyData().Metadata.DatatypeId,
                item.ItemId));
        }


        [CollectionMethod]
        private List<CollectionDatatypeItem<SleepStudyData>> CollectSleepStudySession(
            ItemId itemId,
            CancellationToken ct)
        {
            // Only "SleepStudy" is accepted as a specific id, while an unspecific id drains the
            // whole sleep study queue.
            if (itemId.IsSpecific && itemId != _sleepStudyItemId)
            {
                throw new ArgumentOutOfRangeException($"the item '{itemId}' does not exist");
            }

            List<CollectionDatatypeItem<SleepStudyData>> items = new();
            lock (_sleepStudyEventQueue)
            {
                while (_sleepStudyEventQueue.Any())
                {
                    items.Add(_sleepStudyEventQueue.Dequeue());
                }
            }

            return items;
        }
    }
}
