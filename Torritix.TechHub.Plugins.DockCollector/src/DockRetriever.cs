/*
 * Tracks which dock devices are attached and turns device-change and resume notifications into
 * dock info and dock state events for subscribers. At startup a background task waits for an
 * optional registry-configured delay, collects the current dock set through DockInfoRetriever and
 * then signals _collectDockInfoOnStartupCompleted. Every insertion, removal, resume and periodic
 * task waits up to 30 seconds on that signal before it acts. Insertions and removals of matching
 * device interfaces raise DockInfoRaised and DockStateEventRaised. A resume recollects the set and
 * reports the difference against the set held before it, and a loop reports each still-connected
 * path as Connected once an hour. The set of connected paths is shared by these thread-pool tasks
 * and is read or changed only under _connectedDockDevicePathsLock; StartUp subscribes the handlers
 * and CloseDown disposes the two listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.ClientCoreExtensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Win32;

namespace Torritix.TechHub.Plugins;

/// <summary>
///   Collects transitory dock state (attach, remove, periodically still present)
/// </summary>
public class DockRetriever : DebugExProperty, IDockRetriever
{
  private readonly IDtpLog _log;
  private readonly IAgent _agent;
  private readonly CancellationToken _cancellationToken;
  private readonly IDockInfoRetriever _dockInfoRetriever;
  /// <summary>
  /// Case-insensitive set of device interface paths currently taken as connected.
  /// CollectDockInfoEvents swaps in a whole new set, OnDockRemoval removes single paths, and
  /// OnResume and the periodic report read it. It is not readonly because the reference itself is
  /// replaced under the lock.
  /// </summary>
  private HashSet<string> _connectedDockDevicePaths;
  private readonly object _connectedDockDevicePathsLock = new();
  /// <summary>
  /// Device interface class GUIDs that count as dock classes, mapped to the short name written into
  /// DockStateEvent.DeviceClass. DeviceChangeEventHandler ignores any event whose ClassId is not a
  /// key here.
  /// </summary>
  private readonly Dictionary<Guid, string> _dockDevInterfaceClassDictionary;
  /// <summary>
  /// Pairs of interface class GUID and expected "enumerator\id" prefix. Event_StartUp turns each
  /// pair into a name predicate for the device-change listener, and the predicate compares names
  /// through MatchDeviceName.
  /// </summary>
  private readonly List<ValueTuple<Guid, string>> _supportedDeviceList;
  private IEventListener? _dockEventListener;
  private IEventListener? _resumeEventListener;
  private readonly TimeSpan _reportInterval;
  private readonly TimeSpan _timeout30Seconds;
  /// <summary>
  /// Manual reset, so once the startup collection sets it, it stays set and every later wait
  /// returns at once.
  /// </summary>
  private readonly ManualResetEventSlim _collectDockInfoOnStartupCompleted;
  /// <summary>
  /// Auto reset, so each successful wait in OnResume's diff task consumes the signal, and the next
  /// resume needs a fresh collection to set it again.
  /// </summary>
  private readonly AutoResetEvent _collectDockInfoOnResumeCompleted;

  /// <summary>
  /// Subkey under HKEY_LOCAL_MACHINE and the value name that GetDelayTimeOfCollection reads.
  /// </summary>
  private const string DockCollectionBehaviorConfigKey = "SOFTWARE\\TORRITIX\\DTP.Instrumentation.SubAgent";
  private const string DelayTimeOfCollection = "DelayedDockCollectionSeconds";

  public static ItemId ToDockInfoItemId(string marketingName) => new ItemId($"Dock_{marketingName}");
  /// <summary>
  /// The path is upper-cased, so paths that differ only in case map to the same state-event item
  /// id.
  /// </summary>
  public static ItemId ToDockStateEventItemId(string path) => new ItemId($"DockEvent_{path.ToUpper()}");

  /// <summary>
  /// Builds only the inner retriever and the fixed lookup tables. No collection or subscription
  /// happens until StartUp, and both reset events start unsignaled.
  /// </summary>
  public DockRetriever(IAgent agent, IDtpLog log, CancellationToken cancellationToken = default)
    : base(log)
  {
    _log = log;
    _agent = agent;
    _cancellationToken = cancellationToken;

    _dockInfoRetriever = new DockInfoRetriever(agent, log, cancellationToken);

    _connectedDockDevicePaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    _dockDevInterfaceClassDictionary = new Dictionary<Guid, string>()
    {
      { GUID_DEVINTERFACE_HID, "HID" },
      { GUID_DEVINTERFACE_USB_HUB, "USB_HUB" },
    };

    _supportedDeviceList = new()
    {
      (GUID_DEVINTERFACE_HID, "HID\\VID_413C&PID_B06E"),
    };

    _reportInterval = TimeSpan.FromHours(1);
    _timeout30Seconds = TimeSpan.FromSeconds(30);
    _collectDockInfoOnStartupCompleted = new(false);
    _collectDockInfoOnResumeCompleted = new(false);
  }

  public void StartUp()
  {
    // The startup collection is queued before the subscriptions, so handlers that fire early find
    // a startup signal that will eventually be set. Neither call waits for the collection to
    // finish.
    OnDockCollectorPluginStartup();

    Event_StartUp();
  }

  public void CloseDown()
  {
    Event_CloseDown();
  }

  /// <summary>
  /// Collects dock info into a List of DockInfoRaisedEventArgs and sets up _connectedDockDevicePaths.
  /// </summary>
  public List<IDockRetriever.DockInfoRaisedEventArgs> CollectDockInfoEvents()
  {
    // Runs synchronously on the caller's thread and is called from the startup, insertion and
    // resume tasks. When calls overlap, each replaces the set, and the last one to take the lock
    // decides its contents.
    using var d = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(CollectDockInfoEvents)}");

    // A null inner retriever gives an empty list, which then clears the connected set.
    var dockInfoViewItems = _dockInfoRetriever?.CollectDockInfoEvents() ?? new();

    lock (_connectedDockDevicePathsLock)
    {
      // Replaces the set instead of changing it, so it always equals the latest full collection.
      // Paths that are duplicates apart from case collapse into one entry.
      _connectedDockDevicePaths = new HashSet<string>(dockInfoViewItems.Select(d => d.Data.DevicePath).ToList(), StringComparer.OrdinalIgnoreCase);
    }
    return dockInfoViewItems;
  }

  /// <summary>
  /// Passes the inner retriever's path straight through; a null inner retriever gives null.
  /// </summary>
  public string GetDockDeviceInterfacePath() => _dockInfoRetriever?.GetDockDeviceInterfacePath();

  public event EventHandler<IDockRetriever.DockInfoRaisedEventArgs>? DockInfoRaised;

  public event EventHandler<IDockRetriever.DockStateEventRaisedEventArgs>? DockStateEventRaised;

  /// <summary>
  /// Raised with the resume time once OnResume's diff task has reported all differences. It is not
  /// raised when that task returns early on cancellation or timeout.
  /// </summary>
  public event EventHandler<DateTime>? ResumeHandlerCompleted;

  private static TimeSpan GetDelayTimeOfCollection()
  {
    // Read again on every call, so a changed registry value takes effect for the next event
    // without a restart.
    using var k = Registry.LocalMachine.OpenSubKey(DockCollectionBehaviorConfigKey);

    if (k == null)
    {
      return TimeSpan.Zero;
    }

    object? v = k?.GetValue(DelayTimeOfCollection);

    // Only a value that reads back as int (a REG_DWORD) is used. A value of 10 gives 10 seconds,
    // while a string or QWORD value gives zero, just like a missing key or value.
    return ((v as int?) is int delay) ? TimeSpan.FromSeconds(delay) : TimeSpan.Zero;
  }

  /// <summary>
  /// Builds the state event with the path upper-cased invariantly and the current configured delay
  /// recorded in seconds. The event is always returned: when the path has no parsable class GUID,
  /// the class fields stay unset and an error is logged.
  /// </summary>
  private DockStateEvent CreateDockStateEvent(DockStateEvent.Types.DockStateType dockStateType, string dockDeviceInterfacePath, DateTimeOffset utcTime)
  {
    var result = new DockStateEvent
    {
      DevicePath = dockDeviceInterfacePath.ToUpper(System.Globalization.CultureInfo.InvariantCulture),
      StateType = dockStateType,
      Timestamp = Timestamp.FromDateTimeOffset(utcTime),
      DelayTimeOfCollectionInSecond = GetDelayTimeOfCollection().TotalSeconds,
    };
    var splitArray = dockDeviceInterfacePath.Split('#');
    // The class GUID is taken from the last '#' segment. For "\\?\A#B#C#{guid}" that segment is
    // "{guid}", which Guid.TryParse accepts with its braces; DeviceClassGuid then holds it
    // upper-cased in plain dashed form without braces.
    if (splitArray.Length > 0 && Guid.TryParse(splitArray.Last(), out Guid dockDevInterfaceClassGuid))
    {
      result.DeviceClassGuid = dockDevInterfaceClassGuid.ToString().ToUpper();
      // Set to "HID" or "USB_HUB" for a known class, otherwise null.
      result.DeviceClass = _dockDevInterfaceClassDictionary.TryGetValue(dockDevInterfaceClassGuid, out var deviceClass) ? deviceClass : null;
    }
    else
    {
      _log.Error($"{nameof(DockRetriever)}.{nameof(CreateDockStateEvent)}: invalid dock device interface path (dock device name), does not contain a legal Device Class GUID");
    }
    return result;
  }

  private void OnDockCollectorPluginStartup()
  {
    using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnDockCollectorPluginStartup)}");

    // Fire-and-forget, so StartUp returns before the delay and collection finish.
    _ = Task.Run(async () =>
    {
      using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnDockCollectorPluginStartup)}.Task.Run()");

      await Task.Delay(GetDelayTimeOfCollection()).ConfigureAwait(false);

      var dockInfos = CollectDockInfoEvents();

      _log.Trace($"{nameof(CollectDockInfoEvents)} got {dockInfos.Count} {nameof(DockInfo)} item(s)").Debug($"{nameof(DockRetriever)}.{nameof(OnDockCollectorPluginStartup)}");

      // Set only after the connected set has been filled. If collection throws, the signal is
      // never set, and waiters log after their 30-second timeout and carry on.
      _collectDockInfoOnStartupCompleted.Set();
    });
  }

  /// <summary>
  /// Queues two tasks. One recollects the dock set and raises DockInfoRaised for the inserted
  /// device; the other waits for that recollection and then raises an Insertion state event. The
  /// method itself returns at once.
  /// </summary>
  private void OnDockInsertion(DeviceChangeEvent e)
  {
    using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}");

    // Each insertion has its own completion event, so insertions that overlap neither merge their
    // signals nor release each other's state-event task.
    var collectDockInfoOnInsertionCompleted = new ManualResetEventSlim(false);

    // DockInfoRaised event
    _ = Task.Run(() =>
    {
      using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockInfo)}");

      try
      {
        // On timeout the task only logs and still goes on to collect; only cancellation of the
        // plugin token ends it here.
        if (!_collectDockInfoOnStartupCompleted.Wait(_timeout30Seconds, _cancellationToken))
        {
          _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockInfo)}: failed to get dock device interface path after waiting {_timeout30Seconds} seconds on plugin startup");
        }
      }
      catch (OperationCanceledException)
      {
        _log.Debug($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockInfo)}: {nameof(_collectDockInfoOnStartupCompleted)} operation is canceled");

        return;
      }
      catch (Exception ex)
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockInfo)}: {nameof(_collectDockInfoOnStartupCompleted)} unexpected error: {ex.Message}");
      }

      // A full recollection rather than a lookup of the one device. It replaces the connected set,
      // and that is how the inserted path enters it.
      var dockInfoItems = CollectDockInfoEvents();

      _log.Debug($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockInfo)}: {nameof(CollectDockInfoEvents)} got {dockInfoItems.Count} {nameof(DockInfo)} item(s)");

      // Set before DockInfoRaised is delivered, so slow subscribers do not hold up the state-event
      // task.
      collectDockInfoOnInsertionCompleted.Set();

      foreach (var dockInfo in dockInfoItems)
      {
        _log.Debug($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockInfo)}:" +
          $"\r\n{nameof(DockInfo)}.{nameof(DockInfo.DevicePath)}: {dockInfo.Data?.DevicePath}" +
          $"\r\n{nameof(DeviceChangeEvent)}.{nameof(e.DeviceName)}: {e?.DeviceName}");

        // Only the first item whose path matches the event's device name, ignoring case, is
        // raised. If none matches, no DockInfoRaised goes out for this insertion, though the state
        // event still does.
        if (String.Equals(dockInfo.Data?.DevicePath, e?.DeviceName, StringComparison.OrdinalIgnoreCase))
        {
          try
          {
            // Subscriber exceptions are logged and not rethrown, so one failing handler does not
            // fault the task.
            DockInfoRaised?.Invoke(this, dockInfo);
          }
          catch (Exception ex)
          {
            _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockInfo)}: in delivering {nameof(DockInfo)} unexpected error: {ex.Message}");
          }
          break;
        }
      }
    });

    // DockStateEventRaised Notification
    _ = Task.Run(() =>
    {
      using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockStateEvent)}");

      try
      {
        if (!_collectDockInfoOnStartupCompleted.Wait(_timeout30Seconds, _cancellationToken))
        {
          _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockStateEvent)}: failed to get dock device interface path after waiting {_timeout30Seconds} seconds on plugin startup");
        }
      }
      catch (OperationCanceledException)
      {
        _log.Debug($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockStateEvent)}: {nameof(_collectDockInfoOnStartupCompleted)} operation is canceled");
        return;
      }
      catch (Exception ex)
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockStateEvent)}: {nameof(_collectDockInfoOnStartupCompleted)} unexpected error: {ex.Message}");
      }

      // The insertion's completion event is set by the DockInfo task of the same insertion. The
      // Attached state event is therefore built only after the dock set was recollected. On
      // timeout the state event is dropped.
      try
      {
        // This wait does not take the cancellation token, so cancellation does not cut it short;
        // it can last the full 30 seconds.
        if (!collectDockInfoOnInsertionCompleted.Wait(_timeout30Seconds))
        {
          _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockStateEvent)}: failed to collect {nameof(DockInfo)} items after waiting {_timeout30Seconds} seconds on dock insertion");
          return;
        }
      }
      catch (Exception ex)
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockStateEvent)}: {nameof(collectDockInfoOnInsertionCompleted)} unexpected error: {ex.Message}");
      }

      var itemId = DockRetriever.ToDockStateEventItemId(e?.DeviceName);
      // Stamped with the time the notification reports, not the time the task runs.
      var dockStateEvent = CreateDockStateEvent(DockStateEvent.Types.DockStateType.Insertion, e?.DeviceName, e.OccurrenceTime);

      try
      {
        DockStateEventRaised?.Invoke(this, new IDockRetriever.DockStateEventRaisedEventArgs(itemId, dockStateEvent, e.OccurrenceTime));
      }
      catch (Exception ex)
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockInsertion)}.Task.Run(): {nameof(DockStateEvent)}: in delivering {nameof(DockStateEvent)} unexpected error: {ex.Message}");
      }
    });
  }

  /// <summary>
  /// Drops the path from the connected set synchronously, before any task runs, so later periodic
  /// reports leave it out without waiting for a recollection. The Removal state event is raised
  /// whether or not the path was in the set.
  /// </summary>
  private void OnDockRemoval(DeviceChangeEvent e)
  {
    using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnDockRemoval)}");

    lock (_connectedDockDevicePathsLock)
    {
      _connectedDockDevicePaths.Remove(e?.DeviceName);
    }

    _ = Task.Run(() =>
    {
      using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnDockRemoval)}.Task.Run(): {nameof(DockStateEvent)}");

      try
      {
        if (!_collectDockInfoOnStartupCompleted.Wait(_timeout30Seconds, _cancellationToken))
        {
          _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockRemoval)}.Task.Run(): {nameof(DockStateEvent)}: failed to collect {nameof(DockInfo)} items after waiting {_timeout30Seconds} seconds on plugin startup");
        }
      }
      catch (OperationCanceledException)
      {
        _log.Debug($"{nameof(DockRetriever)}.{nameof(OnDockRemoval)}.Task.Run(): {nameof(DockStateEvent)}: {nameof(_collectDockInfoOnStartupCompleted)} operation is canceled");
        return;
      }
      catch (Exception ex)
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockRemoval)}.Task.Run() {nameof(DockStateEvent)}: {nameof(_collectDockInfoOnStartupCompleted)} unexpected error: {ex.Message}");
      }

      var itemId = DockRetriever.ToDockStateEventItemId(e?.DeviceName);
      var dockStateEvent = CreateDockStateEvent(DockStateEvent.Types.DockStateType.Removal, e?.DeviceName, e.OccurrenceTime);

      try
      {
        DockStateEventRaised?.Invoke(this, new IDockRetriever.DockStateEventRaisedEventArgs(itemId, dockStateEvent, e.OccurrenceTime));
      }
      catch (Exception ex)
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(OnDockRemoval)}.Task.Run(): {nameof(DockStateEvent)}: in delivering {nameof(DockStateEvent)} unexpected error: {ex.Message}");
      }
    });
  }

  private void OnResume(DateTime utcEventOccurrenceTime)
  {
    using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnResume)}");

    HashSet<string> oldConnectedDockDevicePaths;
    lock (_connectedDockDevicePathsLock)
    {
      // A copy taken synchronously under the lock, so the diff compares against the set as it
      // stood before the resume recollection replaces it.
      oldConnectedDockDevicePaths = _connectedDockDevicePaths.ToHashSet(StringComparer.OrdinalIgnoreCase);
    }

    // Replaced inside the collection task. The diff task reads it only after the resume signal,
    // which is set after the assignment.
    var dockInfoItems = new List<IDockRetriever.DockInfoRaisedEventArgs>();

    _ = Task.Run(() =>
    {
      using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): CollectDockInfo");

      try
      {
        if (!_collectDockInfoOnStartupCompleted.Wait(_timeout30Seconds, _cancellationToken))
        {
          _log.Error($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): CollectDockInfo: failed to get dock device interface path after waiting {_timeout30Seconds} seconds on plugin startup");
        }
      }
      catch (OperationCanceledException)
      {
        _log.Debug($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): CollectDockInfo: {nameof(_collectDockInfoOnStartupCompleted)} operation is canceled");

        return;
      }
      catch (Exception ex)
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): CollectDockInfo: {nameof(_collectDockInfoOnStartupCompleted)} unexpected error: {ex.Message}");
      }

      dockInfoItems = CollectDockInfoEvents();

      _log.Debug($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run() CollectDockInfo: {nameof(CollectDockInfoEvents)} got {dockInfoItems.Count} {nameof(DockInfo)} item(s)");

      // Wakes the diff task below; because the event is auto reset, only one waiter is released
      // per set.
      _collectDockInfoOnResumeCompleted.Set();
    });
    _ = Task.Run(() =>
    {
      using var k = DebugEx.DebugEntryAndExit($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): Insert/Remove");

      try
      {
        if (!_collectDockInfoOnStartupCompleted.Wait(_timeout30Seconds, _cancellationToken))
        {
          _log.Error($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): Insert/Remove: failed to collect {nameof(DockInfo)} items after waiting {_timeout30Seconds} seconds on plugin startup");
        }
      }
      catch (OperationCanceledException)
      {
        _log.Debug($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): Insert/Remove: {nameof(_collectDockInfoOnStartupCompleted)} operation is canceled");

        return;
      }
      catch (Exception ex)
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): Insert/Remove: {nameof(_collectDockInfoOnStartupCompleted)} unexpected error: {ex.Message}");
      }

      try
      {
        // This wait does not observe the cancellation token. On timeout nothing is reported and
        // ResumeHandlerCompleted is not raised.
        if (!_collectDockInfoOnResumeCompleted.WaitOne(_timeout30Seconds))
        {
          _log.Error($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): Insert/Remove: failed to collect {nameof(DockInfo)} items after waiting {_timeout30Seconds} seconds on resume");
          return;
        }
      }
      catch (Exception ex)
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): Insert/Remove: {nameof(_collectDockInfoOnResumeCompleted)} unexpected error: {ex.Message}");
      }

      lock (_connectedDockDevicePathsLock)
      {
        // Example: old {A, B} and new {b, C} give C as an Insertion and A as a Removal, while B is
        // matched case-insensitively and reported nowhere. Insertions are listed before removals.
        var differentDockDevicePaths = _connectedDockDevicePaths
          .Except(oldConnectedDockDevicePaths, StringComparer.OrdinalIgnoreCase)
          .Select(path => (path, DockStateEvent.Types.DockStateType.Insertion))
          .ToList();
        differentDockDevicePaths.AddRange(oldConnectedDockDevicePaths
          .Except(_connectedDockDevicePaths, StringComparer.OrdinalIgnoreCase)
          .Select(path => (path, DockStateEvent.Types.DockStateType.Removal)));

        foreach (var (dockDevicePath, dockStateEventType) in differentDockDevicePaths)
        {
          // DockInfo goes out only for insertions, and only when the recollected items hold an
          // entry for that path.
          if (dockStateEventType == DockStateEvent.Types.DockStateType.Insertion)
          {
            // Send DockInfo view item
            var dockInfoItem = dockInfoItems.FirstOrDefault(dockInfoItem => string.Equals(dockInfoItem.Data?.DevicePath, dockDevicePath, StringComparison.OrdinalIgnoreCase));
            if (dockInfoItem != null)
            {
              try
              {
                DockInfoRaised?.Invoke(this, dockInfoItem);
              }
              catch (Exception ex)
              {
                _log.Error($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): Insert/Remove: in delivering {nameof(DockInfo)} unexpected error: {ex.Message}");
              }
            }
          }

          // Send DockStateEvent notification
          var itemId = DockRetriever.ToDockStateEventItemId(dockDevicePath);
          // All events from one resume share the resume occurrence time.
          var dockStateEvent = CreateDockStateEvent(dockStateEventType, dockDevicePath, utcEventOccurrenceTime);

          try
          {
            DockStateEventRaised?.Invoke(this, new IDockRetriever.DockStateEventRaisedEventArgs(itemId, dockStateEvent, utcEventOccurrenceTime));
          }
          catch (Exception ex)
          {
            _log.Error($"{nameof(DockRetriever)}.{nameof(OnResume)}.Task.Run(): Insert/Remove: in delivering {nameof(DockStateEvent)} unexpected error: {ex.Message}");
          }
        }
      }

      // Raised once after all differences are reported, outside the lock.
      ResumeHandlerCompleted?.Invoke(this, utcEventOccurrenceTime);
    });
  }

  /// <summary>
  /// Drops events that are neither insertion nor removal, and events whose interface class is not a
  /// dock class. It then blocks the calling thread for the configured delay and hands off to the
  /// insertion or removal path, both of which only queue tasks.
  /// </summary>
  private void DeviceChangeEventHandler(DeviceChangeEvent e)
  {
    if (e.Type is not (DeviceChangeEvent.EventType.Insertion or DeviceChangeEvent.EventType.Removal))
    {
      _log.Debug($"{nameof(DockRetriever)}.{nameof(DeviceChangeEventHandler)}: {nameof(DeviceChangeEvent)}.{nameof(DeviceChangeEvent.EventType)} is not {nameof(DeviceChangeEvent.EventType.Insertion)} or {nameof(DeviceChangeEvent.EventType.Removal)}");

      return;
    }

    if (!_dockDevInterfaceClassDictionary.TryGetValue(e.ClassId, out string? dockDevInterfaceClass))
    {
      _log.Debug($"{nameof(DockRetriever)}.{nameof(DeviceChangeEventHandler)}: received a Device Interface Class Guid {e.ClassId} that does not belong to Torritix dock");
      return;

    }

    var waitTime = GetDelayTimeOfCollection();
    _log.Debug($"{nameof(DockRetriever)}.{nameof(DeviceChangeEventHandler)}: wait for {waitTime.TotalMilliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture)} ms");
    // Blocks synchronously, so the handler returns to the listener only after the delay; with no
    // registry value the delay is zero.
    Task.Delay(waitTime).Wait();

    if (e.Type == DeviceChangeEvent.EventType.Insertion)
    {
      OnDockInsertion(e);
    }
    else
    {
      OnDockRemoval(e);
    }
  }

  private void SuspendResumeNotificationEventHandler(SuspendResumeNotificationEvent e)
  {
    // Suspend notifications are ignored; only a resume triggers a recollection.
    if (e.Type is not SuspendResumeNotificationEvent.SuspendResumeType.Resume)
    {
      return;
    }

    var waitTime = GetDelayTimeOfCollection();
    _log.Debug($"{nameof(DockRetriever)}.{nameof(SuspendResumeNotificationEventHandler)}: wait for {waitTime.TotalMilliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture)} ms");
    // Comes on top of the 20-second delay interval set on the resume listener in Event_StartUp.
    Task.Delay(waitTime).Wait();

    OnResume(e.OccurrenceTime);
  }

  /// <summary>
  /// Waits for the startup signal and then loops without end. Each round sleeps one hour and raises
  /// a Connected state event for every path in the set, so the first report comes about an hour
  /// after startup.
  /// </summary>
  private async Task PeriodicReportStateAsync()
  {
    try
    {
      if (!_collectDockInfoOnStartupCompleted.Wait(_timeout30Seconds, _cancellationToken))
      {
        _log.Error($"{nameof(DockRetriever)}.{nameof(PeriodicReportStateAsync)}: failed to collect {nameof(DockInfo)} items after waiting {_timeout30Seconds} seconds on plugin startup");
      }
    }
    catch (OperationCanceledException)
    {
      _log.Debug($"{nameof(DockRetriever)}.{nameof(PeriodicReportStateAsync)}: {nameof(_collectDockInfoOnStartupCompleted)} operation is canceled");
      return;
    }
    catch (Exception ex)
    {
      _log.Error($"{nameof(DockRetriever)}.{nameof(PeriodicReportStateAsync)}: {nameof(_collectDockInfoOnStartupCompleted)} unexpected error: {ex.Message}");
    }

    while (true)
    {
      // The first delay starts after the startup wait, whether that wait succeeded or timed out.
      await Task.Delay(_reportInterval);

      lock (_connectedDockDevicePathsLock)
      {
        // One timestamp is shared by all events of a round.
        var now = DateTimeOffset.UtcNow;
        // Enumerated under the lock, so removals and swaps cannot change the set during the loop;
        // subscribers are invoked while the lock is held.
        foreach (var dockDevicePath in _connectedDockDevicePaths)
        {
          var itemId = DockRetriever.ToDockStateEventItemId(dockDevicePath);
          var dockStateEvent = CreateDockStateEvent(DockStateEvent.Types.DockStateType.Connected, dockDevicePath, now);

          try
          {
            DockStateEventRaised?.Invoke(this, new IDockRetriever.DockStateEventRaisedEventArgs(itemId, dockStateEvent, now));
          }
          catch (Exception ex)
          {
            _log.Error($"{nameof(DockRetriever)}.{nameof(PeriodicReportStateAsync)}: in delivering {nameof(DockStateEvent)} unexpected error: {ex.Message}");
          }
        }
      }
    }
  }

  private void Event_StartUp()
  {
    // Each supported (class GUID, prefix) pair becomes (class GUID, predicate), and the predicate
    // checks a raw device name against that prefix.
    var userArgument = new DeviceChangeEvent.UserArgument(_supportedDeviceList.Select(dev => ((Guid, Func<string, bool>))
            (dev.Item1, (string rawName) => MatchDeviceName(rawName, dev.Item2))).ToList());

    // Records the step reached, so the error log names the step that failed.
    string state = "unknown";
    try
    {
      state = "finding SNS";
      var sns = _agent.PluginManager.FindPlugin<ISystemNotificationSupport>()
        ?? throw new PluginNotReadyException($"plugin of {nameof(ISystemNotificationSupport)} is not found");

      state = $"subscribe for {nameof(DeviceChangeEvent)}";
      _dockEventListener = sns.GetEventListener<DeviceChangeEvent>(DeviceChangeEventHandler, userArgument);

      state = $"subscribe for {nameof(SuspendResumeNotificationEvent)}";
      _resumeEventListener = sns.GetEventListener<SuspendResumeNotificationEvent>(SuspendResumeNotificationEventHandler);
      // Resume notifications reach the handler only after this 20-second interval.
      _resumeEventListener.SetDelayInterval(TimeSpan.FromSeconds(20));
    }
    catch (Exception ex)
    {
      _log.Error($"{nameof(DockRetriever)}.{nameof(Event_StartUp)}: failed to {state}, unexpceted error: {ex.Message}");
    }

    _dockEventListener?.RunAsync();
    _resumeEventListener?.RunAsync();

    // On the thread pool: the startup wait comes before the first await and would hold up the plugin start.
    _ = Task.Run(PeriodicReportStateAsync);
  }

  /// <summary>
  /// Disposes each listener in its own try, so a failure on one does not keep the other from being
  /// disposed. Both fields are then cleared. Tasks already queued and the periodic loop are not
  /// stopped here.
  /// </summary>
  private void Event_CloseDown()
  {
    try
    {
      _dockEventListener?.Dispose();
    }
    catch (Exception ex)
    {
      _log.Error($"{nameof(DockRetriever)}.{nameof(Event_CloseDown)}: failed to unsubscribe {nameof(DeviceChangeEvent)}, unexpceted error: {ex.Message}");
    }

    try
    {
      _resumeEventListener?.Dispose();
    }
    catch (Exception ex)
    {
      _log.Error($"{nameof(DockRetriever)}.{nameof(Event_CloseDown)}: failed to unsubscribe {nameof(SuspendResumeNotificationEvent)}, unexpceted error: {ex.Message}");
    }

    _dockEventListener = null;
    _resumeEventListener = null;
  }

  /// <summary>
  /// Interface class GUIDs used as dictionary keys in _dockDevInterfaceClassDictionary and as
  /// filter classes in _supportedDeviceList.
  /// </summary>
  private static readonly Guid GUID_DEVINTERFACE_HID = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");

  private static readonly Guid GUID_DEVINTERFACE_USB_HUB = new Guid("F18A0E88-C30C-11D0-8815-00A0C906BED8");

  /// <summary>
  /// Compares the first two '#' segments of a raw interface name, joined with a backslash, to the
  /// expected name, ignoring case. Example: for "\\?\ABC#DEF#1#{guid}", IndexOf('\\', 2) finds
  /// index 3 and the substring from 4 splits into "ABC", "DEF" and more, so "ABC\DEF" is compared.
  /// </summary>
  private bool MatchDeviceName(string rawName, string expectedName)
  {
    const int HostNameIndex = 2;
    int startIndexOfInterfacePath = -1;
    // A name that does not start with two backslashes leaves the index at -1 and is rejected
    // below.
    if (rawName.StartsWith("\\\\") && rawName.Length > HostNameIndex)
    {
      startIndexOfInterfacePath = rawName.IndexOf('\\', HostNameIndex);
    }

    // A valid interface has the host name skipped, e.g.: \\?\HID#VID_413C&PID_B06E
    if (startIndexOfInterfacePath < 0 || startIndexOfInterfacePath + 1 >= rawName.Length)
    {
      _log.Debug($"{nameof(DockRetriever)}.{nameof(MatchDeviceName)}: invalid device interface path (device name) received: {rawName}");
      return false;
    }

    string[] identifiers = rawName.Substring(startIndexOfInterfacePath + 1).Split('#');
    // Fewer than two segments means there is no "enumerator#id" pair to compare.
    if (identifiers.Length < 2)
    {
      _log.Error($"{nameof(DockRetriever)}.{nameof(MatchDeviceName)}: invalid device interface path (device name): {rawName}");
      return false;
    }
    return String.Equals(identifiers[0] + "\\" + identifiers[1], expectedName, StringComparison.OrdinalIgnoreCase);
  }
}
