using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Common.Exceptions;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using static Torritix.TechHub.Common.Utilities.BaseClasses.BaseAnalyticsMethodRegistration<Torritix.TechHub.Metadata.AnalysisDatatypeMetadata>;
using static Torritix.TechHub.Sdk.Common.Identifiers.DatatypeId;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

/// <summary>
/// Base class for Analysis plugins.
/// </summary>
public abstract class BaseAnalyzer : BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>, IAnalyzer
{
    /// <summary>
    /// Agent for coordinating plugins and answering requests.
    /// </summary>
    protected readonly Client.Framework.Interfaces.IAgent _agent = Client.Framework.Agent.AgentInstance.Current;

    /// <summary>
    /// Initialize the BaseAnalyzer object.
    /// </summary>
    /// <param name="logId">An identifier used in logging.</param>
    protected BaseAnalyzer([NotNull] string logId)
        : base(logId)
    {
        // retrieve the GUID and version associated with the class
        var pluginInfo = GetType().GetPluginAttribute();
        // The GUID and version come from the class's plugin attribute, so a subclass without one
        // fails during construction.
        FindAndRegisterMethods<AnalysisMethodAttribute>(pluginInfo.GetId(), pluginInfo.GetVersion());
    }

    /// <summary>
    /// Initialize the BaseAnalyzer object.
    /// </summary>
    /// <param name="logId">An identifier used in logging.</param>
    /// <param name="pluginGuid">The plugin's GUID will be used whenever the <see cref="DatatypeId" />'s GUID does not match
    /// the plugin's GUID.</param>
    /// <param name="pluginVersion">The plugin's version will be used whenever the <see cref="DatatypeId" />'s version does
    /// not match the plugin's version.</param>
    protected BaseAnalyzer(string logId, Guid pluginGuid, Version pluginVersion)
        : base(logId)
    {
        FindAndRegisterMethods<AnalysisMethodAttribute>(pluginGuid, pluginVersion);
    }

    /// <inheritdoc />
    public IEnumerable<IAnalysisDatatypeMetadata> GetDatatypeMetadata() => DatatypeMetadata.Values;

    /// <inheritdoc />
    public IEnumerable<IAnalysisDatatypeItem>? RunAnalysis(
        DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime,
        Dictionary<Type, IEnumerable<SampleData>> dependencies, CancellationToken ct)
    {
        try
        {
            if (DatatypeMetadata.TryGetValue(datatypeId, out var metadata) is false)
            {
                var itemSuffix = itemId.IsSpecific ? $", item ID '{itemId}'" : string.Empty;
                throw new DtpException(
                    $"{nameof(RunAnalysis)}: No metadata available for provided datatype ID '{datatypeId}'{itemSuffix} in {GetType()}.");
            }

            // Equal times are allowed, so an empty interval passes this check.
            if (fromTime > toTime)
            {
                var itemSuffix = itemId.IsSpecific ? $", item ID '{itemId}'" : string.Empty;
                throw new InvalidIntervalException(
                    $"{nameof(RunAnalysis)}: fromTime should not be large than toTime for provided datatype ID '{datatypeId}'{itemSuffix} in {GetType()}.");
            }

            // The method expects to receive 0, or 1, analytics metadata per input parameter ISampleData list. So fail if
            // the number of registered samples doesn't match the number of metadata objects.
            if (metadata.DependencyRules.Any())
            {
                // Both directions are checked, so a missing dependency and an extra, unexpected
                // dependency type are rejected alike. A rule list with no entries skips this
                // check, so any dependencies are then passed through.
                if (metadata.DependencyRules.All(d => dependencies.ContainsKey(d.DatatypeType)) is false ||
                    dependencies.Keys.All(k => metadata.DependencyRules.Select(d => d.DatatypeType).Contains(k)) is false)
                {
                    var itemSuffix = itemId.IsSpecific ? $", item ID '{itemId}'" : string.Empty;
                    throw new DtpException(
                        $"{nameof(RunAnalysis)}: The provided IDatatypeItem list does not match for provided datatypeID '{datatypeId}'{itemSuffix} in {GetType()}.");
                }
            }

            if (!MethodMap.TryGetValue(datatypeId, out var method))
            {
                var itemSuffix = itemId.IsSpecific ? $", item ID '{itemId}'" : string.Empty;
                throw new DtpException(
                    $"{nameof(RunAnalysis)}: No method available for provided datatype ID '{datatypeId}'{itemSuffix} in {GetType()}.");
            }

            // Construct the parameter for the registered method.
            var transformers = new List<object>();
            foreach (var (t, v) in dependencies)
            {
                // Each dependency list goes through the transformer registered for its type. A
                // type with no registered transformer throws KeyNotFoundException here, which the
                // general catch logs and rethrows.
                var transformed = Transformers[t].Invoke(this, [v]);
                transformers.Add(transformed);
            }

            // The constructor receives the transformed values in the dictionary's enumeration
            // order, so that order has to match the constructor's parameter order.
            var dependenciesType = ParametersConstructors[datatypeId];
            var parameters = dependenciesType.Invoke(transformers.ToArray());

            // Invoke the method.
            var args = new object?[] { itemId, fromTime, toTime, parameters, ct };
            var results = method.Invoke(this, args);
            // A null result from the analysis method is passed through as null and is not treated
            // as an error.
            if (results is null)
            {
                return null;
            }

            // Registration only accepts List<AnalysisDatatypeItem<T>>, so this check guards
            // against a method whose actual return value differs from its declared type.
            if (results is not IEnumerable<IAnalysisDatatypeItem> resultsEnumerable)
            {
                var error =
                    $"{nameof(RunAnalysis)}: {GetType()}.{method.Name} is returning a result which cannot be upcast to {typeof(IEnumerable<IAnalysisDatatypeItem>)}.";
                _log?.Error(error);
                throw new DtpException(error);
            }

            return resultsEnumerable;
        }
        catch (TargetInvocationException ex)
        {
            _log?.Error($"{nameof(RunAnalysis)}: {ex.Message}");
            // Rethrows the analysis method's own exception with its original stack trace rather
            // than the reflection wrapper. The following throw is never reached and only satisfies
            // the compiler.
            ExceptionDispatchInfo.Capture(ex.InnerException!).Throw();
            throw;
        }
        catch (Exception ex)
        {
            // TargetInvocationException is caught by the earlier clause, so this logs failures
            // raised in RunAnalysis itself, such as the validation exceptions above.
            _log?.Error($"{nameof(RunAnalysis)}: {ex}");
            throw;
        }
    }

