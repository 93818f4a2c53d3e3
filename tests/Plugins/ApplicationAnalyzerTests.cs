using Google.Protobuf;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Plugins;

/// <summary>
/// 034: the application analyzer, loaded beside the TechHub service's analysis manager. It groups the process
/// snapshots, foreground times, crashes and hangs of the range by application (image path, version and service) and
/// sums up its run time, CPU, memory, I/O and AI accelerator use.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ApplicationAnalyzerTests
{
    [Fact]
    public void LoadedByItsAgentItSumsUpEachApplicationOfTheRange()
    {
        using var process = new ProcessAgent();
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.ApplicationAnalyzer.dll"], current: true);
        try
        {
            var analyzer = (IAnalyzer)agent.PluginManager.FindPluginByType<ApplicationAnalyzer>();
            Assert.NotNull(analyzer);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.ApplicationAnalyzer started", log);
            var from = DateTimeOffset.UtcNow.AddHours(-1);
            SampleData Sample<T>(T data, int minute) where T : class, IMessage<T>, IMetadataProvider<CollectionDatatypeMetadata>, new() =>
                new(new CollectionDatatypeItem<T>(data, new ItemId("Item_0"), from.AddMinutes(minute)), RetrievalOptions.HistoricalNonPeriodic);
            ProcessInformationSet Snapshot(float elapsed, float cpu, ulong paged, float gpuSeconds) => new()
            {
                ProcessInfoSet =
                {
                    new ProcessInformation
                    {
                        ProcessId = 10, ProductName = "Editor", ProductVersion = "1.0", ModulePath = @"C:\editor.exe", ElapsedTimeInSeconds = elapsed, SamplingIntervalInSeconds = 60,
                        ProcessorTimeInSeconds = cpu, PagedPoolBytes = paged, DataBytesPerSec = 2, NetworkReceivedTotalInBytes = 4, NetworkSentTotalInBytes = 6,
                        GpuEngineInformationSet = { new GpuEngineInformation { DeviceInstanceId = "GPU-A", EngineId = 1, PhysicalId = 0, ElapsedTimeInSeconds = gpuSeconds } },
                    },
                    // Without a version it names no application.
                    new ProcessInformation { ProcessId = 11, ProductName = "Tool", ModulePath = @"C:\tool.exe", ElapsedTimeInSeconds = 5 },
                },
            };
            var dependencies = new Dictionary<Type, IEnumerable<SampleData>>
            {
                [typeof(ProcessInformationSet)] = [Sample(Snapshot(600, 30, 100, 0), 10), Sample(Snapshot(1200, 150, 300, 30), 20)],
                [typeof(ForegroundApplicationInfo)] = [Sample(new ForegroundApplicationInfo { ProductName = "Editor", ProductVersion = "1.0", FullExeName = @"C:\editor.exe", TotalOnFocusDurationInSeconds = 700 }, 30)],
                [typeof(ApplicationCrashEvent)] = [Sample(new ApplicationCrashEvent { FaultingProcessProductName = "Editor", AppVersion = "1.0", FaultingProcessName = @"C:\editor.exe", Occurrence = 2 }, 15)],
                [typeof(ApplicationHangEvent)] = [Sample(new ApplicationHangEvent { FaultingProcessProductName = "Editor", AppVersion = "1.0", ApplicationPath = @"C:\editor.exe", Occurrence = 1 }, 16)],
                [typeof(AIAcceleratorStaticInfo)] = [Sample(new AIAcceleratorStaticInfo { DeviceInstanceId = "GPU-A", AcceleratorType = AcceleratorType.Gpu }, 0)],
            };
            var id = new ApplicationAnalysis().Metadata.DatatypeId;

            var result = analyzer.RunAnalysis(id, ItemId.All, from, from.AddMinutes(40), dependencies, CancellationToken.None).Single();
            var analysis = ApplicationAnalysis.Parser.ParseFrom(result.SerializedBlob);

            Assert.StartsWith("Application_", result.ItemId.ToString());
            Assert.Equal(("Editor", "1.0", @"C:\editor.exe", 2u, 1u), (analysis.Name, analysis.Version, analysis.ImagePath, analysis.CrashCount, analysis.FreezeCount));
            // 180 s of processor time in 120 s of samples is capped at 100%; the run of 600 s is shorter than the 700 s in front.
            Assert.Equal((100f, 700f, 700f), (analysis.CpuUtilizationPercentage, analysis.ForegroundTimeInSeconds, analysis.RunningTimeInSeconds));
            Assert.Equal((200ul, 240ul, 20ul), (analysis.AveragePagedMemoryInBytes, analysis.DiskIOBytes, analysis.NetworkIOBytes));
            Assert.Null(analysis.AverageWorkingSetMemoryInBytes);
            // The engine ran 30 s of a 60 s sample: 50%, in the 41-60% band.
            Assert.Equal(new AIResourceStatistics { DeviceInstanceId = "GPU-A", AcceleratorType = AcceleratorType.Gpu, AvgUtilizationPercentage = 50, MaxUtilizationPercentage = 50, Usage41To60InPercentage = 100 },
                Assert.Single(analysis.AIResourceStatistics));

            Assert.Empty(analyzer.RunAnalysis(id, new ItemId("Application_0"), from, from.AddMinutes(40), dependencies, CancellationToken.None));
            dependencies[typeof(ProcessInformationSet)] = [];
            Assert.Throws<InsufficientAnalyticsDependenciesException>(() => analyzer.RunAnalysis(id, ItemId.All, from, from.AddMinutes(40), dependencies, CancellationToken.None));
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }
}
