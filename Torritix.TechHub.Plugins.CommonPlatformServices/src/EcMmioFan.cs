/*
 * Holds one fan's index, type and name, all fixed at construction, and reads its current speed
 * from the embedded controller over MMIO. Speed is requested afresh on every call, with no
 * caching.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public sealed class EcMmioFan : DebugExProperty, IFan
    {
        private readonly IMmioCaller _caller;
        private readonly IDtpLog _log;

        /// <summary>
        /// The log is passed to the DebugExProperty base and also kept in this class.
        /// </summary>
        public EcMmioFan(int index, FanType fanType, string name, IMmioCaller ecMmioCaller, IDtpLog log) : base(log)
        {
            this._caller = ecMmioCaller;
            this._log = log;
            this.Index = index;
            this.Type = fanType;
            this.Name = name;
        }

        /// <summary>
        /// The fan index
        /// </summary>
        public int Index { get; init; }

        /// <summary>
        /// The fan type
        /// </summary>
        public FanType Type {  get; init; }

        /// <summary>
        /// The fan name
        /// </summary>
        public string Name { get; init; }

        public ItemId ItemId { get; }


        /// <summary>
        /// Sends the fan index as the single payload byte. The cast keeps only the low 8 bits, so
        /// index 257 is sent as 1. EcMmioFanHelper parses the raw reply into a nullable speed.
        /// </summary>
        public int? GetCurrentSpeed() => EcMmioFanHelper.GetCurrentSpeed(EcMmioFanRequest.SendFanSpeedRequest(_caller, [(byte)this.Index]).Data.Data);

        public FanState GetCurrentState()
        {
            throw new NotImplementedException();
        }

        public int? GetNominalSpeed(FanState fanState)
        {
            throw new NotImplementedException();
        }

        public int? GetNumberSamplingIntervals()
        {
            throw new NotImplementedException();
        }

        public int? GetNumberValidSamples()
        {
            throw new NotImplementedException();
        }

        public int? GetSpeedTolerance(FanState fanState)
        {
            throw new NotImplementedException();
        }

        public void SetCurrentState(FanState fanState)
        {
            throw new NotImplementedException();
        }
    }
}
