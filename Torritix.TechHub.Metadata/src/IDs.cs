/*
 * Holds fixed identifiers for collectors, analyzers, alerters and other plugins, with one small
 * static class per name. Each class pairs a braced GUID string constant with a Guid parsed from
 * that constant. Callers use the string where a compile-time constant is needed and the Guid for
 * value comparisons. No class refers to another, and none holds mutable state.
 */
using System;

// ReSharper disable once CheckNamespace
namespace Torritix.TechHub.Metadata;

/// <summary>
/// This is the shape repeated by every class below: Id is the source text and Guid is derived from
/// it, so changing a value means editing only Id.
/// </summary>
public static class SecurityProductCollectorInfo {
    /// <summary>
    /// As a const, the string is copied into calling assemblies at compile time, so an edit here
    /// reaches them only once they are rebuilt. It can also appear in attribute arguments and
    /// switch case labels, which the Guid field cannot.
    /// </summary>
    public const string Id = "{a0a40aaa-d616-4abe-9d27-609c3a1627f6}";
    /// <summary>
    /// The value is parsed once, before Guid is first read, and the Guid string constructor accepts
    /// the braced form. A malformed Id would make that first read throw a
    /// TypeInitializationException, and the class would stay unusable for the rest of the run.
    /// </summary>
    public static readonly Guid Guid = new(Id);
}

public static class BluetoothCollectorInfo {
    public const string Id = "{8d94a7d5-1635-4ce9-8e1a-3d5b03082f7c}";
    /// <summary>
    /// Reading Id does not depend on this initializer, because const reads are inlined into the
    /// caller. The parse matters only to code that reads Guid.
    /// </summary>
    public static readonly Guid Guid = new(Id);
}

public static class CameraCollectorInfo {
    public const string Id = "{e77ef1e3-f4cd-41d2-8b15-8768c0457fdd}";
    public static readonly Guid Guid = new(Id);
}

public static class CpuCollectorInfo {
    public const string Id = "{84f09267-20fc-4db2-9423-b47f13676b39}";
    /// <summary>
    /// Guid.ToString() yields lowercase text without braces, so it never equals Id as written.
    /// ToString("B") adds the braces back but keeps lowercase.
    /// </summary>
    public static readonly Guid Guid = new(Id);
}

public static class CustomSoftwareTelemetryCollectorInfo {
    public const string Id = "{036e1d1e-8ef6-46eb-9a59-f75ab8d96a41}";
    public static readonly Guid Guid = new(Id);
}

public static class DisplayCountCollectorInfo {
    public const string Id = "{3138391c-99e1-46f7-9465-e71e1320f2a7}";
    public static readonly Guid Guid = new(Id);
}

public static class USBCollectorInfo {
    public const string Id = "{587a1074-e3b8-4455-beb6-82322ef6af34}";
    public static readonly Guid Guid = new(Id);
}

public static class TouchPadCollectorInfo {
    public const string Id = "{38f8e092-098f-495f-8ce6-765315b254c1}";
    public static readonly Guid Guid = new(Id);
}

public static class EventLogCollectorInfo {
    public const string Id = "{feba3e40-957a-4852-8d28-03220601e1fe}";
    public static readonly Guid Guid = new(Id);
}

public static class FreefallCollectorInfo {
    public const string Id = "{5c165106-d19a-4957-8cb4-4937f693719b}";
    public static readonly Guid Guid = new(Id);
}

public static class KeyboardCollectorInfo {
    public const string Id = "{2a4ffa66-1313-4fbc-b856-ed75c641e05d}";
    public static readonly Guid Guid = new(Id);
}

public static class LidStateCollectorInfo {
    public const string Id = "{bbeb216b-4e96-4fe7-8866-90a8abcc95d7}";
    public static readonly Guid Guid = new(Id);
}

public static class LogicalDriveCollectorInfo {
    public const string Id = "{d6530224-de08-43fe-aa53-cf6aa4b0f96f}";
    public static readonly Guid Guid = new(Id);
}

