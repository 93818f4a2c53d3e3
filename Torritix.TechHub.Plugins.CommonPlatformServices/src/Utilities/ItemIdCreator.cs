/*
 * Builds fan ids from a counter dictionary owned by the caller. The first fan of a type gets 0,
 * and each later fan of that type increments it, so a CPU, System, CPU sequence gets suffixes 0,
 * 0, 1. The two secondary fan types get "nd" appended after the type name.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

internal static class ItemIdCreator
{
    /// <summary>
    /// Output example: 
    /// 1. Fan_TypeCPU_0
    /// 2. Fan_TypeSystem_0
    /// </summary>
    public static ItemId Create(Dictionary<FanType, int> fanTypeDictionary, FanType fanType)
    {
        if (fanTypeDictionary.ContainsKey(fanType))
        {
            fanTypeDictionary[fanType]++;
        }
        else
        {
            fanTypeDictionary.Add(fanType, 0);
        }

        if (fanType is FanType.DtpFasSecondarySystemFan or FanType.DtpFasSecondaryCpuFan)
        {
            return new ItemId($"Fan_{fanType}nd_{fanTypeDictionary[fanType]}");
        }

        return new ItemId($"Fan_{fanType}_{fanTypeDictionary[fanType]}");
    }
}
