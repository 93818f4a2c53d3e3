/*
 * Provides the shared machinery for alert plugins. On construction it registers the subclass's
 * methods marked with AlertMethodAttribute. RunAlert later uses reflection to send a datatype id
 * to its registered method. Each call first checks the supplied dependency samples against the
 * datatype's dependency rules and turns them into one dependencies object. It then invokes the
 * plugin method once per distinct alert parameters value and fans the results out to each client
 * app. The two Validate overrides define the signature an alert method must have: a List of
 * AlertDatatypeItem results and four arguments in a fixed order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

using Google.Protobuf;

using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;

using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

public abstract class BaseAlerter : BaseAnalyticsMethodRegistration<AlertDatatypeMetadata>, IAlerter
{
    /// <summary>
    /// Read from AgentInstance.Current once per instance, when the instance is constructed.
    /// </summary>
    protected readonly IAgent _agent = AgentInstance.Current;

    protected BaseAlerter(string logId) : base(logId)
    {
        var pluginAttribute = GetType().GetPluginAttribute();
        // Registers the subclass's AlertMethodAttribute methods under the id and version taken
        // from the class's plugin attribute.
        FindAndRegisterMethods<AlertMethodAttribute>(pluginAttribute.GetId(), pluginAttribute.GetVersion());
    }

    // This constructor is here for unit test
    protected BaseAlerter(string logId, Guid pluginGuid, Version pluginVersion) : base (logId)
    {
        // Same registration, but the id and version come from the caller instead of from an
        // attribute on the class.
        FindAndRegisterMethods<AlertMethodAttribute>(pluginGuid, pluginVersion);
    }

    public IEnumerable<IAlertDatatypeMetadata> GetDatatypeMetadata()
    {
        return DatatypeMetadata.Values;
    }

    /// <summary>
    /// Returns the alerts fired for each client app, each paired with that app's parameters. Errors
    /// are logged and rethrown, with reflection wrappers removed.
    /// </summary>
    public Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem)>> RunAlert(DatatypeId datatypeId, ItemId itemId, Dictionary<ClientAppId, IAlertParameters> clientAppAndParameters, Dictionary<Type, IEnumerable<SampleData>> dependencies, CancellationToken ct)
    {
        // Runs before the try block, so a dependency mismatch is thrown without being logged here.
        ValidateDependencies(datatypeId, dependencies);

        try
        {
            var pluginMethod = GetPluginAlerterMethod(datatypeId);

            // Every client app shares this one dependencies object, built by the datatype's
            // registered constructor from the transformed dependency samples.
            var alertParameters = ParametersConstructors[datatypeId].Invoke(GetOrderedDependencyArguments(dependencies));

            var returnValue = new Dictionary<ClientAppId, IEnumerable<(IAlertParameters, IAlertDatatypeItem)>>();
            var alertsFiredPerAlertParameters = new Dictionary<IAlertParameters, IEnumerable<IAlertDatatypeItem>>();
            foreach (var (clientApp, parameter) in clientAppAndParameters)
            {
                // Client apps with equal parameters reuse the first result, so the plugin method
                // runs once per distinct parameters value. Apps A and B sharing parameters P cause
                // one invocation, and both get P paired with the same alerts. Equality follows the
                // parameters type's Equals and GetHashCode.
                if (alertsFiredPerAlertParameters.TryGetValue(parameter, out var alerts))
                {
                    returnValue[clientApp] = alerts.Select(x => (parameter, x));
                }
                else
                {
                    // Argument order must match the signature enforced by ValidateMethodArguments:
                    // item id, the app's alert parameters, the shared dependencies object, then
                    // the cancellation token.
                    var parameters = new object[] { itemId, parameter, alertParameters, ct };

                    var results = pluginMethod.Invoke(this, parameters);

                    // A null result leaves this app out of the return value and is not cached, so
                    // a later app with the same parameters invokes the method again.
                    if (results != null)
                    {
                        var returnedAlerts = results as IEnumerable<IAlertDatatypeItem>;

                        if (returnedAlerts == null)
                        {
                            var msg = $"{nameof(RunAlert)}: {GetType()}.{pluginMethod.Name} is returning a result which cannot be upcast to {typeof(IEnumerable<IAlertDatatypeItem>)}.";
                            _log?.Error(msg);
                            throw new DtpException(msg);
                        }

                        // Pairing is deferred; the Select runs over the returned alerts each time
                        // a caller enumerates this entry.
                        returnValue[clientApp] = returnedAlerts.Select(x => (parameter, x));
                        alertsFiredPerAlertParameters[parameter] = returnedAlerts;
                    }
                }
            }

            return returnValue;
        }
        catch (TargetInvocationException tex)
        {
            _log?.Error($"{nameof(RunAlert)}: {tex.Message}");
            // Rethrows the exception raised inside the reflected call with its original stack
            // trace. Callers therefore see the plugin's own exception type rather than
            // TargetInvocationException.
            ExceptionDispatchInfo.Capture(tex.InnerException!).Throw();
            throw; // Keeps compiler happy.
        }
        catch (Exception ex)
        {
            _log?.Error($"{nameof(RunAlert)}: {ex}");
            throw;
        }

        void ValidateDependencies(DatatypeId datatypeId, Dictionary<Type, IEnumerable<SampleData>> types)
        {
            var metadata = GetMetadata(datatypeId);

            var rules = metadata.DependencyRules;

            // With no rules, any dependency dictionary is accepted, including an empty one.
            if (!rules.Any())
            {
                return;
            }

            // Requires the rule types and the supplied keys to form the same set. With rules {X,
            // Y}, keys {X} fail the first test and keys {X, Y, Z} fail the second. Several rules
            // for one type still need just one key.
            var isValid = rules.All(id => types.ContainsKey(id.DatatypeType))
                && types.Keys.All(rules.Select(id => id.DatatypeType).Contains);

            if (!isValid)
            {
                throw new DtpException($"{nameof(RunAlert)}: The provided IDatatypeItem list does not match for provided Datatype ID '{datatypeId}' in {GetType()}.");
            }
        }

        AlertDatatypeMetadata GetMetadata(DatatypeId datatypeId)
        {
            if (DatatypeMetadata.TryGetValue(datatypeId, out var metadata))
            {
                return metadata;
            }

            throw new DtpException($"{nameof(RunAlert)}: No metadata available for provided Datatype '{datatypeId}' in {GetType()}.");
        }

        MethodInfo GetPluginAlerterMethod(DatatypeId datatypeId)
        {
            if (MethodMap.TryGetValue(datatypeId, out var method))
            {
                return method;
            }

            throw new DtpException($"{nameof(RunAlert)}: No suitable method available for provided Datatype '{datatypeId}' in {GetType()}.");
        }

        // Transforms each dependency group with the method registered for its type. The results
        // come back in the dictionary's enumeration order, which is the order the constructor
        // receives them.
        object?[] GetOrderedDependencyArguments(Dictionary<Type, IEnumerable<SampleData>> dependencies)
        {
            List<object?> items = [];

            foreach ((var type, var datatypeItems) in dependencies)
            {
                // The whole sample sequence for one type is passed as the transformer's single
                // argument.
                var item = Transformers[type].Invoke(this, [datatypeItems]);
                items.Add(item);
            }

            return [.. items];
        }
    }

    protected PluginAttribute GetPluginAttribute()
    {
        var attributes = GetType().GetCustomAttributes(false);
        // GetCustomAttributes(false) looks only at attributes declared on the concrete type, so a
        // subclass of a decorated class does not pick up its PluginAttribute. If the attribute is
        // absent, this throws.
        return attributes?.FirstOrDefault(attr => attr is PluginAttribute) as PluginAttribute
            ?? throw new DtpException("PluginAttribute is not applied to class");
    }

    /// <summary>
    /// Marker type passed to FindAndRegisterMethods in both constructors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    protected class AlertMethodAttribute : Attribute
    { }

    /// <summary>
    /// Required on the type of an alert method's third parameter; ValidateMethodArguments checks
    /// for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    protected class AlertDependenciesAttribute : Attribute
    { }

    #region From BaseAnalyticsMethodRegistration<TMetadata>
    /// <summary>
    /// No-op hook; BaseAlerterPlugin calls it from OnStartPlugin, and overrides may add setup.
    /// </summary>
    protected virtual void OnPluginStart()
    { }

    protected virtual void OnPluginStop()
    { }

    /// <summary>
    /// Accepts only List&lt;AlertDatatypeItem&lt;T&gt;&gt; where T is an
    /// IMetadataProvider&lt;AlertDatatypeMetadata&gt;, and reports T as the datatype type.
    /// List&lt;AlertDatatypeItem&lt;Foo&gt;&gt; yields Foo, while an IEnumerable or a list of any
    /// other item type returns false.
    /// </summary>
    protected override bool ValidateReturnType(Type returnType, out Type? datatypeType)
    {
        datatypeType = null;

        // List<T2> where T2 is AlertDatatypeItem
        if (!returnType.IsGenericType || returnType.GetGenericTypeDefinition() != typeof(List<>))
        {
            return false;
        }

        // T2 where T2 is AlertDatatypeItem<T3>
        var type = returnType.GetGenericArguments().SingleOrDefault();
        if (type == null || !type.IsGenericType || type.GetGenericTypeDefinition() != typeof(AlertDatatypeItem<>))
        {
            return false;
        }

        // T3 where T3 is IMetadataProvider
        type = type.GetGenericArguments().SingleOrDefault();
        // type is non-null here because AlertDatatypeItem<> has exactly one generic argument.
        if (!type!.IsAssignableTo(typeof(IMetadataProvider<AlertDatatypeMetadata>)))
        {
            return false;
        }

        datatypeType = type;

        return true;
    }

    /// <summary>
    /// A wrong parameter count or an unsupported dependencies class throws. Wrong types at the four
    /// positions are instead collected as descriptions in missingParameters and make the method
    /// return false.
    /// </summary>
    protected override bool ValidateMethodArguments(ParameterInfo[] parameters, AlertDatatypeMetadata metadata, out Type? dependenciesType, out List<string> missingParameters)
    {
        missingParameters = [];

        const int number_of_parameters = 4;
        if (parameters.Length != number_of_parameters)
        {
            var msg = "The number of parameters on an alert method must be 4.";
            throw new DtpException(msg);
        }

        var i = 0;
        if (parameters.ElementAt(i++).ParameterType != typeof(ItemId))
        {
            missingParameters.Add("ItemId itemId");
        }

        // Matches on full name, so two distinct Type objects with the same full name count as
        // equal.
        if (!string.Equals(parameters.ElementAt(i++).ParameterType.FullName, metadata.AlertParametersType.FullName))
        {
            missingParameters.Add("IAlertRule alertRule");
        }

        var dependentDatatypesType = parameters.ElementAt(i++).ParameterType;
        if (dependentDatatypesType.GetCustomAttribute<AlertDependenciesAttribute>() == null)
        {
            missingParameters.Add("class tagged with AlertDependenciesAttribute");
        }

        if (parameters.ElementAt(i++).ParameterType != typeof(CancellationToken) &&
            parameters.ElementAt(i - 1).ParameterType != typeof(ValueType))
        {
            missingParameters.Add("CancellationToken cancellationToken");
        }

        // The provided dependent datatypes class must support the metadata's dependencies
        var properties = dependentDatatypesType.GetProperties().Select(p => p.PropertyType);

        // Each distinct dependency type that is a collection datatype must appear among the
        // dependencies class's public property types as a sequence of its samples. Analysis
        // datatypes are checked the same way below.
        var collectionDependencyTypes = metadata.DependencyRules.Select(d => d.DatatypeType).Where(d => d.IsAssignableTo(typeof(IMetadataProvider<CollectionDatatypeMetadata>))).Distinct();
        var isCollectionSupported = collectionDependencyTypes.All(d => properties.Contains(typeof(IEnumerable<>).MakeGenericType(typeof(CollectionSample<>).MakeGenericType(typeof(AlertDatatypeMetadata), d))));
        if (!isCollectionSupported)
        {
            throw new DtpException("The class tagged with AlertDependenciesAttribute does not support the dependencies list: " + string.Join(", ", collectionDependencyTypes));
        }

        var analysisDependencyTypes = metadata.DependencyRules.Select(d => d.DatatypeType).Where(d => d.IsAssignableTo(typeof(IMetadataProvider<AnalysisDatatypeMetadata>))).Distinct();
        var isAnalysisSupported = analysisDependencyTypes.All(d => properties.Contains(typeof(IEnumerable<>).MakeGenericType(typeof(AnalysisSample<>).MakeGenericType(typeof(AlertDatatypeMetadata), d))));
        if (!isAnalysisSupported)
        {
            throw new DtpException("The class tagged with AlertDependenciesAttribute does not support the dependencies list: " + string.Join(", ", analysisDependencyTypes));
        }

        // Set even when positions were reported missing, so the return value must be checked
        // before using it.
        dependenciesType = dependentDatatypesType;

        return !missingParameters.Any();
    }

    /// <summary>
    /// Drops samples whose ItemId is not specific and groups the rest, keeping input order within
    /// each group. Samples for A, B, A plus one non-specific sample give {A: [first, third], B:
    /// [second]}.
    /// </summary>
    protected Dictionary<ItemId, List<CollectionSample<TDatatype>>> GroupSamplesByItemId<TDatatype>(List<CollectionSample<TDatatype>> samples) where TDatatype : class, IMessage<TDatatype>, new()
    {
        return samples.Where(s => s.ItemId.IsSpecific).GroupBy(s => s.ItemId, s => s, (Key, Values) => (Key, Values)).ToDictionary(r => r.Key, r => r.Values.ToList());
    }
    #endregion
}
