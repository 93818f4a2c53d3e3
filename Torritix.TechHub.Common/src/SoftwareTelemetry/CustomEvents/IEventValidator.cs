/*
 * Checks a custom software telemetry event on its own or together with an associated file.
 */
using Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents
{
    public interface IEventValidator
    {
        void Validate(CustomSoftwareTelemetryEvent eventValue);

        void Validate(CustomSoftwareTelemetryEvent eventValue, AssociatedFile associatedFile);

    }
}