public static class MemoryCollectorInfo {
    public const string Id = "{bcf26439-7af0-4a06-bcce-c4524dbbdd83}";
    public static readonly Guid Guid = new(Id);
}

public static class MonitorCollectorInfo {
    public const string Id = "{f60b85e7-8d58-416e-a869-648f77bc6051}";
    public static readonly Guid Guid = new(Id);
}

public static class MouseCollectorInfo {
    public const string Id = "{42c9bd7e-50f0-40ac-ba98-35285fe48456}";
    public static readonly Guid Guid = new(Id);
}

public static class NetworkCollectorInfo {
    public const string Id = "{7b361a6a-aa05-42e3-a03d-0f7782bb3e54}";
    public static readonly Guid Guid = new(Id);
}

public static class NvidiaGraphicCollectorInfo {
    public const string Id = "{b7ae54c6-d6c0-4308-8346-66136966e955}";
    public static readonly Guid Guid = new(Id);
}

public static class CableCollectorInfo {
    public const string Id = "{62fd352b-2a9b-4d0d-b9f7-9080041f2d8f}";
    public static readonly Guid Guid = new(Id);
}

public static class PowerPlanCollectorInfo {
    public const string Id = "{c1d25bf9-0311-47eb-a7eb-9e52fd408528}";
    public static readonly Guid Guid = new(Id);
}

public static class PrinterCollectorInfo {
    public const string Id = "{cceb76cb-81be-499b-9df5-fff64792143e}";
    public static readonly Guid Guid = new(Id);
}

public static class ProcessInformationCollectorInfo {
    public const string Id = "{db929191-2bbd-4422-95ac-8d5513ba702d}";
    public static readonly Guid Guid = new(Id);
}

public static class SmartCardReaderCollectorInfo {
    public const string Id = "{8770d179-a652-49b1-bed3-b2a215bb81fe}";
    public static readonly Guid Guid = new(Id);
}

public static class SoftwareInventoryCollectorInfo {
    public const string Id = "{95d32cf9-777a-44e6-88d2-2f98d05201bb}";
    public static readonly Guid Guid = new(Id);
}

public static class StorageCollectorInfo {
    public const string Id = "{77517a8f-8645-40c4-9e41-215e96e7dcfc}";
    public static readonly Guid Guid = new(Id);
}

public static class SystemCollectorInfo {
    public const string Id = "{396c7f51-56c3-4e0e-9915-1ed60a644b60}";
    public static readonly Guid Guid = new(Id);
}

public static class TrustedPlatformModuleCollectorInfo {
    public const string Id = "{13cdccfb-926a-41c9-a070-fbe197885442}";
    public static readonly Guid Guid = new(Id);
}

public static class VideoAdapterCollectorInfo {
    public const string Id = "{bd3bb2c3-bb64-410b-9db2-ab26b9ef103f}";
    public static readonly Guid Guid = new(Id);
}

public static class BatteryCollectorInfo {
    public const string Id = "{27b7649d-9c7b-4a7c-b818-5a8dd81c0296}";
    public static readonly Guid Guid = new(Id);
}

public static class BiometricSensorCollectorInfo {
    public const string Id = "{7c992618-feaa-4dae-818c-926460c519e6}";
    public static readonly Guid Guid = new(Id);
}

public static class LANCollectorInfo {
    public const string Id = "{101a51fa-9423-403e-aa09-c35030ed10ac}";
    public static readonly Guid Guid = new(Id);
}

public static class WLANCollectorInfo {
    public const string Id = "{ca8b8fb3-6a8a-4ba9-a90e-473b1903ccbb}";
    public static readonly Guid Guid = new(Id);
}

public static class WWANCollectorInfo {
    public const string Id = "{3bf67da3-6d70-4cfe-b5f5-5f6f7d30f5fc}";
    public static readonly Guid Guid = new(Id);
}

