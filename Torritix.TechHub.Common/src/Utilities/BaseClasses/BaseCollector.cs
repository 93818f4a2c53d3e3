using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using UserSessionHelper = Torritix.TechHub.Common.Utilities.UserSession.Helper;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

/// <summary>
/// A basic collector functionality that reduces boilerplate code related to handling
/// datatypes, each of which is tied to a method that collects the respective datatype
/// (identified by ID). Every collection method may be decorated by <see cref="CollectionMethodAttribute"/>.
/// Such methods must have a specific signature to be picked up and that is different
/// depending on the collection type used (e.g. scheduled, on demand, event-based). The grouping
/// of methods into datatypes is left to the inheriting classes.
/// </summary>
#pragma warning disable CA1725
public abstract class BaseCollector : ICollector, IMetadataProducer<ICollectionDatatypeMetadata> {
#pragma warning restore CA1725
   // Logger for the inheriting collectors
   protected IDtpLog _log;
   protected DebugEx DebugEx;

   /// <summary>
   /// Created lazily by the first property marked with SystemGlobalAttribute, so it stays null when
   /// the collector consumes no system globals.
   /// </summary>
   private ISystemGlobalsSubscriber Subscriber { get; set; }

   protected readonly IAgent _agent = AgentInstance.Current;

   private UserSessionAttribute? _classUserSessionAttr;
   /// <summary>
   /// True only in session zero on a class marked with UserSessionAttribute; such an instance never
   /// runs OnStart or OnStop, since its datatypes are normally served from the user process.
   /// </summary>
   private bool _doNotRunStartAndStop;

   /// <summary>
   /// Handles storing data related to each datatype used by the collector,
   /// that was discovered during its initialization.
   /// </summary>
   private readonly Dictionary<DatatypeId, DatatypeMisc> _datatypeMiscMap = new();

   /// <summary>
   /// One entry per registered DatatypeId. Activate and Deactivate are either both null or both
   /// set, because registration rejects a datatype that has only one of them.
   /// </summary>
   private sealed class DatatypeMisc {
      public Type DatatypeType;
      public ICollectionDatatypeMetadata Metadata;
      public MethodInfo CollectDataMethod;
      public ActivationDelegate Activate;
      public ActivationDelegate Deactivate;
      /// <summary>
      /// Serialises activation and deactivation of this one datatype, so IsActivated is read and
      /// changed by one caller at a time.
      /// </summary>
      public readonly SemaphoreSlim ActivateSem = new(1,1);
      public bool IsActivated;

      /// <summary>
      /// The method-level attribute when present, otherwise the class-level one, otherwise null,
      /// which means collection always runs in this process.
      /// </summary>
      public UserSessionAttribute? UserSession;
   }

