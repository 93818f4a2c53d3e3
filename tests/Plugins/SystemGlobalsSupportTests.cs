using System.Reflection;
using Newtonsoft.Json;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using static Torritix.TechHub.Datatypes.SystemInformation.Types;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 069: the system globals plugin, loaded beside the TechHub service and by the user process's wildcards. From each
/// streamed system information item it raises the form factor (from the chassis type), the manufacturer and the
/// service tag, and keeps the last value of each as its initial value.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class SystemGlobalsSupportTests
{
    [Fact]
    public async Task LoadedByTheUserProcessWildcardItRaisesTheGlobalsOfStreamedSystemInformation()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.SystemGlobalsSupport.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<SystemGlobalsSupport>();
            var globals = (ISystemGlobalsProvider)plugin;
            Assert.NotNull(globals);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.SystemGlobalsSupport started", log);
            // Every parser's datatype has its metadata, so each one is registered.
            Assert.DoesNotContain("Failed to initialize SystemGlobalsSupport", log);
            await Assert.ThrowsAsync<InvalidOperationException>(() => globals.GetInitialValueAsync(GlobalProperty.FormFactor, CancellationToken.None));

            var raised = new Dictionary<GlobalProperty, object?>();
            globals.PropertyUpdateEvent += (_, e) => raised[e.Property] = JsonConvert.DeserializeObject(e.PropertyValue, e.OriginalType);
            var available = typeof(SystemGlobalsSupport).GetMethod("OnDatatypeAvailable", BindingFlags.NonPublic | BindingFlags.Instance)!;
            void Stream(SystemChassisType chassis, string manufacturer)
            {
                var id = new SystemInformation().Metadata.DatatypeId;
                var item = new CollectionDatatypeItem<SystemInformation>(new SystemInformation { ChassisType = chassis, Manufacturer = manufacturer, ServiceTag = "TAG1" },
                    new ItemId("System"), DateTimeOffset.UtcNow);
                available.Invoke(plugin, [null, new DatatypeStreamingArg(id, item.ItemId, [item])]);
            }

            Stream(SystemChassisType.Notebook, "Alienware Corp.");
            Assert.Equal(new Dictionary<GlobalProperty, object?>
            {
                [GlobalProperty.FormFactor] = FormFactor.Laptop, [GlobalProperty.Manufacturer] = Manufacturer.Alienware, [GlobalProperty.ServiceTag] = "TAG1",
            }, raised);

            // An undefined chassis counts as a desktop, an all-in-one as itself; any other maker is no maker of ours.
            Stream(SystemChassisType.ChassisTypeReservedId, "torritix inc.");
            Assert.Equal((FormFactor.Desktop, Manufacturer.Torritix), (raised[GlobalProperty.FormFactor], raised[GlobalProperty.Manufacturer]));
            Stream(SystemChassisType.AllInOne, "Other");
            Assert.Equal((FormFactor.AllInOne, Manufacturer.NonTorritix), (raised[GlobalProperty.FormFactor], raised[GlobalProperty.Manufacturer]));
            var (value, type) = await globals.GetInitialValueAsync(GlobalProperty.FormFactor, CancellationToken.None);
            Assert.Equal(FormFactor.AllInOne, JsonConvert.DeserializeObject(value, type));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