/// <summary>
/// Analyzer, alerter and plugin classes from here on use the same two-member layout as the
/// collector classes above; only the name suffix differs.
/// </summary>
public static class FanAnalyzerInfo {
    public const string Id = "{5c0a4a08-4c5b-4d95-9ae5-e0d62e289c6f}";
    public static readonly Guid Guid = new(Id);
}

public static class FanCollectorInfo {
    public const string Id = "{0a13cd07-4db1-436e-9879-7dda26b188a1}";
    public static readonly Guid Guid = new(Id);
}

public static class ThermalAnalyzerInfo {
    public const string Id = "{6266cbdb-664f-43af-a543-77dde778ae1d}";
    public static readonly Guid Guid = new(Id);
}

public static class ThermalCollectorInfo {
    public const string Id = "{a6771514-d090-4278-860e-7f10da5f5cb8}";
    public static readonly Guid Guid = new(Id);
}

public static class PciDeviceCollectorInfo {
    public const string Id = "{ce5da621-2b80-422a-be24-f5e1e4995153}";
    public static readonly Guid Guid = new(Id);
}

public static class TouchScreenCollectorInfo {
    public const string Id = "{f38c6d44-38c5-4f1c-8312-750ad6b02c04}";
    public static readonly Guid Guid = new(Id);
}

public static class AmdGraphicPerfCollectorInfo {
    public const string Id = "{eb4a968e-0f31-4d2d-a1ac-fdf8f6f98a6e}";
    public static readonly Guid Guid = new(Id);
}

public static class BiosLogCollectorInfo {
    public const string Id = "{41d4f258-af6a-46c4-ba13-3369a578ba28}";
    public static readonly Guid Guid = new(Id);
}

public static class BiosIqCollectorInfo {
    /// <summary>
    /// This Id is written in uppercase hex. Guid parsing ignores case, so this Guid equals one
    /// parsed from a lowercase spelling of the same digits, but an ordinal string comparison
    /// against Id does not.
    /// </summary>
    public const string Id = "{2661A0F8-80AF-4253-9ECC-2CB09B8628A8}";
    public static readonly Guid Guid = new(Id);
}

public static class ChargerCollectorInfo {
    public const string Id = "{6a5345f5-ca31-4d93-ad79-dd8df8d14e7a}";
    public static readonly Guid Guid = new(Id);
}

/// <summary>
/// Guid is a value type, so comparing this field with a Guid read elsewhere uses value equality
/// over its bytes, not reference identity.
/// </summary>
public static class SystemGlobalsPluginInfo {
    public const string Id = "{02c60b20-a052-4f44-b9a8-c0c42a18253f}";
    public static readonly Guid Guid = new(Id);
}

public static class PortCollectorInfo {
    public const string Id = "{b8c3b595-1a3d-4d9c-b810-2e8c3787c06e}";
    public static readonly Guid Guid = new(Id);
}

public static class MultimediaCollectorInfo {
    public const string Id = "{281521fb-c3b0-4969-877f-192f0e4d431b}";
    public static readonly Guid Guid = new(Id);
}

public static class EpsaCollectorInfo {
    public const string Id = "{5edda168-1170-42ec-821d-cc85406fe8e5}";
    public static readonly Guid Guid = new(Id);
}

public static class ActivePenCollectorInfo {
    public const string Id = "{c05593d8-9750-43f4-9bbf-6ecd83458a85}";
    public static readonly Guid Guid = new(Id);
}

public static class AudioInputOutputCollectorInfo {
    public const string Id = "{4e243850-bca9-4ab0-9ea0-402294d3cdb9}";
    public static readonly Guid Guid = new(Id);
}

public static class DockCollectorInfo {
    public const string Id = "{d0552ab4-112c-4636-b14d-22da5b740b27}";
    public static readonly Guid Guid = new(Id);
}

/// <summary>
/// new(Id) is target-typed: the declared type Guid selects the constructor that takes the string,
/// and that constructor throws FormatException for text it cannot parse.
/// </summary>
public static class SmiCollectorInfo {
    public const string Id = "{ba918785-6c61-44ed-8194-211b2dfd5e82}";
    public static readonly Guid Guid = new(Id);
}

