/*
 * Flag values for freefall and wake-up interrupt causes, combinable bitwise.
 */
namespace Torritix.TechHub.Devices
{
    [System.Flags]
    internal enum FreefallInterruptionStatus : uint
    {
        Freefall = 1u,
        WakeUp = 2u,
    }
}
