using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.DataManager.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.AdHocCollection;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;

namespace Torritix.TechHub.Instrumentation.CollectionManager;

[DtpPlugin("{a7036587-de7b-46a5-a946-647c1916408d}",
           "Collection Manager Plugin",
           "Handles routing and scheduling collection requests. This lives in the Instrumentation sub-agent and is exposed to UA.")]
[DtpPublisher]
[PluginRequires(Id = "{2f2b6c6b-b306-4a6c-933a-71ac7ae1db30}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
[PluginRequires(Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
[PluginRequires(Id = "{e61d6670-ae2c-4219-b2e8-d7aca45a8efe}", Version = "1.0.0.0", AllowDynamicResolving = false)]
[PublishedInterface(typeof(ICollectionManager))]
[DependencyKnownTypes(new Type[] { typeof(IDataManager), typeof(ISecureFileStorePlugin) })]
public sealed partial class CollectionManager : BaseMetadataAggregator<ICollector, ICollectionDatatypeMetadata>,
    IAgentPlugin, IFrameworkPlugin, ICollectionManager, IInitializationNotificationSupport, IDatatypeRestrictions,
    IMetadataAggregator<ICollectionDatatypeMetadata>, IDatatypeStateManagement, IAdHocCollectionManager,
    IStartedPluginsHolder<ICollector>
{
}
