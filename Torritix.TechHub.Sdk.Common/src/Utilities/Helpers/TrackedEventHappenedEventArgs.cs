/*
 * Carries to ThresholdReached subscribers the handler whose count reached the ThresholdTracker
 * maximum.
 */
namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

public class TrackedEventHappenedEventArgs<TEventArgs>: EventArgs
{
    public TrackedEventHappenedEventArgs(EventHandler<TEventArgs> handlerOfInterest)
    {
        HandlerOfInterest = handlerOfInterest;
    }

    public EventHandler<TEventArgs>     HandlerOfInterest { get; }
}
