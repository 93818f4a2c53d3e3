namespace Torritix.TechHub.Common.AdHocCollection;

/// <summary>
/// The client app records ad hoc records faster than the collector's throttling threshold allows.
/// </summary>
[Serializable]
public class ThrottledAdHocCollectionException : AdHocCollectionException
{
    public ThrottledAdHocCollectionException() : base("The client app exceeded the ad hoc collection request rate and is throttled.")
    {
    }
}
