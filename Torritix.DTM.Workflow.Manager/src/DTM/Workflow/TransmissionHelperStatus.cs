/*
 * Lists whether a transmission helper is known, available or unavailable.
 */
namespace Torritix.DTM.Workflow
{
    public enum TransmissionHelperStatus
    {
        Unknown = 0,
        Available = 1,
        Unavailable = 2
    }
}