    /// <summary>
    /// Get the plugin attribute associated with the plugin.
    /// </summary>
    /// <returns>Plugin attribute with info for plugin.</returns>
    protected PluginAttribute GetPluginAttribute()
    {
        // Inherited attributes are not searched, so the attribute must be on the concrete type
        // itself.
        var attribute = GetType().GetCustomAttributes(false)?.FirstOrDefault(attr => attr is PluginAttribute);
        return attribute as PluginAttribute ?? throw new DtpException("PluginAttribute is not applied to class");
    }

    /// <summary>
    /// This should be implemented by callers that inherit from this class.  This is called when the DTP
    /// service has started, and it's starting the BaseAnalyzerPlugin subclass.
    /// </summary>
    protected virtual void OnPluginStart()
    {
    }

    /// <summary>
    /// This should be implemented by callers that inherit from this class.  This is called when the DTP
    /// service has stopped, and it's stopping the BaseAnalyzerPlugin subclass.
    /// </summary>
    protected virtual void OnPluginStop()
    {
    }

    /// <summary>
    /// Validate the return type. It should be List&lt;AnalysisDatatypeItem&lt;TDatatype&gt;&gt;.
    /// </summary>
    /// <param name="returnType">Return type of the method.</param>
    /// <param name="datatypeType">Datatype type used in the methods declaration.</param>
    /// <returns>True if the return type is valid, false otherwise.</returns>
    protected override bool ValidateReturnType(Type returnType, out Type? datatypeType)
    {
        datatypeType = null;
        // Only a closed List<> is accepted. IEnumerable<> or an array would fail here even though
        // RunAnalysis could upcast them.
        if (!returnType.IsGenericType || returnType.GetGenericTypeDefinition() != typeof(List<>))
        {
            return false;
        }

        if (returnType.GetGenericArguments().SingleOrDefault() is not Type genericAnalysisListType)
        {
            return false;
        }

        if (!(genericAnalysisListType.IsGenericType &&
              genericAnalysisListType.GetGenericTypeDefinition() == typeof(AnalysisDatatypeItem<>)))
        {
            return false;
        }

        if (genericAnalysisListType.GetGenericArguments().SingleOrDefault() is not Type argumentType)
        {
            return false;
        }

        // The datatype type must be an IMetadataProvider<AnalysisDatatypeMetadata>
        if (!argumentType.IsAssignableTo(typeof(IMetadataProvider<AnalysisDatatypeMetadata>)))
        {
            return false;
        }

        datatypeType = argumentType;
        return true;
    }

