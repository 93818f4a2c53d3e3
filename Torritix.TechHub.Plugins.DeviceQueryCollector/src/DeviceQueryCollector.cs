/*
 * Collector plugin that reads the auxiliary storage devices from Abi.NewStorage() and returns them
 * as timestamped collection items, each keyed by an id built from the device. Before each device
 * is wrapped, its NVMe Eppid raw string is trimmed. With ItemId.All every device is returned; with
 * any other id only the first device whose built id matches is returned. A failure on one device
 * is logged and that device is skipped, while a failure reading the device list yields an empty
 * result.
 */
namespace Torritix.GalveVex.Plugins
{
  using System.Collections.Generic;
  using Torritix.Serdes;
  using Torritix.TechHub.Common;
  using Torritix.TechHub.Common.Attributes;
  using Torritix.TechHub.Common.Utilities.BaseClasses;
  using Torritix.TechHub.Datatypes;
  using Torritix.TechHub.Datatypes.DeviceQuery;
  using Torritix.TechHub.Sdk.Common.Identifiers;
  using Torritix.DeviceQuery;
  using System;
  using System.Threading;
  using Client.Framework.Interfaces;

  /// <summary>
  /// DeviceQuery collector plugin.
  /// </summary>
  [DtpPlugin("{87a2c44f-aee7-408a-897b-6367ab768122}", Name, "Collect data from DeviceQuery")]
  public class DeviceQueryCollector : BaseCollectorPlugin
    {
        /// <summary>Plugin identifier</summary>
      private const string Id = "{87a2c44f-aee7-408a-897b-6367ab768122}";
        /// <summary>Plugin name</summary>
        private const string Name = "DeviceQuery Collector Plugin";
        /// <summary>Plugin logging identifier</summary>
        private const string LogId = "DeviceQuery";
        /// <summary>Plugin description</summary>
        private const string Description = "Collect data from DeviceQuery";
        /// <summary>Error message</summary>
        internal const string ErrorMessage = "Failed to acquire data from DeviceQuery.";

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceQueryCollector"/> class.
    /// </summary>
    /// <param name="agent">The agent.</param>
    public DeviceQueryCollector(IAgent agent)
        : base(LogId)
    {
    }

    /// <summary>
    /// Collects the auxiliary storage devices.
    /// </summary>
    /// <param name="itemId">The item identifier.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>Collection result</returns>
    [CollectionMethodAttribute]
    private List<CollectionDatatypeItem<AuxiliaryStorageItem>> CollectAuxiliaryStorage(ItemId itemId, CancellationToken cancellationToken)
    {
      // One timestamp is taken before the loop, so every item from this call carries the same
      // time.
      DateTimeOffset timestamp = DateTimeOffset.UtcNow;
      List<CollectionDatatypeItem<AuxiliaryStorageItem>> results = new();

      try
      {
                // If this throws, the outer catch logs it and an empty list is returned.
                var auxiliaryStorages = Abi.NewStorage().AuxiliaryStorage;

                foreach (var item in auxiliaryStorages)
                {
                    try
                    {
                        // For instance id "X" and Gash base64 "AbC=" this gives "Disk_X_AbC="; a
                        // caller's specific id must match this exact format.
                        ItemId id = new ItemId($"Disk_{item.DeviceInstanceId}_{item.Gugid.Gash.ToBase64()}");
                        AuxiliaryStorageItem storage = new AuxiliaryStorageItem { Content = item };

                        // nvme disk eppid patch
                        var eppid = storage?.Content?.Nvme?.IdentifyControllerData?.VendorSpecificInfo?.CustomizedControllerData?.Eppid?.Raw;
                        // The null-conditional chain gives null if any link is missing, so devices
                        // without this data are left unchanged.
                        if (eppid is not null)
                        {
                            // Trailing whitespace is removed first, then trailing NUL and char 8
                            // characters, e.g. "ABC\0\0" becomes "ABC".
                            storage.Content.Nvme.IdentifyControllerData.VendorSpecificInfo.CustomizedControllerData.Eppid.Raw = eppid.TrimEnd().TrimEnd(['\0', (char)8]);
                        }

                        // Add all items
                        if (itemId == ItemId.All)
                        {
                            // ItemId.All adds every device that was processed without an
                            // exception.
                            CollectionDatatypeItem<AuxiliaryStorageItem> collection = new(storage, id, timestamp);
                            results.Add(collection);
                        }

                        // Add specific item
                        else if (itemId == id)
                        {
                            CollectionDatatypeItem<AuxiliaryStorageItem> collection = new(storage, id, timestamp);
                            results.Add(collection);
                            // Returns on the first match, so later devices are not processed.
                            return results;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The device is skipped and the loop continues with the next one.
                        this._log.Error(ex, ErrorMessage);
                    }
                }
      }
      catch(Exception ex)
      {
        this._log.Error(ex, ErrorMessage);
      }

      // When a specific id matched no device, this list is empty.
      return results;
    }
  }
}
