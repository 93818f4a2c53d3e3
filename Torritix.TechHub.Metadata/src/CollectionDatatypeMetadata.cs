/*
 * Describes a collection datatype with its trigger, volatility and two collection intervals. The
 * main constructor validates both enums, requires each interval to be at least one second, and
 * requires the default to be no shorter than the shortest before it stores the values. An older
 * string-based constructor parses its id and version and forwards to it. Newtonsoft.Json restores
 * instances through the private constructor, which skips all of these checks.
 */
using System;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;

namespace Torritix.TechHub.Metadata;

public class CollectionDatatypeMetadata :
    DatatypeMetadata<CollectionDatatypeMetadata>, ICollectionDatatypeMetadata {
    [JsonProperty]
    public CollectionTrigger Trigger { get; private init; }

    [JsonProperty]
    public Volatility Volatility { get; private init; }

    [JsonProperty]
    public TimeSpan DefaultCollectionInterval { get; private init; }

    [JsonProperty]
    public TimeSpan ShortestCollectionInterval { get; private init; }

    [JsonConstructor]
    private CollectionDatatypeMetadata() { }

    public CollectionDatatypeMetadata(DatatypeId datatypeId, string name, Version version,
                                      CommodityType commodityType, string definitionFileName,
                                      DatatypeState defaultState, CollectionTrigger trigger,
                                      Volatility volatility,
                                      TimeSpan defaultCollectionInterval,
                                      TimeSpan shortestCollectionInterval) :
        base(datatypeId, name, version, commodityType, defaultState, definitionFileName) {
        EnumValidator.Validate(trigger);
        EnumValidator.Validate(volatility);

        // Example: a default of 5 s with a shortest of 10 s passes both minimum checks but fails
        // the next one with DisallowedIntervalException. A default of 10 s with a shortest of 5 s
        // passes all three checks.
        if (defaultCollectionInterval < MinimumInterval) {
            throw new
                InvalidIntervalException($"The Default Collection Interval must be greater or equal to {MinimumInterval.TotalSeconds} second(s)!");
        }

        if (shortestCollectionInterval < MinimumInterval) {
            throw new
                InvalidIntervalException($"The Shortest Collection Interval must be greater or equal to {MinimumInterval.TotalSeconds} second(s)!");
        }

        if (defaultCollectionInterval < shortestCollectionInterval) {
            throw new
                DisallowedIntervalException("The Default Collection Interval must be greater or equal to the Shortest Collection Interval.");
        }

        Trigger = trigger;
        Volatility = volatility;
        DefaultCollectionInterval = defaultCollectionInterval;
        ShortestCollectionInterval = shortestCollectionInterval;
    }

    /// <summary>
    /// Arguments are evaluated before the forwarded call, so Version.Parse throws on a null or
    /// malformed version string before any interval or enum check runs.
    /// </summary>
    [Obsolete("This constructor will be removed in a future version" +
              ". Use an alternate one.")]
    public CollectionDatatypeMetadata(
        string datatypeId, string name, string version,
        CommodityType commodityType, string definitionFileName, DatatypeState defaultState,
        CollectionTrigger trigger, Volatility volatility,
        TimeSpan defaultCollectionInterval,
        TimeSpan shortestCollectionInterval) :
        this(new DatatypeId(datatypeId), name,
             Version.Parse(version), commodityType,
             definitionFileName, defaultState, trigger,
             volatility, defaultCollectionInterval,
             shortestCollectionInterval) { }

    /// <summary>
    /// Static fields are set before any constructor runs, even though this one is declared last.
    /// The interval checks compare against it, and the messages print its TotalSeconds, which is 1.
    /// </summary>
    private static readonly TimeSpan MinimumInterval = TimeSpan.FromSeconds(1);
}