public static class ModernStandbyCollectorInfo {
    public const string Id = "{8f2856f0-aed5-4b3b-b2b1-366bf6e9bd06}";
    public static readonly Guid Guid = new(Id);
}

public static class EventTraceWindowsPluginInfo {
    public const string Id = "{60a6257f-cf86-445f-ac4c-e3654738cd3d}";
    public static readonly Guid Guid = new(Id);
}

public static class SampleAnalysisAnalyzerPluginInfo {
    public const string Id = "{3053322f-40e9-471e-b4ef-d8ec047e9880}";
    public static readonly Guid Guid = new(Id);
}

public static class BradazaTransmitterPluginInfo {
    public const string Id = "{fb4513d3-250b-461e-9df4-d4743b624b90}";
    public static readonly Guid Guid = new(Id);
}

public static class AuditTransmitterPluginInfo {
    /// <summary>
    /// This Id is also uppercase, so code that matches entries by Id text needs a case-insensitive
    /// comparison to treat it like the lowercase ones. Comparing the Guid fields avoids the issue.
    /// </summary>
    public const string Id = "{D6FD0F8A-5F29-4DB1-B76A-99E97BA859A8}";
    public static readonly Guid Guid = new(Id);
}

public static class ForegroundAppCollectorInfo {
    public const string Id = "{27df9e68-42b5-45e5-b688-a80e92598fbb}";
    public static readonly Guid Guid = new(Id);
}

public static class StorageAnalyzerInfo {
    public const string Id = "{cf8eeed5-bac4-40c0-9c99-7d0f6ce3e828}";
    public static readonly Guid Guid = new(Id);
}

public static class ApplicationAnalyzerInfo {
    public const string Id = "{149363bd-e395-475e-86a0-1759bb9056bc}";
    public static readonly Guid Guid = new(Id);
}

public static class OsSystemPerfAnalyzerInfo {
    public const string Id = "{e109505b-6186-4fd6-94e9-0b44eedc1bcb}";
    public static readonly Guid Guid = new(Id);
}

public static class BatteryAnalyzerInfo {
    public const string Id = "{7402a473-84a3-4fb1-b369-0eddcb0a2a97}";
    public static readonly Guid Guid = new(Id);
}

public static class MemoryAnalyzerInfo {
    public const string Id = "{d0a7b5f9-689f-4873-be51-1db910c3cc66}";
    public static readonly Guid Guid = new(Id);
}

public static class MonitorAnalyzerInfo {
    public const string Id = "{b480409f-b858-4397-87bc-75e4fd04042d}";
    public static readonly Guid Guid = new(Id);
}

public static class CpuAnalyzerInfo {
    public const string Id = "{942c5742-0c84-48d0-8d0a-4583d6b04015}";
    public static readonly Guid Guid = new(Id);
}

public static class DockAnalyzerInfo {
    public const string Id = "{848961cc-165a-4279-83fa-bceaf1f03635}";
    public static readonly Guid Guid = new(Id);
}

public static class PowerManagementAnalyzerInfo {
    public const string Id = "{c521ac28-c9a2-4c63-aeb2-06e417bcd3d6}";
    public static readonly Guid Guid = new(Id);
}

/// <summary>
/// Guid is static readonly rather than const because C# cannot declare a struct such as Guid as a
/// constant.
/// </summary>
public static class CpuAlerterInfo {
    public const string Id = "{657ff913-1e37-454e-9c5e-43126258e8ce}";
    public static readonly Guid Guid = new(Id);
}

public static class EventLogAlerterInfo {
    public const string Id = "{7795974e-044a-43c1-8177-2172e0531193}";
    public static readonly Guid Guid = new(Id);
}

public static class StorageAlerterInfo {
    public const string Id = "{349842b8-0c8f-4bdd-aee7-5c4395a47786}";
    public static readonly Guid Guid = new(Id);
}

