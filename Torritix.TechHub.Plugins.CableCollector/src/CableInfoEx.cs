/*
 * Pairs one cable's CableInfo with an instance id and a collection timestamp.
 */
using Torritix.TechHub.Datatypes;
using System;

namespace Torritix.TechHub.Plugins;

public class CableInfoEx
{
    public string InstanceId { get; set; }

    public DateTimeOffset CollectionTime { get; set; }

    public CableInfo Info { get; set; }

}
