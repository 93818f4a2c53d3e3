using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using MbnApi;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// WWANDynamicData Extension
    /// </summary>
    public class WWANDynamicDataEx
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
        /// Gets or sets the WWANDynamicData
        /// </summary>
        public WWANDynamicData Data { get; set; }
    }

    /// <summary>
    /// The WWAN dynamic data retriever implementation
    /// </summary>
    public class WWANDynamicDataRetriever : DebugExProperty, IWWANDynamicDataRetriever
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
        public WWANDynamicDataRetriever(IDtpLog log)
            : base(log)
        {
            _log = log;
            _utility = new WWANUtility(log);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets all the WWAN dynamic data
        /// </summary>
        /// <returns>A list of WWANDynamicDataEx</returns>
        public List<WWANDynamicDataEx> GetAllWWANDynamicData()
        {
            //
            // NOTE: Assume that there are no detectable WWAN modems on this system
            //
            List<WWANDynamicDataEx> dataItems = null;

            // Null is passed straight back so the plugin can tell that no modems were listed apart
            // from modems that all failed, which gives an empty list.
            IMbnConnection[] connections = _utility.GetImbInterfaceData();
            if (connections == null)
            {
                return null;
            }

            // The capacity is sized for every connection, though failed modems are not added.
            dataItems = new List<WWANDynamicDataEx>(connections.Length);
            foreach (var connection in connections)
            {
                // One failing modem is logged and skipped so the others still get reported.
                WWANDynamicDataEx wwanDynamicDataEx = CreateWWANDynamicDataEx(connection);
                if (wwanDynamicDataEx == null)
                {
                    _log.Error(WWANPlugin.ErrorMessage)
                        .Debug("GetAllWWANDynamicData: Fail to get WWAN dynamic data, skip " + connection?.InterfaceID + " to next.");
                    continue;
                }

                dataItems.Add(wwanDynamicDataEx);
            }

            return dataItems;
        }
        #endregion

        #region Private Methods

        private WWANDynamicDataEx CreateWWANDynamicDataEx(IMbnConnection connection)
        {
            WWANDynamicDataEx ret;
            try
            {
                // A null entry is treated like a failed modem and skipped by the caller.
                if (connection == null)
                {
                    return null;
                }

                //IMbnInterface object, representing an Interface, has properties and events for the application to use
                IMbnInterface mobileInterface = ((IMbnInterfaceManager)new MbnInterfaceManager()).GetInterface(connection.InterfaceID);
                if (mobileInterface == null)
                {
                    return null;
                }

                //IMbnInterfaceCapability is a structure containing the capabilities of a host device
                MBN_INTERFACE_CAPS interfaceCaps = mobileInterface.GetInterfaceCapability();
                // The model takes part in the ItemId, so it is normalised to an empty string,
                // never null, before building the id.
                var model = string.IsNullOrEmpty(interfaceCaps.model) ? string.Empty : interfaceCaps.model;

                // The ItemId is built the same way as in WWANRetriever, so dynamic and identity
                // items for one modem share an id.
                ret = new WWANDynamicDataEx
                {
                    ItemId = new ItemId($"Wwan_{_utility.GetWWanPnPDeviceIdOrDefault(model, connection.InterfaceID)}"),
                    CollectionTime = DateTimeOffset.UtcNow,
                    Data = new WWANDynamicData(),
                };

                // Each property is read through TryGet on its own, so one failed query leaves only
                // that property unset and does not drop the modem.
                _utility.TryGet(() => ret.Data.ReadyState = (MbnReadyState)mobileInterface.GetReadyState(),
                                                                        nameof(WWANDynamicData.ReadyState));

                // An empty provider name is stored as null.
                _utility.TryGet(() => ret.Data.ProviderName = ToStringOrNull(mobileInterface.GetHomeProvider().providerName),
                                                                        nameof(WWANDynamicData.ProviderName));

                // IMbnSignal object containing information about signal quality obtaind from the radio modem. get_SignalStrength returns signal strength state.
                _utility.TryGet(() => ret.Data.SignalStrengthInDbm = GetSignalStrengthByCodedValue((int)((IMbnSignal)mobileInterface).GetSignalStrength()),
                                                                        nameof(WWANDynamicData.SignalStrengthInDbm));
            }
            catch (Exception ex)
            {
                // Any failure outside the TryGet calls discards the whole item, and the caller
                // skips this modem.
                _log.Error(WWANPlugin.ErrorMessage)
                   .Debug($" An exception occurred while creating {nameof(CreateWWANDynamicDataEx)}: {ex}");
                return null;
            }

            return ret;
        }

        /// <summary>
        /// Converter for SignalStrength
        /// </summary>
        /// <param name="codedValue"></param>
        /// <returns>A value from -113 dBm to -51 dBm, with a hex value from 0x1F to 0</returns>
        private long? GetSignalStrengthByCodedValue(int codedValue)
        {
            // Coded values above 31 are outside the 0 to 31 scale; they are logged and stored as
            // null.
            if (codedValue > 31)
            {
                _log.Error(WWANPlugin.ErrorMessage)
                    .Debug($"{nameof(GetSignalStrengthByCodedValue)}: CodedValue is out of range: {codedValue}");
                return null;
            }

            // Each coded step is 2 dBm above -113. For example, 0 gives -113, 15 gives -83 and 31
            // gives -51. Negative inputs are returned unchanged.
            return codedValue < 0 ? codedValue : (long)codedValue * 2 - 113;
        }

        /// <summary>
        /// Empty and null strings both become null.
        /// </summary>
        internal static string ToStringOrNull(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }
        #endregion Private Methods
    }
}