   /// <summary>
   /// This attribute can be placed on any method in the collector class that collects
   /// a particular datatype to allow this class to find these methods at runtime and register
   /// metadata and routing information for them. Such method must be public and accept no parameters
   /// and return an instance of <see cref="CollectionDatatypeItem{TDatatype}"/>.
   /// </summary>
   [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
   protected sealed class CollectionMethodAttribute : Attribute { }

   /// <summary>
   /// This attribute is used to indicate the correct FW grid ID and relevant info
   /// for a system global property referenced in this class.
   /// </summary>
   [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
   protected class SystemGlobalAttribute : Attribute {
      public GlobalProperty Property { get; init; }

      public SystemGlobalAttribute(GlobalProperty property) {
         Property = property;
      }
   }

   /// <summary>
   /// EventArgs class for SystemGlobalAttribute-handling property setter
   /// </summary>
   public class SystemGlobalUpdateEventArgs(Object propertyValue) : Client.Framework.Common.EventManagerArgs(null) {
      public Object PropertyValue { get; init; } = propertyValue;
   }

   /// <summary>
   /// Marks the method that activates the datatype of the given type.
   /// </summary>
   [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
   protected class ActivateAttribute : Attribute {
      public Type DatatypeType { get; private init; }

      public ActivateAttribute(Type datatypeType) {
         ArgumentNullException.ThrowIfNull(datatypeType, nameof(datatypeType));
         DatatypeType = datatypeType;
      }
   }

   /// <summary>
   /// Marks the method that deactivates the datatype of the given type.
   /// </summary>
   [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
   protected class DeactivateAttribute : Attribute {
      public Type DatatypeType { get; private init; }

      public DeactivateAttribute(Type datatypeType) {
         ArgumentNullException.ThrowIfNull(datatypeType, nameof(datatypeType));
         DatatypeType = datatypeType;
      }
   }

   /// <summary>
   /// Emitted when the value of a datatype has changed.
   /// </summary>
   public event EventHandler<DatatypeValueChangedArg>? DatatypeValueChanged;

   /// <summary>
   /// Either an async Task method of the collector bound directly, or a void method wrapped to run
   /// on the thread pool.
   /// </summary>
   private delegate Task ActivationDelegate(CancellationToken ct);

   protected BaseCollector(string logId) {
      var pluginAttribute = GetType().GetPluginAttribute();
      InitializeCollector(logId, pluginAttribute.GetId(), pluginAttribute.GetVersion());
   }

   protected BaseCollector(string logId, Guid pluginGuid, Version pluginVersion) {
      InitializeCollector(logId, pluginGuid, pluginVersion);
   }

   /// <summary>
   /// Registration runs inside the base constructor, before any derived constructor body, so
   /// collection methods and datatype constructors must not depend on state that a derived
   /// constructor sets.
   /// </summary>
   private void InitializeCollector(string logId, Guid pluginGuid, Version pluginVersion) {
      _log = DtpLog.Create(logId);
      DebugEx = new(_log);
      _classUserSessionAttr = GetType().GetCustomAttributes().Where(attr => attr is UserSessionAttribute).Cast<UserSessionAttribute>().FirstOrDefault();
      // Reads the static _inSessionZero, which is initialised before any instance constructor
      // runs, so the value is available here.
      _doNotRunStartAndStop = _inSessionZero && _classUserSessionAttr != null;

      FindAndRegisterCollectionMethods(pluginGuid, pluginVersion);
      FindAndRegisterConsumedSystemGlobals();
   }

   /// <summary>
   /// Derived classes can override this method to do any initialization before
   /// the collector is put into service. It is guaranteed that all subscriptions for
   /// consumed system global properties (if any) have been completed.
   /// </summary>
   public virtual void OnStart() { }

   /// <summary>
   /// Derived classes can override this method to do any cleanup work before their
   /// shutdown procedure is completed.
   /// </summary>
   public virtual void OnStop() { }

   public void OnPluginStart() {
      if (_doNotRunStartAndStop) return;

      OnStart();
   }

   public void OnPluginStop() {
      if (_doNotRunStartAndStop) return;

      OnStop();
   }

   /// <summary>
   /// Lazily enumerates the map, so each enumeration reflects the entries registered at that time.
   /// </summary>
   public IEnumerable<ICollectionDatatypeMetadata> GetDatatypeMetadata()
      => _datatypeMiscMap.Select(kvp => kvp.Value.Metadata);

   public List<ICollectionDatatypeItem> CollectData(DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken) {
      // Only datatypes defined by the collector will be routed to respective methods.
      // Datatypes that were not registered during the initialization cause an exception here.
      if (!_datatypeMiscMap.TryGetValue(datatypeId, out var misc))
         throw new DtpException($"{nameof(CollectData)}: no datatype of ID = {datatypeId} is supported in {GetType()}.");

      // If in session zero but this datatype requires user session ...
      if (_inSessionZero && misc.UserSession != null) {
         // On success the user process produces the result and nothing is collected locally. When
         // the call fails, local collection in session zero goes ahead only if the attribute
         // allows DefaultCollection.
         if (UserSessionHelper.InvokeInUserProcess(p => p.CollectData(datatypeId, itemId, misc.UserSession.ExecutionIdentity, cancellationToken), _agent, _log, out var result))
            return result;

         if(!misc.UserSession.DefaultCollection)
            throw new InvalidOperationException("The default data collection in session 0 is not allowed");
         _log.Warning("attempting to collect the data from session 0");
      }

      try {
         // The itemId and cancellation token are passed positionally; this matches the
         // two-parameter signature enforced by ValidateCollectionMethodArguments.
         var collection = misc.CollectDataMethod.Invoke(this, [itemId, cancellationToken]);

         if (collection == null)
            // This allows the collector to sometimes have nothing to return
            return null;

         // We should never get anything but what the attribute validation allows,
         // so this check is a bit redundant
         var itemEnumerable = (collection as IEnumerable)?.OfType<ICollectionDatatypeItem>();
         // OfType silently drops elements that are not ICollectionDatatypeItem, including nulls,
         // so the list may be shorter than what the method returned.
         var itemList = itemEnumerable?.ToList();

         if (itemList == null) {
            var msg = $"{nameof(CollectData)}: {GetType()}.{misc.CollectDataMethod.Name} is returning a result which cannot be upcast to {typeof(List<IDatatypeItem>)}.";
            _log?.Error(msg);
            throw new DtpException(msg);
         }

         return itemList;
      }
      catch (TargetInvocationException ex) {
         _log?.Error($"{nameof(CollectData)}: " + ex.Message);
         // Rethrows the collector's own exception with its original stack trace, so callers never
         // see the reflection wrapper. The following throw is never reached and only satisfies the
         // compiler.
         ExceptionDispatchInfo.Capture(ex.InnerException!).Throw();
         throw;
      }
      catch (Exception e) {
         _log?.Error($"{nameof(CollectData)}: " + e.Message);
         throw;
      }
   }

   public async Task OnActivateAsync(DatatypeId datatypeId, CancellationToken ct) {
      if (!_datatypeMiscMap.TryGetValue(datatypeId, out var misc))
         throw new DtpException($"{nameof(OnActivateAsync)}: no datatype of ID = {datatypeId} is supported in {GetType()}.");

      // Waiting honours ct, so cancellation while queued behind another activation throws before
      // the state is checked.
      using (misc.ActivateSem.DisposableWait(ct)) {
         // Repeated activation requests are no-ops, so Activate runs at most once until a
         // successful deactivation.
         if (misc.IsActivated)
            return;

         try {
            if (misc.Activate != null)
               await misc.Activate(ct);
            // Set only after Activate completes; on failure the datatype stays inactive and the
            // error is logged rather than propagated, so a later call retries.
            misc.IsActivated = true;
         }
         catch (Exception e) {
            _log.Error(e, $"An exception occurred while activating datatype {datatypeId}");
         }
      }
   }

   public async Task OnDeactivateAsync(DatatypeId datatypeId, CancellationToken ct) {
      if (!_datatypeMiscMap.TryGetValue(datatypeId, out var misc))
         throw new DtpException($"{nameof(OnDeactivateAsync)}: no datatype of ID = {datatypeId} is supported in {GetType()}.");

      using (misc.ActivateSem.DisposableWait(ct)) {
         if (!misc.IsActivated)
            return;

         try {
            if (misc.Deactivate != null)
               await misc.Deactivate(ct);
            // If Deactivate throws, the datatype stays marked active, and a later deactivation
            // attempt runs it again.
            misc.IsActivated = false;
         }
         catch (Exception e) {
            _log.Error(e, $"An exception occurred while deactivating down datatype {datatypeId}");
         }
      }
   }
   protected virtual void OnDatatypeValueChanged(DatatypeValueChangedArg args) {
      _log.Verbose(args.DatatypeId, "Raising DatatypeValueChanged event.");
      // Does nothing when there are no subscribers.
      DatatypeValueChanged?.SafeInvokeAndThrow(this, args, _log);
   }

   private void FindAndRegisterCollectionMethods(Guid pluginGuid, Version pluginVersion) {
      var type = GetType();
      var collectionMethods = type.GetMethodsWithAttribute<CollectionMethodAttribute>();
      var activateMethods = type.GetMethodsAndAttribute<ActivateAttribute>();
      var deactivateMethods = type.GetMethodsAndAttribute<DeactivateAttribute>();

      foreach (var method in collectionMethods) {
         try {
            // Validate the method signature
            if (!ValidateCollectionReturnType(method.ReturnType, out var datatypeType))
               throw new DtpException($"Incorrect usage of return type {method.ReturnType} on method {method.Name}. " +
                                      $"The method does not return a valid List of DatatypeItem.");

            if (!ValidateCollectionMethodArguments(method.GetParameters(), out var missingParameters))
               throw new DtpException($"Incorrect parameter list on method {method.Name}. " +
                                      $"The method does not have parameter {string.Join(", ", missingParameters)}");

            // Matches on the exact datatype type taken from the collection method's return type,
            // so an Activate attribute naming a base or derived type is not paired.
            var activateMethod = activateMethods.Where(m => m.Item2.DatatypeType == datatypeType).Select(m => m.Item1);
            if (activateMethod.Count() > 1)
               throw new DtpException("The datatype " + datatypeType.Name + " must have only one activation method");
            var deactivateMethod = deactivateMethods.Where(m => m.Item2.DatatypeType == datatypeType).Select(m => m.Item1);
            if (deactivateMethod.Count() > 1)
               throw new DtpException("The datatype " + datatypeType.Name + " must have only one deactivation method");
            // Both counts are now 0 or 1, so this rejects a datatype that has only one of the two
            // methods.
            if (activateMethod.Count() != deactivateMethod.Count())
               throw new DtpException("The plugin must implement both activate and deactivate if either is implemented for " + datatypeType.Name);

            // Obtain the metadata for the respective datatype (must be implemented by the datatype itself)
            var metadata = ((IMetadataProvider<CollectionDatatypeMetadata>)Activator.CreateInstance(datatypeType)!).Metadata;

            // Catches a second collection method for the same type whose metadata reports a
            // different ID. The same-ID case is caught by the key check below.
            var existingEntry = _datatypeMiscMap.Values.FirstOrDefault(misc => misc.DatatypeType == datatypeType);
            if (existingEntry != null && existingEntry.Metadata.DatatypeId != metadata.DatatypeId)
               throw new DtpException("There are multiple collection methods defined for datatype '" + datatypeType.Name + "'...");

            // Make sure the datatype is registered only once
            if (_datatypeMiscMap.ContainsKey(metadata.DatatypeId))
               throw new DtpException("There are multiple collection methods defined for datatype '" + datatypeType.Name + "'...");

            // Finish the metadata by populating the missing fields
            metadata.PluginId = pluginGuid;
            // Fills fields the datatype cannot know itself. The metadata instance is stored as is,
            // so GetDatatypeMetadata returns these values.
            metadata.PluginVersion = pluginVersion;

            // Save the route and metadata
            _datatypeMiscMap[metadata.DatatypeId] = new DatatypeMisc() {
               DatatypeType = datatypeType,
               Metadata = metadata,
               CollectDataMethod = method,
               UserSession = method.GetCustomAttributes().GetFirstOrNull<UserSessionAttribute>() ?? _classUserSessionAttr,
               Activate = CreateActivationDelegate(activateMethod.FirstOrDefault()),
               Deactivate = CreateActivationDelegate(deactivateMethod.FirstOrDefault())
            };
         }
         catch (Exception ex) when (ex is DtpException or NotImplementedException) {
            // A faulty method is logged and skipped; the other datatypes still register, and
            // requests for the skipped ID later fail in CollectData with "no datatype".
            var errorMessage = $"{type.Name}: Error building metadata and routing information: {ex.Message}";
            _log?.Error(errorMessage);
        }
      }
   }

   private void FindAndRegisterConsumedSystemGlobals() {
      var type = GetType();
      var consumedProperties = from p in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                                                let attr = p.GetCustomAttribute(typeof(SystemGlobalAttribute)) as SystemGlobalAttribute
                                                where attr != null
                                               select (Property: p, Attr: attr);


      foreach (var (prop, attr) in consumedProperties) {
         try {
           // Create subscriber if not already present
           if (Subscriber == null)
              Subscriber = new SystemGlobalsSubscriber(this, _log);

           // Ensure the property can be set
           if (prop.SetMethod == null)
              throw new DtpException($"Property {prop.Name} must provide a setter to use SystemGlobalAttribute");

           // Subscribe to receive this global property
           if (!Subscriber.SubscribeToProperty(attr.Property, prop))
              throw new DtpException($"Failed to subscribe to property {Enum.GetName(attr.Property)}");
         } catch (Exception ex) when (ex is DtpException or NotImplementedException) {
            // As with collection methods, one failing property is logged and the rest are still
            // subscribed.
            var errorMessage = type.Name + ": " + "Error subscribing for system global properties: " + ex.Message;
            _log?.Error(errorMessage);
         }
      }
   }

   private static bool ValidateCollectionReturnType(Type returnType, out Type datatypeType) {
      datatypeType = null;
      // Only the exact List<CollectionDatatypeItem<T>> shape is accepted, for example
      // List<CollectionDatatypeItem<Foo>> where Foo implements
      // IMetadataProvider<CollectionDatatypeMetadata>. IList or IEnumerable return types are
      // rejected.
      if (!returnType.IsGenericType || returnType.GetGenericTypeDefinition() != typeof(List<>))
         return false;

      var collectionTypes = returnType.GetGenericArguments().FirstOrDefault();
      if (collectionTypes == null || !collectionTypes.IsGenericType)
         return false;

      if (collectionTypes.GetGenericTypeDefinition() != typeof(CollectionDatatypeItem<>))
         return false;

      var dType = collectionTypes.GetGenericArguments().FirstOrDefault();
      // T must also be constructible without arguments, because registration creates an instance
      // through Activator.CreateInstance to read its metadata.
      if (!dType!.GetInterfaces().Contains(typeof(IMetadataProvider<CollectionDatatypeMetadata>)))
         return false;

      datatypeType = dType;
      return true;
   }

   private static bool ValidateCollectionMethodArguments(ParameterInfo[] parameters, out List<string> missingParameters) {
      missingParameters = [];
      // A wrong parameter count throws straight away; a wrong type only adds to missingParameters,
      // so the error message can list every mismatch.
      if (parameters.Length != 2)
         throw new DtpException("The number of parameters on a collection method must be 2.");

      var i = 0;
      if (parameters.ElementAt(i++).ParameterType != typeof(ItemId))
         missingParameters.Add("ItemId itemId");

      // A second parameter of type ValueType is accepted as well as CancellationToken; at
      // invocation the token is boxed and passed to it.
      if (parameters.ElementAt(i++).ParameterType != typeof(CancellationToken) && parameters.ElementAt(i - 1).ParameterType != typeof(ValueType))
         missingParameters.Add("CancellationToken cancellationToken");

      return !missingParameters.Any();
   }
   

   private ActivationDelegate CreateActivationDelegate(MethodInfo method) {
      if (null == method)
         return null;

      if (method.ReturnType == typeof(void))
         return async ct => { await Task.Run(() => method.Invoke(this, [ct])); };

      // Needs a method taking exactly one CancellationToken and returning Task; any other
      // signature makes CreateDelegate throw here, during construction.
      return (ActivationDelegate)Delegate.CreateDelegate(typeof(ActivationDelegate), this, method);
   }

   private static bool _inSessionZero = UserSessionHelper.InSessionZero;

   private Int32? CountEventHandlers() => DatatypeValueChanged?.GetInvocationList().Length;
}
