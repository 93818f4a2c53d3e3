using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary> Non functional attribute. Only used to provide compile-time metadata for an IPrebootBiosIqSource implementation </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class PrebootBiosIqSourceAttribute : Attribute
    {
    }
}
