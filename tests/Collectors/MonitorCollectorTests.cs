using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Collectors;

/// <summary>
/// 059: the monitor collector, loaded by the collection manager's wildcard beside the system notification plugin. The
/// monitors are listed from the registry, which this machine lacks; the built-in panel's brightness and power source
/// come from kernel32, which fails here, so they stay unknown.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class MonitorCollectorTests
{
    private static readonly DatatypeId MonitorId = new MonitorInfo().Metadata.DatatypeId;
    private static readonly DatatypeId PanelId = new BuiltInDisplayInfo().Metadata.DatatypeId;

    [Fact]
    public void LoadedByTheCollectorWildcardItOffersMonitorsAndTheBuiltInPanel()
    {
        using var process = new ProcessAgent();
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.Plugins.*Collector.dll", "Torritix.TechHub.Plugins.SystemNotificationSupport.dll"], current: true);
        try
        {
            var plugin = agent.PluginManager.FindPluginByType<MonitorCollector>();
            Assert.NotNull(plugin);
            Assert.Contains("Plugin Torritix.TechHub.Plugins.MonitorCollector started", log);
            var collector = (ICollector)plugin;
            Assert.Equal([MonitorId, PanelId], collector.GetDatatypeMetadata().Select(m => m.DatatypeId).OrderBy(i => i == PanelId));
            // The registry's machine hive is not there off Windows.
            Assert.Throws<NullReferenceException>(() => collector.CollectData(MonitorId, ItemId.All, CancellationToken.None));

            var panel = BuiltInDisplayInfo.Parser.ParseFrom(Assert.Single(collector.CollectData(PanelId, ItemId.All, CancellationToken.None)).SerializedBlob);
            Assert.Null(panel.Brightness);
            Assert.Equal(PowerStatus.UnknownPowerStatus, panel.PowerStatus);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void ThePanelIsOneItemThatKeepsAKnownPowerSourceAndADesktopHasNone()
    {
        using var process = new ProcessAgent();
        var plugin = new MonitorCollector(process.Agent);
        var collector = (ICollector)plugin;
        typeof(MonitorCollector).GetProperty("PowerState", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(plugin, PowerStatus.OnBattery);

        var panel = Assert.Single(collector.CollectData(PanelId, new ItemId("Monitor"), CancellationToken.None));
        Assert.Equal(PowerStatus.OnBattery, BuiltInDisplayInfo.Parser.ParseFrom(panel.SerializedBlob).PowerStatus);
        Assert.Throws<ArgumentOutOfRangeException>(() => collector.CollectData(PanelId, new ItemId("Monitor1"), CancellationToken.None));

        typeof(MonitorCollector).GetProperty("FormFactor", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(plugin, FormFactor.Desktop);
        Assert.Throws<DatatypeNotApplicableException>(() => collector.CollectData(PanelId, ItemId.All, CancellationToken.None));
    }

    [Fact]
    public void TheEdidParserReadsSizeDateTimingAndTheDescriptorTexts()
    {
        var edid = new byte[128];
        edid[8] = 0x10; edid[9] = 0xAC;               // the maker's EISA id
        edid[16] = 60; edid[17] = 30;                 // week 60 is out of range: the year alone
        edid[18] = 1; edid[19] = 4;
        edid[20] = 0xA5;                              // digital, colour depth code 2, DVI code 5
        edid[23] = 120;                               // gamma 2.2
        edid[24] = 0x86;                              // standby, sRGB, preferred timing is native
        edid[56] = 0x80; edid[58] = 0x70;             // 1920 wide
        edid[59] = 0x38; edid[61] = 0x40;             // 1080 high
        edid[66] = 0x0F; edid[67] = 0x2C; edid[68] = 0x21; // 527 x 300 mm
        void Descriptor(int at, byte tag, string text)
        {
            edid[at + 3] = tag;
            System.Text.Encoding.ASCII.GetBytes(text).CopyTo(edid, at + 5);
        }
        Descriptor(72, 0xFF, "AB12CD3\n   ");
        Descriptor(90, 0xFC, "P-24 x\0");

        var parser = new EdidParser(edid);

        Assert.True(parser.TorritixMonitor);
        Assert.Equal("AB12CD3", parser.Serial);
        Assert.True(parser.HasServiceTag);
        Assert.Equal("P.24.x", parser.ModelName);
        Assert.Equal("", parser.VendorData);
        Assert.Equal((527, 300), (parser.WidthInMillimeters, parser.HeightInMillimeters));
        Assert.Equal(23.87, parser.DiagonalInInches, 2);
        Assert.Equal("1920x1080", parser.PreferredHorizontalVerticalPixels);
        Assert.Equal("Year 2020", parser.ManufacturedWeekYear);
        Assert.Equal(2.2f, parser.GammaValue);
        Assert.Equal((2ul, 5ul), (parser.ColorBitDepthCode, parser.DviStandardSupportCode));
        Assert.True(parser.IsStandbyModeSupported && parser.IsStandardSRgbColorSpace && parser.IsPreferredTimingModeIncludesNativeInformation);
        Assert.False(parser.IsSuspendModeSupported || parser.IsActiveOffSupported || parser.IsDisplayContinuousFrequency);

        edid[20] = 0x25; edid[19] = 2; edid[16] = 12; edid[23] = 255;
        parser = new EdidParser(edid);
        Assert.Null(parser.ColorBitDepthCode);
        Assert.False(parser.IsPreferredTimingModeIncludesNativeInformation);
        Assert.Equal("Week 12, Year 2020", parser.ManufacturedWeekYear);
        Assert.Null(parser.GammaValue);
    }
}
