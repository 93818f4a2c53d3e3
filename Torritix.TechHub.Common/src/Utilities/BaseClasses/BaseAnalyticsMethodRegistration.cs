/*
 * Scans the concrete subclass for methods marked with a given attribute and builds lookup tables
 * keyed by datatype id: the metadata, the method itself and a constructor for the method's
 * dependencies type. For each dependency datatype it also stores a closed generic converter that
 * turns raw SampleData into typed CollectionSample or AnalysisSample wrappers, whose base
 * deserializes the protobuf blob. Subclasses supply the return-type and parameter checks.
 * FindAndRegisterMethods must run before the dictionaries are read; a failing method is logged and
 * skipped, while the others are still registered.
 */
using System.Reflection;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Google.Protobuf;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

#pragma warning disable CA1416

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

/// <summary>
/// TMetadata must carry both a datatype description and dependency rules, because registration
/// reads the DependencyRules list to shape converters and constructors.
/// </summary>
public abstract class BaseAnalyticsMethodRegistration<TMetadata>
where TMetadata : IDatatypeMetadata, IDependencyRules
{
    protected readonly IDtpLog? _log;
    protected readonly DebugEx DebugEx;
    
    /// <summary>
    /// Wraps one collection item, adding its interval and collection id to the common sample
    /// fields.
    /// </summary>
    public class CollectionSample<T> : BaseSample<T>
    where T : class, IMessage<T>, new()
    {
        public TimeSpan? Interval { get; private init; }
        public CollectionId CollectionId { get; private init; }

        public CollectionSample(ICollectionDatatypeItem data, RetrievalOptions flag) : base(data, flag)
        {
            Interval = data.Interval;
            CollectionId = data.CollectionId;
        }
    }

    /// <summary>
    /// Wraps one analysis item, adding the time range the analysis covers.
    /// </summary>
    public class AnalysisSample<T> : BaseSample<T>
    where T : class, IMessage<T>, new()
    {
        public DateTimeOffset FromTime { get; private init; }
        public DateTimeOffset ToTime { get; private init; }

        public AnalysisSample(IAnalysisDatatypeItem data, RetrievalOptions flag) : base(data, flag)
        {
            FromTime = data.FromTime;
            ToTime = data.ToTime;
        }
    }

    /// <summary>
    /// Holds the fields shared by both sample kinds; the payload is deserialized into T when the
    /// sample is constructed.
    /// </summary>
    public abstract class BaseSample<T>
    where T : class, IMessage<T>, new()
    {
        public T Data { get; private init; }
        public ItemId ItemId { get; private init; }
        public DateTimeOffset Timestamp { get; private init; }
        public RetrievalOptions Flag { get; private init; }
        
        
        public BaseSample(IDatatypeItem data, RetrievalOptions flag)
        {
            Data = data.SerializedBlob.Deserialize<T>();
            ItemId = data.ItemId;
            Timestamp = data.Timestamp;
            Flag = flag;
        }
    }

    protected abstract bool ValidateReturnType(Type returnType, out Type datatypeType);
    /// <summary>
    /// The dependenciesType output is later used without a null check when its constructor is
    /// looked up.
    /// </summary>
    protected abstract bool ValidateMethodArguments(ParameterInfo[] parameters, TMetadata metadata, out Type? dependenciesType, out List<string> missingParameters);

    /// <summary>
    /// The four maps are filled during registration and read by subclasses; DatatypeMetadata and
    /// MethodMap are kept in step by RegisterDatatypeMetadata.
    /// </summary>
    protected readonly Dictionary<DatatypeId, TMetadata> DatatypeMetadata = new Dictionary<DatatypeId, TMetadata>();
    protected readonly Dictionary<DatatypeId, MethodInfo> MethodMap = new Dictionary<DatatypeId, MethodInfo>();
    /// <summary>
    /// Keyed by dependency datatype type rather than id, so methods that depend on the same type
    /// share one converter.
    /// </summary>
    protected readonly Dictionary<Type, MethodInfo> Transformers = new Dictionary<Type, MethodInfo>(); 
    protected readonly Dictionary<DatatypeId, ConstructorInfo> ParametersConstructors= new Dictionary<DatatypeId, ConstructorInfo>();

    protected BaseAnalyticsMethodRegistration(string logId)
    {
        _log = DtpLog.Create(logId);
        DebugEx = new DebugEx(_log);
    }

    protected void FindAndRegisterMethods<TMethodAttribute>(Guid ownerGuid, Version ownerVersion)
        where TMethodAttribute : Attribute
    {
        Type pluginClassType = GetType();

        IEnumerable<MethodInfo> methods = pluginClassType.GetMethodsWithAttribute<TMethodAttribute>();

        foreach (MethodInfo method in methods)
        {
            try
            {
                if (!ValidateReturnType(method.ReturnType, out Type datatypeType))
                    throw new DtpException($"Incorrect usage of return type {method.ReturnType} on method {method.Name}. " +
                                           "The method does not return a valid List of DatatypeItem.");

                // The instance exists only to read its Metadata; a type that is not an
                // IMetadataProvider<TMetadata> raises InvalidCastException, which the filter below
                // does not catch.
                TMetadata metadata = ((IMetadataProvider<TMetadata>)Activator.CreateInstance(datatypeType)!).Metadata;

                if (!ValidateMethodArguments(method.GetParameters(), metadata, out Type? dependenciesType, out List<string>? missingParameters))
                    throw new DtpException($"Incorrect parameter list on method {method.Name}. " +
                                           $"The method does not have parameter {string.Join(", ", missingParameters)}");
                
                // Duplicates are rejected before any map changes, so the first method registered
                // for an id wins.
                if (DatatypeMetadata.ContainsKey(metadata.DatatypeId))
                    throw new DtpException($"There are multiple metadata definitions for datatype '{datatypeType.Name}'...");
                
                if (MethodMap.ContainsKey(metadata.DatatypeId))
                    throw new DtpException($"There are multiple analytics methods defined for datatype '{datatypeType.Name}'...");
                
                // These are open generic definitions; CreateTransformers closes them once per
                // dependency type.
                MethodInfo? convertCollectionSamplesMethod = typeof(BaseAnalyticsMethodRegistration<TMetadata>)
                            .GetMethod(nameof(ConvertCollectionSamples), BindingFlags.Instance | BindingFlags.NonPublic);
                MethodInfo? convertAnalysisSamplesMethod = typeof(BaseAnalyticsMethodRegistration<TMetadata>)
                            .GetMethod(nameof(ConvertAnalysisSamples), BindingFlags.Instance | BindingFlags.NonPublic);
                 
                // Converters are added before the constructor check, so they stay in Transformers
                // even if this method is rejected below.
                CreateTransformers(metadata, convertCollectionSamplesMethod!, convertAnalysisSamplesMethod!);

                ConstructorInfo? constructorInfo = GetDependencyConstructor(dependenciesType!, metadata);

                if (constructorInfo is null)
                {
                    throw new DtpException($"The constructor for {dependenciesType!.Name} did not match the dependencies list " +
                                           $"{string.Join(", ", metadata.DependencyRules.Select((DependencyRulesBase d) => $"IEnumerable<Sample<{d.DatatypeType.Name}>>"))}");
                }

                ParametersConstructors.TryAdd(metadata.DatatypeId, constructorInfo);
                metadata.PluginId = ownerGuid;
                metadata.PluginVersion = ownerVersion;
                
                RegisterDatatypeMetadata(datatypeType, metadata, method);
            }
            catch (Exception e) when (e is DtpException or NotImplementedException)
            {
                // Only DtpException and NotImplementedException are logged here, and the loop goes
                // on to the next method; other exceptions, such as the InvalidOperationException
                // from the helpers, end the scan.
                string msg = $"{pluginClassType.Name}: Error building metadata and routing information: {e.Message}";
                _log?.Error(msg);
            } 
        }

        // Builds the constructor signature the dependencies type must expose: one IEnumerable
        // parameter per distinct dependency type, in first-seen order. For rules on A
        // (collection), B (analysis), A, it looks for (IEnumerable<CollectionSample<A>>,
        // IEnumerable<AnalysisSample<B>>); GetConstructor returns null when no public constructor
        // matches exactly.
        ConstructorInfo? GetDependencyConstructor(Type parametersType, TMetadata metadata)
        {
            List<Type> dependencies = new List<Type>();

            IEnumerable<Type> dependencyTypes = metadata.DependencyRules.Select((rule) => rule.DatatypeType).Distinct();
            foreach (var dependentType in dependencyTypes)
            {
                // Collection is tested first, so a type implementing both provider interfaces is
                // treated as a collection datatype.
                if (IsCollectionDatatypeItem<TMethodAttribute>(dependentType))
                {
                    // The nested sample types are generic in the outer TMetadata too, so it is
                    // passed as the first type argument.
                    dependencies.Add(typeof(IEnumerable<>).MakeGenericType(typeof(CollectionSample<>).MakeGenericType(typeof(TMetadata), dependentType)));
                }
                else if (IsAnalysisDatatypeItem<TMethodAttribute>(dependentType))
                {
                    dependencies.Add(typeof(IEnumerable<>).MakeGenericType(typeof(AnalysisSample<>).MakeGenericType(typeof(TMetadata), dependentType)));
                }
                else
                {
                    throw new InvalidOperationException($"Unable to resolve {dependentType.Name} to one of {nameof(IMetadataProvider<CollectionDatatypeMetadata>)} or {nameof(IMetadataProvider<AnalysisDatatypeMetadata>)}");
                }

            }

            return parametersType.GetConstructor(dependencies.ToArray());
        }

        // The ContainsKey check skips types already added by this or an earlier method, so
        // repeated dependency types never make Add throw.
        void CreateTransformers(TMetadata originalMetadata, MethodInfo collectionTransformerMethod, MethodInfo analysisTransformerMethod)
        {
            foreach (var dependentType in originalMetadata.DependencyRules.Select(d => d.DatatypeType))
            {
                if (!Transformers.ContainsKey(dependentType))
                {
                    if (IsCollectionDatatypeItem<TMethodAttribute>(dependentType))
                    {
                        Transformers.Add(dependentType, collectionTransformerMethod.MakeGenericMethod(dependentType));
                    }
                    else if (IsAnalysisDatatypeItem<TMethodAttribute>(dependentType))
                    {
                        Transformers.Add(dependentType, analysisTransformerMethod.MakeGenericMethod(dependentType));
                    }
                    else
                    {
                        throw new InvalidOperationException($"Cannot resolve dependencyType {dependentType.Name} to one of" +
                                                            $"{nameof(IMetadataProvider<CollectionDatatypeMetadata>)} or" +
                                                            $" or {nameof(IMetadataProvider<AnalysisDatatypeMetadata>)}");
                    }
                }
            }
        }
    }

    /// <summary>
    /// If MethodMap.Add throws after DatatypeMetadata.Add succeeded, removing the id keeps the two
    /// maps consistent before the error is rethrown as a DtpException for the caller to log.
    /// </summary>
    private void RegisterDatatypeMetadata(Type datatypeType, TMetadata metadata, MethodInfo methodInfo)
    {
        try
        {
            DatatypeMetadata.Add(metadata.DatatypeId, metadata);
            MethodMap.Add(metadata.DatatypeId, methodInfo);
        }
        catch (ArgumentException)
        {
            DatatypeMetadata.Remove(metadata.DatatypeId);
            throw new DtpException($"Datatype metadata for type {datatypeType} cannot be registered.");
        }
    }

    /// <summary>
    /// Apart from the empty case, the result is a lazy Select, so each enumeration builds new
    /// samples and deserializes every blob again; each item is cast with as to the collection item
    /// interface.
    /// </summary>
    private IEnumerable<CollectionSample<T>> ConvertCollectionSamples<T>(IEnumerable<SampleData> samples)
    where T : class, IMetadataProvider<CollectionDatatypeMetadata>, IMessage<T>, new()
    {
        if (!samples.Any()) return Enumerable.Empty<CollectionSample<T>>();

        return samples.Select(s => new CollectionSample<T>(s.Data as ICollectionDatatypeItem, s.Flag));
    }

    /// <summary>
    /// Same pattern as ConvertCollectionSamples, but for analysis items and AnalysisSample.
    /// </summary>
    private IEnumerable<AnalysisSample<T>> ConvertAnalysisSamples<T>(IEnumerable<SampleData> samples)
    where T : class, IMetadataProvider<AnalysisDatatypeMetadata>, IMessage<T>, new()
    {
        if (!samples.Any()) return Enumerable.Empty<AnalysisSample<T>>();

        return samples.Select(s => new AnalysisSample<T>(s.Data as IAnalysisDatatypeItem, s.Flag));
    }

    /// <summary>
    /// The check depends only on the provider interface the type implements; the attribute type
    /// parameter plays no part in it.
    /// </summary>
    private static bool IsCollectionDatatypeItem<TMethodAttribute>(Type t)
    where TMethodAttribute : Attribute
    {
        return t.IsAssignableTo(typeof(IMetadataProvider<CollectionDatatypeMetadata>));
    }

    private static bool IsAnalysisDatatypeItem<TMethodAttribute>(Type t)
    where TMethodAttribute : Attribute
    {
        return t.IsAssignableTo(typeof(IMetadataProvider<AnalysisDatatypeMetadata>));
    }
}
