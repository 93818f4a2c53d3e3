/*
 * Pairs one keyboard's data with its item id and the time it was collected.
 */
using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

public class KeyboardDataEx
{
    public ItemId ItemId {get; init;}

    public DateTimeOffset CollectionTime {get; init;}

    public KeyboardData? Data {get; init;}
}