    /// <summary>
    /// Validate the provided method arguments as valid for an analyzer.
    /// </summary>
    /// <param name="parameters">Provided parameters</param>
    /// <param name="metadata">Datatype metadata (should be non-null and of type AnalysisProviderMetadata</param>
    /// <param name="dependenciesType">Datatype type returned.</param>
    /// <param name="missingParameters">List of all missing parameters (if returned as false).</param>
    /// <returns>True if the parameters are valid, false otherwise.</returns>
    /// <exception cref="DtpException">Thrown when the method does not have 5 parameters or the dependencies class
    /// does not support the required dependencies.</exception>
    protected override bool ValidateMethodArguments(
        ParameterInfo[] parameters, AnalysisDatatypeMetadata metadata,  out Type dependenciesType, out List<string> missingParameters)
    {
        missingParameters = [];

        // The number of parameters of the method must be 5.
        if (parameters.Length != 5)
        {
            throw new DtpException($"The number of parameters on an analysis method must be 5.");
        }

        // Check 1 - ItemId
        var index = 0;
        if (parameters.ElementAt(index++).ParameterType != typeof(ItemId))
        {
            missingParameters.Add($"{nameof(ItemId)} itemId");
        }

        // Check 2 - DateTimeOffset
        if (parameters.ElementAt(index++).ParameterType != typeof(DateTimeOffset) ||
            parameters.ElementAt(index++).ParameterType != typeof(DateTimeOffset))
        {
            missingParameters.Add($"{nameof(DateTimeOffset)} fromTime or {nameof(DateTimeOffset)} toTime");
        }

        // Check 3 - class tagged with AnalysisDependenciesAttribute
        var dependenciesParameter = parameters.ElementAt(index++).ParameterType;
        if (dependenciesParameter.GetCustomAttribute<AnalysisDependenciesAttribute>() is null)
        {
            missingParameters.Add($"class tagged with {nameof(AnalysisDependenciesAttribute)}");
        }

        // Check 4 - CancelationToken
        if (parameters.ElementAt(index++).ParameterType != typeof(CancellationToken) &&
            parameters.ElementAt(index - 1).ParameterType != typeof(ValueType))
        {
            missingParameters.Add($"{nameof(CancellationToken)} cancellationToken");
        }

        // Check 5 - check that the class tagged with AnalysisDependenciesAttribute supports the dependencies needed
        var properties = dependenciesParameter.GetProperties().Select(p => p.PropertyType);
        // Only collection-type dependencies are checked against CollectionSample properties. For
        // example, a dependency X requires a property of type IEnumerable<CollectionSample<X>>.
        var requiredSamplesList = metadata.DependencyRules.Select(d => d.DatatypeType).Where(d => d.IsAssignableTo(typeof(IMetadataProvider<CollectionDatatypeMetadata>))).Distinct();
        if (!requiredSamplesList.All(d => properties.Contains(typeof(IEnumerable<>).MakeGenericType(typeof(BaseAnalyticsMethodRegistration<>.CollectionSample<>).MakeGenericType(typeof(AnalysisDatatypeMetadata), d)))))
        {
            throw new DtpException("The class tagged with AnalysisDependenciesAttribute does not support the dependencies list: " + string.Join(", ", requiredSamplesList));
        }

        // Analysis-type dependencies need IEnumerable<AnalysisSample<X>> properties. A rule type
        // that fits neither metadata kind is not checked here.
        var requiredDependenciesList = metadata.DependencyRules.Select(d => d.DatatypeType).Where(d => d.IsAssignableTo(typeof(IMetadataProvider<AnalysisDatatypeMetadata>))).Distinct();
        if (!requiredDependenciesList.All(d => properties.Contains(typeof(IEnumerable<>).MakeGenericType(typeof(BaseAnalyticsMethodRegistration<>.AnalysisSample<>).MakeGenericType(typeof(AnalysisDatatypeMetadata), d)))))
        {
            throw new DtpException("The class tagged with AnalysisDependenciesAttribute does not support the dependencies list: " + string.Join(", ", requiredDependenciesList));
        }

        dependenciesType = dependenciesParameter;

        // Return true only if no missing parameters were detected.
        return missingParameters.Any() is false;
    }

    /// <summary>
    /// Group the provided samples by their item ID.
    /// </summary>
    /// <typeparam name="TDatatype">The type of the datatype.</typeparam>
    /// <param name="samples">The list of samples to group.</param>
    /// <returns>A list of samples grouped by item ID.</returns>
    protected Dictionary<ItemId, List<CollectionSample<TDatatype>>> GroupSamplesByItemId<TDatatype>(List<CollectionSample<TDatatype>> samples) where TDatatype : class, IMessage<TDatatype>, new()
    {
        // Samples keep their input order within each group. An empty list gives an empty
        // dictionary.
        return samples.GroupBy(s => s.ItemId, s => s, (Key, Values) => (Key, Values)).ToDictionary(r => r.Key, r => r.Values.ToList());
    }
    
    /// <summary>
    /// This attribute marks a method as an analysis method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    protected class AnalysisMethodAttribute : System.Attribute
    {
        
    }
    
    /// <summary>
    /// This attribute marks a class usable as the dependencies parameter of a method tagged with
    /// <see cref="AnalysisMethodAttribute"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    protected class AnalysisDependenciesAttribute : System.Attribute
    {
        
    }
}
