/*
 * Pairs a commodity interface identifier with a Type value.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;
/// <summary>
/// Record equality compares both the identifier and the Type.
/// </summary>
internal record SupportedInterfaces(CommodityInterfaceId InterfaceId, Type InterfaceType)
{
 
}