public static class GraphicsAnalyzerInfo {
    public const string Id = "{0fd48344-260b-4047-b621-c5ba173a9829}";
    public static readonly Guid Guid = new(Id);
}

public static class SampleDatatypeCollectorInfo {
    public const string Id = "{c230545d-286e-4ad4-a8f6-69cf2fc64162}";
    public static readonly Guid Guid = new(Id);
}

public static class E3DataCollectorInfo {
    public const string Id = "{708049cb-067d-4aca-b01a-4eaf6f1e742d}";
    public static readonly Guid Guid = new(Id);
}

public static class ThermalAlerterInfo {
    public const string Id = "{045c9fe9-ad93-4a8c-9066-df2e377ba0c6}";
    public static readonly Guid Guid = new(Id);
}

public static class BatteryAlerterInfo {
    public const string Id = "{794b8d5d-7e06-4123-8b92-15eef48dc7e2}";
    public static readonly Guid Guid = new(Id);
}

public static class MemoryAlerterInfo {
    public const string Id = "{180329b0-26a6-4ca0-9976-6090ba80da12}";
    public static readonly Guid Guid = new(Id);
}

public static class BiosLogAlerterInfo {
    public const string Id = "{45aa5bca-99e7-4795-a56b-a30ef43ddf11}";
    public static readonly Guid Guid = new(Id);
}

public static class EpsaFailureAlerterInfo {
    public const string Id = "{165b7d7d-54b5-4349-8f33-3f1902dc05b6}";
    public static readonly Guid Guid = new(Id);
}

public static class FanAlerterInfo {
    public const string Id = "{7c57341a-b007-425d-b3a6-2ddcdaa79d38}";
    public static readonly Guid Guid = new(Id);
}

public static class HardwareInformationAlerterInfo {
    public const string Id = "{43f3f120-d172-48e3-8917-16c169e4349c}";
    public static readonly Guid Guid = new(Id);
}

public static class NetworkAlerterInfo {
    public const string Id = "{9a7e4446-b9ca-448c-87d8-73d304d7a2e4}";
    public static readonly Guid Guid = new(Id);
}

/// <summary>
/// A new entry copies this layout: a const holding a braced GUID, and a static readonly Guid built
/// from it with new(Id).
/// </summary>
public static class SmiAnalyzerInfo {
    public const string Id = "{fd295a26-204a-47a2-a27f-4088d78f55e3}";
    public static readonly Guid Guid = new(Id);
}

public static class HighSmiDurationAlerterInfo {
    public const string Id = "{5275f7b8-d5e5-4867-ae35-35458c66983a}";
    public static readonly Guid Guid = new(Id);
}

public static class SoftwareInformationAlerterInfo {
    public const string Id = "{60f88257-7f58-4230-8626-3f49c441d856}";
    public static readonly Guid Guid = new(Id);
}

public static class CableAlerterInfo {
    public const string Id = "{336a68bb-fb11-4b21-9c5a-b48eeee9cdbc}";
    public static readonly Guid Guid = new(Id);
}

public static class ModernStandbyAlerterInfo {
    public const string Id = "{5631e937-0d15-46d0-9979-8a28d9db5e9e}";
    public static readonly Guid Guid = new(Id);
}

/// <summary>
/// The runtime runs each class's static initializer once, even under concurrent first access, so
/// all readers see one parsed value.
/// </summary>
public static class ModernStandbyAnalyzerInfo {
    public const string Id = "{7513e809-8c8a-4a5e-8b74-91606e447336}";
    public static readonly Guid Guid = new(Id);
}

/// <summary>
/// Static classes cannot implement interfaces or be used as type arguments, so code that needs one
/// of these values must name its class directly. Nothing here gathers the classes into a single
/// list.
/// </summary>
public static class DeviceStateCollectorInfo {
    public const string Id = "{f815391e-8dc8-4e34-9ef0-59138e407e8f}";
    public static readonly Guid Guid = new(Id);
}
