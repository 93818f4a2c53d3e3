/*
 * Describes an analysis datatype. The public constructor runs ValidateDependency on every
 * dependency rule and then keeps the sequence as given. Newtonsoft.Json uses the private
 * constructor and private init to restore DependencyRules from saved data without rerunning that
 * validation.
 */
using System;
using System.Collections.Generic;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;

namespace Torritix.TechHub.Metadata;

public class AnalysisDatatypeMetadata : DatatypeMetadata<AnalysisDatatypeMetadata>,
                                        IAnalysisDatatypeMetadata, IDependencyRules {
    [JsonProperty]
    public IEnumerable<DependencyRulesBase> DependencyRules { get; private init; }

    public AnalysisDatatypeMetadata(DatatypeId datatypeId, string name, Version version,
                                    CommodityType commodityType, DatatypeState defaultState,
                                    string definitionFileName,
                                    IEnumerable<DependencyRulesBase> datatypeDependencies) :
        base(datatypeId, name, version, commodityType, defaultState, definitionFileName) {
        // An exception from any rule stops construction before DependencyRules is set.
        foreach (DependencyRulesBase dependency in datatypeDependencies) {
            dependency.ValidateDependency();
        }

        DependencyRules = datatypeDependencies;
    }

    [JsonConstructor]
    private AnalysisDatatypeMetadata() { }
}
