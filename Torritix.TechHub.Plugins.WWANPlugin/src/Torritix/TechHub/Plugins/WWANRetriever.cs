using System;
using System.Collections.Generic;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using MbnApi;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// WWANData Extension
    /// </summary>
    public class WWANDataEx
    {
        /// <summary>
        /// Gets or sets the ItemId
        /// </summary>
        public ItemId ItemId { get; set; }

        /// <summary>
        /// Gets or sets the CollectionTime
        /// </summary>
        public DateTimeOffset CollectionTime { get; set; }

        /// <summary>
        /// Gets or sets the WWAN data
        /// </summary>
        public WWANData Data { get; set; }
    }

    /// <summary>
    /// The WWAN retriever
    /// </summary>
    public class WWANRetriever : DebugExProperty, IWWANRetriever
    {
        #region Members
        private readonly IDtpLog _log;
        private readonly WWANUtility _utility;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="log">A reference to the DTP logger</param>
        public WWANRetriever(IDtpLog log)
            : base(log)
        {
            _log = log;
            _utility = new WWANUtility(log);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets all the WWAN data.
        /// </summary>
        /// <returns>A list of WWANDataEx</returns>
        public List<WWANDataEx> GetAllWWANData()
        {
            //
            // NOTE: Assume that there are no detectable WWAN modems on this system
            //
            List<WWANDataEx> dataItems = null;

            // Null means no modem list was read, and it is passed through so the plugin returns an
            // empty result.
            IMbnConnection[] connections = _utility.GetImbInterfaceData();
            if (connections == null)
            {
                return null;
            }

            dataItems = new List<WWANDataEx>(connections.Length);
            foreach (var connection in connections)
            {
                // A modem whose identity cannot be read is logged and skipped, and the remaining
                // modems are still reported.
                WWANDataEx dataItem = CreateWWANDataEx(connection);
                if (dataItem == null)
                {
                    _log.Error(WWANPlugin.ErrorMessage)
                            .Debug("GetAllWWANData: Fail to get WWAN info, skip " + connection?.InterfaceID + " to next.");
                    continue;
                }

                dataItems.Add(dataItem);
            }

            return dataItems;
        }
        #endregion

        #region Private Methods

        private WWANDataEx CreateWWANDataEx(IMbnConnection connection)
        {
            try
            {
                // A null connection gives null, which the caller treats as a failed modem.
                if (connection == null)
                {
                    return null;
                }

                //IMbnInterface object, representing an Interface, has properties and events for the application to use
                IMbnInterface wwan = ((IMbnInterfaceManager)new MbnInterfaceManager()).GetInterface(connection.InterfaceID);
                if (wwan == null)
                {
                    return null;
                }

                //IMbnInterfaceCapability is a structure containing the capabilities of a host device
                MBN_INTERFACE_CAPS wwanCaps = wwan.GetInterfaceCapability();
                // Missing capability strings become empty strings, so the stored model and
                // manufacturer are never null.
                var deviceID = string.IsNullOrEmpty(wwanCaps.deviceID) ? string.Empty : wwanCaps.deviceID;
                var model = string.IsNullOrEmpty(wwanCaps.model) ? string.Empty : wwanCaps.model;
                var manufacturer = string.IsNullOrEmpty(wwanCaps.manufacturer) ? string.Empty : wwanCaps.manufacturer;

                // The id prefix and construction must stay in step with WWANDynamicDataRetriever,
                // because the same modem must get the same ItemId in both.
                return new WWANDataEx
                {
                    ItemId = new ItemId($"Wwan_{_utility.GetWWanPnPDeviceIdOrDefault(model, connection.InterfaceID)}"),
                    CollectionTime = DateTimeOffset.UtcNow,
                    Data = new WWANData()
                    {
                        IMEINumber = long.TryParse(deviceID, out var result) ? result : 0,
                        Model = model,
                        Manufacturer = manufacturer
                    },
                };
            }
            catch (Exception ex)
            {
                // Any exception, including from the COM calls, discards only this modem's item.
                _log.Error(WWANPlugin.ErrorMessage)
                    .Debug($" An exception occurred while creating {nameof(CreateWWANDataEx)}: {ex}");
                return null;
            }
        }
        #endregion Private Methods
    }
}
