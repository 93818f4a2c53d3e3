/*
 * Collects Control Vault telemetry by finding the common platform services plugin at start-up,
 * checking whether its Control Vault telemetry is supported, and starting that telemetry's logs
 * only when it is. OnStop stops the logs under the same support check. Two collection methods
 * return static data as a single item and fingerprint dynamic data as one item per record. Both
 * get their data through a retriever that is built the first time it is used. Every collection
 * step depends on OnStart having run first, because it sets the retriever and the support flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using DTPItemId = Torritix.TechHub.Sdk.Common.Identifiers.ItemId;


namespace Torritix.TechHub.Plugins
{
  [DtpPlugin(Id, "Control Vault Collector Plugin", "Collect Control Vault telemetry")]
  [PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0")]
  public class ControlVaultCollector : BaseCollectorPlugin
  {
    private const string Id = "{bf6607f2-8a8b-43a2-a7ef-2035fe51dc5b}";
    private const string Name = "Control Vault Collector Plugin";
    private const string LogId = "ControlVault";
    private const string Description = "Collect Control Vault telemetry";

    /// <summary>
    /// Lazy, so the retriever is only built on the first collection call. If its factory throws
    /// because the services or telemetry are missing, the default Lazy mode caches that exception
    /// and rethrows it on every later access.
    /// </summary>
    private Lazy<IControlVaultDataRetriever> _cvRetriever;
    /// <summary>
    /// Stays false unless the support check succeeds, so any exception during OnStart leaves
    /// collection and log control disabled.
    /// </summary>
    private bool _isSupported;
    private IControlVaultTelemetry _cvTelemetry;
    
    public ControlVaultCollector(IAgent agent) : base("ControlVault") { }

    public override void OnStart()
    {
      var cps = _agent.PluginManager.FindPluginsByType<ICommonPlatformServices>(PluginResolution.All).FirstOrDefault();

      // The factory captures cps now but runs later, so both null checks happen on first use
      // rather than at start.
      _cvRetriever = new Lazy<IControlVaultDataRetriever>(() =>
      {
        if (cps == null)
        {
          throw new UnavailablePluginDependencyException("The CPS cannot be resolved.");
        }

        if (cps.ControlVaultTelemetry == null)
        {
          throw new DtpException("The control vault telemetry instance is not available.");
        }

        return new ControlVaultDataRetriever(_log, cps.ControlVaultTelemetry);
      });

      try
      {
        // If no services plugin was found, cps is null and the resulting exception is caught and
        // logged below, leaving _isSupported false.
        _cvTelemetry = cps.ControlVaultTelemetry;
        // A null telemetry instance counts as unsupported.
        _isSupported = _cvTelemetry?.IsSupported() ?? false;
      }
      catch (Exception e)
      {
        _log.Error(e);
      }

      // OnStop repeats this check, so logs are only stopped when they could have been started.
      if (!_isSupported)
      {
        return;
      }
      _cvTelemetry?.StartTelemetryLogs();
    }

    public override void OnStop()
    {
      if (!_isSupported)
      {
        return;
      }

      try
      {
        _cvTelemetry?.StopTelemetryLogs();
      }
      catch (Exception e)
      {
        _log.Error(e);
      }
    }

    [CollectionMethod]
    private List<CollectionDatatypeItem<ControlVaultStaticData>> CollectControlVaultStaticData(DTPItemId itemId, CancellationToken cancellationToken)
    {
      if (!_isSupported)
      {
        ThrowDatatypeNotApplicableOn();
      }

      // Only a non-specific item id is accepted; this data is collected as a whole.
      if (itemId.IsSpecific)
      {
        throw new UnsupportedItemIdException("itemId is not supported in this ControlVaultStaticData");
      }
      
      var cvStaticData = _cvRetriever.Value.GetControlVaultStaticData();
      // A null result is logged and returned as an empty list, not thrown.
      if (cvStaticData == null)
      {
        _log.Error("Unable to retrieve ControlVaultStaticData");
        return new List<CollectionDatatypeItem<ControlVaultStaticData>>();
      }
      
      // The item id is built from the vendor's string form; for example, vendor V gives
      // "ControlVaultStaticData-V". The timestamp is the UTC time of collection.
      return new List<CollectionDatatypeItem<ControlVaultStaticData>>
      {
        new CollectionDatatypeItem<ControlVaultStaticData>(cvStaticData, new DTPItemId($"ControlVaultStaticData-{cvStaticData.ControlVaultVendor.ToString()}"), DateTimeOffset.UtcNow)
      };
    }
    
    [CollectionMethod]
    private List<CollectionDatatypeItem<ControlVaultFingerprintDynamicData>> CollectControlVaultFingerprintDynamicData(DTPItemId itemId, CancellationToken cancellationToken)
    {
      if (!_isSupported)
      {
        _log.Debug("Control Vault Telemetry is not supported on this platform, abort the collection");
        ThrowDatatypeNotApplicableOn();
      }

      if (itemId.IsSpecific)
      {
        throw new UnsupportedItemIdException("itemId is not supported in this ControlVaultFingerprintDynamicData");
      }
      
      var cvFingerprintData = _cvRetriever.Value.GetFingerprintDynamicData();
      if (cvFingerprintData == null)
      {
        _log.Error("Unable to retrieve ControlVaultFingerprintDynamicData");
        return new List<CollectionDatatypeItem<ControlVaultFingerprintDynamicData>>();
      }

      // Each record becomes one item whose id joins the sensor vendor and the telemetry data case,
      // such as "ControlVaultDynamicData-V_C".
      return cvFingerprintData.Select(data =>
          new CollectionDatatypeItem<ControlVaultFingerprintDynamicData>(data, new DTPItemId($"ControlVaultDynamicData-{data.FingerprintSensorVendor.ToString()}_{data.TelemetryDataCase.ToString()}"), DateTimeOffset.UtcNow))
                                             .ToList();
    }
  }
}
