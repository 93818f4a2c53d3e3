/*
 * Device-level freefall statuses: Ended as zero, Starting as one.
 */
namespace Torritix.TechHub.Devices
{
    internal enum FreefallSensorStatus : uint
    {
        Ended = 0u,
        Starting = 1u,
    }
}
