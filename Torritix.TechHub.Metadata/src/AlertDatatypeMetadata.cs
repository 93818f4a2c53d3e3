/*
 * Describes an alert datatype. The public constructor checks the alert type, the parameters type
 * and every dependency rule, then stores them. Newtonsoft.Json fills the same members through the
 * private parameterless constructor, which skips these checks. The parameters type is kept only as
 * its assembly-qualified name and is resolved again each time AlertParametersType is read.
 */
using System;
using System.Collections.Generic;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Newtonsoft.Json;

namespace Torritix.TechHub.Metadata;

public class AlertDatatypeMetadata : DatatypeMetadata<AlertDatatypeMetadata>,
                                     IAlertDatatypeMetadata, IDependencyRules {
    [JsonProperty]
    public IEnumerable<DependencyRulesBase> DependencyRules { get; private init; }

    public IAlertParameters DefaultAlertParameters { get; init; }

    /// <summary>
    /// Private fields are serialized under the public property names, so the JSON keys match the
    /// properties. The properties themselves are JsonIgnore so each value is written only once.
    /// </summary>
    [JsonProperty(nameof(AlertParametersType))]
    private string _alertParametersTypeName;

    [JsonIgnore]
    public Type AlertParametersType => Type.GetType(_alertParametersTypeName);

    [JsonProperty(nameof(AlertType))]
    private AlertType _alertType;

    [JsonIgnore]
    public AlertType AlertType {
        get => _alertType;
        private init => _alertType = value;
    }

    public AlertDatatypeMetadata(DatatypeId datatypeId, string name, Version version,
                                 CommodityType commodityType, DatatypeState defaultState,
                                 string definitionFileName, AlertType alertType,
                                 IEnumerable<DependencyRulesBase> datatypeDependencies,
                                 Type alertParametersType) :
        base(datatypeId, name, version, commodityType, defaultState, definitionFileName) {
        ArgumentNullException.ThrowIfNull(alertParametersType);

        if (!EnumValidator.IsValid(alertType)) {
            throw new ArgumentException($"{alertType} is not valid for {nameof(AlertType)}");
        }

        if (!alertParametersType.IsAssignableTo(typeof(IAlertParameters))) {
            throw new ArgumentException(
                alertParametersType.FullName + " does not inherit from IAlertParameters");
        }

        // The analysis check runs before ValidateDependency and the subscribe check after it. A
        // RealTime alert may subscribe but not depend on analysis rules; any other alert type may
        // depend on analysis rules but not use Subscribe. The sequence is stored as given, so a
        // lazy sequence is enumerated again by later readers.
        foreach (DependencyRulesBase dependency in datatypeDependencies) {
            if (alertType is AlertType.RealTime && dependency.AsNonGeneric() is
                    AnalysisDependencyRule) {
                throw new InvalidOperationException(
                    "Cannot depend on analysis datatypes in real time alerts");
            }

            dependency.ValidateDependency();

            if (alertType is not AlertType.RealTime &&
                dependency.RetrievalOptions is RetrievalOptions.Subscribe) {
                throw new InvalidOperationException(
                    "Cannot subscribe to any datatypes (" +
                    $"{dependency.DatatypeType.Name}) for a computed alert");
            }
        }

        DependencyRules = datatypeDependencies;
        _alertParametersTypeName = alertParametersType.AssemblyQualifiedName;
        AlertType = alertType;
    }

    [JsonConstructor]
    private AlertDatatypeMetadata() { }
}
