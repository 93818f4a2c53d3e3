/*
 * Declares a contract with two methods, returning BiosIqEx lists keyed by a time or by a Type.
 */
using System;
using System.Collections.Generic;


namespace Torritix.TechHub.Plugins
{
    public interface IBiosIqRetriever
    {
        List<BiosIqEx> GetPrebootBiosIq(DateTime lastCollectionTime);
        List<BiosIqEx> GetEcMmioBiosIq(Type scenarioType);
    }
}
