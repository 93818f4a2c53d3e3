using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins
{
    public class FanDataEx
    {
        public ItemId ItemId { get; set; }

        public DateTimeOffset CollectionTime { get; set; }

        public FanData Info { get; set; }
    }

    public class FanStaticDataEx
    {
        public ItemId ItemId { get; set; }

        public DateTimeOffset CollectionTime { get; set; }

        public FanStaticData Info { get; set; }
    }

    public class FanDataRetriever : IFanDataRetriever
    {
        private readonly IDtpLog _log;
        private readonly ICommonPlatformServices _cps;

        /// <summary>
        /// Maps platform fan states to sensor states; a state missing from this table is reported
        /// as FanSensorState.FanStateUnknown.
        /// </summary>
        private readonly IReadOnlyDictionary<FanState, FanSensorState> _fanStates = new Dictionary<FanState, FanSensorState>()
        {
            { FanState.Normal, FanSensorState.Normal},
            { FanState.Warning, FanSensorState.Warning},
            { FanState.Critical, FanSensorState.Critical},
            { FanState.Failed, FanSensorState.Failed}
        };

        /// <summary>
        /// Maps platform fan types to sensor types; a type missing from this table is reported as
        /// FanSensorType.FanTypeUnknown. TypeInText still carries the raw name, so unmapped types stay
        /// identifiable.
        /// </summary>
        private readonly IReadOnlyDictionary<FanType, FanSensorType> _fanTypes = new Dictionary<FanType, FanSensorType>()
        {
            { FanType.CPUPrimary, FanSensorType.CpuPrimaryMin },
            { FanType.CPUSecondary, FanSensorType.CpuSecondaryMin },
            { FanType.SystemPrimary, FanSensorType.SystemPrimaryMin },
            { FanType.SystemSecondary, FanSensorType.SystemSecondaryMin },
            { FanType.PowerSupplyPrimary, FanSensorType.PowerSupplyPrimaryMin },
            { FanType.PowerSupplySecondary, FanSensorType.PowerSupplySecondaryMin },
            { FanType.PowerSupplyTertiary, FanSensorType.PowerSupplyTertiaryMin },
            { FanType.GraphicsPrimary, FanSensorType.GraphicsPrimaryMin },
            { FanType.GraphicsSecondary, FanSensorType.GraphicsSecondaryMin },
            { FanType.VariableSpeedPrimary, FanSensorType.VariableSpeedPrimaryMin },
            { FanType.VariableSpeedSecondary, FanSensorType.VariableSpeedSecondaryMin },
            { FanType.SystemTertiary, FanSensorType.SystemVane },
            { FanType.RMAFan, FanSensorType.RMA },
            { FanType.IO, FanSensorType.IO },
            { FanType.TEC, FanSensorType.TEC },
            { FanType.FrontMezz, FanSensorType.FrontMezz },
            { FanType.PCH, FanSensorType.PCH }
        };

        private readonly List<FanStaticDataEx> _fanStaticData;

        public FanDataRetriever(IDtpLog log, ICommonPlatformServices cps)
        {
            _cps = cps;
            _log = log;

            // Static data is enumerated once here and reused by every GetAllFanStaticInfo call. If
            // enumeration fails, the field stays null for the life of this instance.
            _fanStaticData = GetAllFanStaticData();
        }

        public FanDataEx GetFanInfo(ItemId itemId)
        {
            try
            {
                var fan = _cps.GetFan(itemId);
                // A fan that cannot be found and a failed lookup both give null, so callers cannot
                // distinguish them.
                return fan != null ? CreateFanDataEx(fan) : null;
            }
            catch (Exception e)
            {
                _log.Error("Failure during the collection of Fan information.").Debug(e, $"ItemId is {itemId}");
                return null;
            }
        }

        /// <summary>
        /// Retrieves the the information about all the fans
        /// </summary>
        /// <returns>List of Fan Data</returns>
        public List<FanDataEx> GetAllFanInfo()
        {
            try
            {
                // The null-conditional passes a null enumeration through as null. An exception
                // from any single fan discards the whole list, not just that fan.
                return _cps.EnumerateFans()?.Select(fan => CreateFanDataEx(fan)).ToList();
            }
            catch (Exception e)
            {
                _log.Error("Failure during the collection of Fan information.").Debug(e);
                return null;
            }
        }

        /// <summary>
        /// Retrieves the the static information about all the fans
        /// </summary>
        /// <returns>List of Fan Static Data</returns>
        public List<FanStaticDataEx> GetAllFanStaticData()
        {
            try
            {
                // A failure here returns null, which GetAllFanStaticInfo then keeps returning,
                // because it is only called from the constructor.
                List<IFan> fans = _cps.EnumerateFans();

                if (fans == null)
                {
                    return null;
                }

                List<FanStaticDataEx> fanStaticDataList = new List<FanStaticDataEx>();

                foreach (IFan fan in fans)
                {
                    FanStaticDataEx fanStaticData = new FanStaticDataEx()
                    {
                        ItemId = fan.ItemId,
                        CollectionTime = DateTimeOffset.UtcNow,
                        Info = new FanStaticData()
                        {
                            Name = fan.Name ?? string.Empty,
                            Description = "Fan",
                            Type = _fanTypes.TryGetValue(fan.Type, out var fanType) ? fanType : FanSensorType.FanTypeUnknown,
                            TypeInText = fan.Type.ToString()
                        }
                    };

                    fanStaticDataList.Add(fanStaticData);
                }

                return fanStaticDataList;
            }
            catch (Exception e)
            {
                _log.Error("Failure during the collection of Fan information.").Debug(e, $"{nameof(GetAllFanStaticData)}: An exception occurred.");
                return null;
            }
        }

        /// <summary>
        /// Returns the list of fan static data containing information related to all fans.
        /// </summary>
        /// <returns>A list containing <see cref="FanStaticData"/> objects for each fan.</returns>
        public List<FanStaticDataEx> GetAllFanStaticInfo()
        {
            // Returns the same cached list and objects each time, stamping them with the current
            // time so they look freshly collected. Callers share these instances, so changes to
            // them persist across calls.
            _fanStaticData?.ForEach(fan => fan.CollectionTime = DateTimeOffset.UtcNow);
            return _fanStaticData;
        }

        /// <summary>
        /// Creates a new instance of fan data from a fan object.
        /// </summary>
        /// <param name="fan">The fan object which represents a fan.</param>
        /// <returns>A new instance of fan data populated with data from the fan object.</returns>
        private FanDataEx CreateFanDataEx(IFan fan)
        {
            string name = fan.Name ?? string.Empty;
            // The state is read once and passed to the nominal-speed and tolerance getters, so
            // those two values refer to the same state as the reported State.
            FanState state = fan.GetCurrentState();
            FanType type = fan.Type;

            FanDataEx fanData = new FanDataEx()
            {
                ItemId = fan.ItemId,
                CollectionTime = DateTimeOffset.UtcNow,
                Info = new FanData()
                {
                    Name = name,
                    Description = "Fan",
                    Type = _fanTypes.TryGetValue(type, out FanSensorType mappedType) ? mappedType : FanSensorType.FanTypeUnknown,
                    CurrentSpeedInRPM = fan.GetCurrentSpeed().GetValueOrDefault(),
                    NominalSpeedInRPM = fan.GetNominalSpeed(state).GetValueOrDefault(),
                    SpeedToleranceInPercentage = fan.GetSpeedTolerance(state).GetValueOrDefault(),
                    NumberValidSamples = fan.GetNumberValidSamples().GetValueOrDefault(),
                    State = _fanStates.TryGetValue(state, out FanSensorState mappedState) ? mappedState : FanSensorState.FanStateUnknown,
                    TypeInText = type.ToString(),
                    StateInText = state.ToString() ?? string.Empty
                }
            };

            // TypeInText always comes from Enum.ToString and so is normally non-null, making this
            // the raw type name as the capability.
            fanData.Info.Capability.Add(fanData.Info.TypeInText ?? "Fan");

            return fanData;
        }
    }

    /// <summary>
    /// Interface containing methods for retrieving fan data in an extended version.
    /// </summary>
    public interface IFanDataRetriever
    {
        /// <summary>
        /// Retrieves a list of fan details.
        /// </summary>
        /// <returns>A list of fan data containing details of all fans.</returns>
        List<FanDataEx> GetAllFanInfo();

        /// <summary>
        /// Retrieves information about a specific fan based on its identifier.
        /// </summary>
        /// <param name="itemId">The unique identifier of the fan.</param>
        /// <returns>An instance of fan data containing details of the specified fan.</returns>
        FanDataEx GetFanInfo(ItemId itemId);

        /// <summary>
        /// Retrieves a list of fan static details.
        /// </summary>
        /// <returns>A list of fan static data containing details of all fans.</returns>
        List<FanStaticDataEx> GetAllFanStaticInfo();
    }
}
