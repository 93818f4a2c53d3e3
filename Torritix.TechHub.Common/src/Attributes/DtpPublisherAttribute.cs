using Torritix.Client.Framework.Common.Annotations;

namespace Torritix.TechHub.Common.Attributes;

/// <summary>
/// Names Torritix as the publisher of a TechHub (DTP) plugin.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class DtpPublisherAttribute : PublisherAttribute
{
    public DtpPublisherAttribute()
    {
        Name = "Torritix Inc.";
    }
}
