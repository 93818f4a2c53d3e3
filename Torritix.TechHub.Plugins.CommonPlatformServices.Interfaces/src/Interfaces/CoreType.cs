/*
 * Processor core kinds keyed by raw type codes, with 0 for an unknown core.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

public enum CoreType
{
    Unknown = 0x00,
    ECore = 0x20,
    PCore = 0x40
}
