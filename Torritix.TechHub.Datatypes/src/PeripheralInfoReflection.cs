#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from PeripheralInfo.proto</summary>
  public static class PeripheralInfoReflection {

    #region Descriptor
    /// <summary>File descriptor for PeripheralInfo.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // C# runs the static constructor before this getter's first use, so callers never see the
      // field unassigned. If construction throws, every access instead raises a
      // TypeInitializationException wrapping the original error.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only inside the static constructor below; nothing else shown writes it, so after
    /// type initialization it keeps the same instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this at most once and holds other threads back until it finishes. Reading
    /// each dependency's Descriptor below triggers that class's own static constructor first, so
    /// imported files are built before this one links to them.
    /// </summary>
    static PeripheralInfoReflection() {
      // The pieces are joined in order into one base64 text. The split exists only to keep source
      // lines short, so reordering or editing any piece corrupts the serialized descriptor.
      // Malformed base64 makes FromBase64String throw a FormatException, which surfaces as a
      // type-initialization failure.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRQZXJpcGhlcmFsSW5mby5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBl",
            "cxoaQXVkaW9JbnB1dE91dHB1dEluZm8ucHJvdG8aIkNvbm5lY3RlZEJsdWV0",
            "b290aFN0YXRpY0RhdGEucHJvdG8aEENhbWVyYUluZm8ucHJvdG8aEktleWJv",
            "YXJkRGF0YS5wcm90bxoRTW9uaXRvckluZm8ucHJvdG8aD01vdXNlRGF0YS5w",
            "cm90bxoRUHJpbnRlckRhdGEucHJvdG8aDVVTQkRhdGEucHJvdG8inAUKDlBl",
            "cmlwaGVyYWxJbmZvEl4KHkF1ZGlvSW5wdXRPdXRwdXRQZXJpcGhlcmFsRGF0",
            "YRgBIAMoCzI2LkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuQXVkaW9JbnB1dE91",
            "dHB1dFBlcmlwaGVyYWxEYXRhEmIKIENvbm5lY3RlZEJsdWV0b290aFBlcmlw",
            "aGVyYWxEYXRhGAIgAygLMjguRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5Db25u",
            "ZWN0ZWRCbHVldG9vdGhQZXJpcGhlcmFsRGF0YRJKChRDYW1lcmFQZXJpcGhl",
            "cmFsRGF0YRgDIAMoCzIsLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuQ2FtZXJh",
            "UGVyaXBoZXJhbERhdGESTgoWS2V5Ym9hcmRQZXJpcGhlcmFsRGF0YRgEIAMo",
            "CzIuLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuS2V5Ym9hcmRQZXJpcGhlcmFs",
            "RGF0YRJMChVNb25pdG9yUGVyaXBoZXJhbERhdGEYBSADKAsyLS5EZWxsLlRl",
            "Y2hIdWIuRGF0YXR5cGVzLk1vbml0b3JQZXJpcGhlcmFsRGF0YRJIChNNb3Vz",
            "ZVBlcmlwaGVyYWxEYXRhGAYgAygLMisuRGVsbC5UZWNoSHViLkRhdGF0eXBl",
            "cy5Nb3VzZVBlcmlwaGVyYWxEYXRhEkwKFVByaW50ZXJQZXJpcGhlcmFsRGF0",
            "YRgHIAMoCzItLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuUHJpbnRlclBlcmlw",
            "aGVyYWxEYXRhEkQKEVVzYlBlcmlwaGVyYWxEYXRhGAggAygLMikuRGVsbC5U",
            "ZWNoSHViLkRhdGF0eXBlcy5Vc2JQZXJpcGhlcmFsRGF0YSKuAQoeQXVkaW9J",
            "bnB1dE91dHB1dFBlcmlwaGVyYWxEYXRhEkoKFEF1ZGlvSW5wdXRPdXRwdXRJ",
            "bmZvGAEgASgLMiwuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5BdWRpb0lucHV0",
            "T3V0cHV0SW5mbxJACg5Db25uZWN0aW9uVHlwZRgCIAEoDjIoLkRlbGwuVGVj",
            "aEh1Yi5EYXRhdHlwZXMuRGV2aWNlQ29ubmVjdGlvbiLAAQogQ29ubmVjdGVk",
            "Qmx1ZXRvb3RoUGVyaXBoZXJhbERhdGESWgocQ29ubmVjdGVkQmx1ZXRvb3Ro",
            "U3RhdGljRGF0YRgBIAEoCzI0LkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuQ29u",
            "bmVjdGVkQmx1ZXRvb3RoU3RhdGljRGF0YRJACg5Db25uZWN0aW9uVHlwZRgC",
            "IAEoDjIoLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRGV2aWNlQ29ubmVjdGlv",
            "biKQAQoUQ2FtZXJhUGVyaXBoZXJhbERhdGESNgoKQ2FtZXJhSW5mbxgBIAEo",
            "CzIiLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuQ2FtZXJhSW5mbxJACg5Db25u",
            "ZWN0aW9uVHlwZRgCIAEoDjIoLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRGV2",
            "aWNlQ29ubmVjdGlvbiKWAQoWS2V5Ym9hcmRQZXJpcGhlcmFsRGF0YRI6CgxL",
            "ZXlib2FyZERhdGEYASABKAsyJC5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLktl",
            "eWJvYXJkRGF0YRJACg5Db25uZWN0aW9uVHlwZRgCIAEoDjIoLkRlbGwuVGVj",
            "aEh1Yi5EYXRhdHlwZXMuRGV2aWNlQ29ubmVjdGlvbiKTAQoVTW9uaXRvclBl",
            "cmlwaGVyYWxEYXRhEjgKC01vbml0b3JJbmZvGAEgASgLMiMuRGVsbC5UZWNo",
            "SHViLkRhdGF0eXBlcy5Nb25pdG9ySW5mbxJACg5Db25uZWN0aW9uVHlwZRgC",
            "IAEoDjIoLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRGV2aWNlQ29ubmVjdGlv",
            "biKNAQoTTW91c2VQZXJpcGhlcmFsRGF0YRI0CglNb3VzZURhdGEYASABKAsy",
            "IS5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLk1vdXNlRGF0YRJACg5Db25uZWN0",
            "aW9uVHlwZRgCIAEoDjIoLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRGV2aWNl",
            "Q29ubmVjdGlvbiKTAQoVUHJpbnRlclBlcmlwaGVyYWxEYXRhEjgKC1ByaW50",
            "ZXJEYXRhGAEgASgLMiMuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5QcmludGVy",
            "RGF0YRJACg5Db25uZWN0aW9uVHlwZRgCIAEoDjIoLkRlbGwuVGVjaEh1Yi5E",
            "YXRhdHlwZXMuRGV2aWNlQ29ubmVjdGlvbiLEAQoRVXNiUGVyaXBoZXJhbERh",
            "dGESMAoHVXNiRGF0YRgBIAEoCzIfLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMu",
            "VXNiRGF0YRJACg5Db25uZWN0aW9uVHlwZRgCIAEoDjIoLkRlbGwuVGVjaEh1",
            "Yi5EYXRhdHlwZXMuRGV2aWNlQ29ubmVjdGlvbhI7CghVc2JQb3J0cxgDIAMo",
            "CzIpLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuVXNiUGVyaXBoZXJhbERhdGEq",
            "YAoQRGV2aWNlQ29ubmVjdGlvbhIRCg1Vbmtub3duRGV2aWNlEAASEgoOSW50",
            "ZXJuYWxEZXZpY2UQARISCg5FeHRlcm5hbERldmljZRACEhEKDVZpcnR1YWxE",
            "ZXZpY2UQA2IGcHJvdG8z"));
      // FromGeneratedCode parses the bytes and resolves type references against the dependency
      // descriptors passed in. The GeneratedClrTypeInfo tree's first array lists the file's single
      // top-level enum, DeviceConnection, and the null means no extensions. Each nested entry
      // pairs a message with its CLR type, its parser and the C# property names for its fields.
      // The library matches these entries to the descriptor's messages by position, and each name
      // array to that message's fields the same way. For example, PeripheralInfo's eight names map
      // fields in declaration order, and most wrapper messages list two names: a payload followed
      // by ConnectionType. UsbPeripheralData adds a third, UsbPorts. The four trailing nulls on
      // each entry mean no oneofs, nested enums, extensions or nested messages. Adding, removing
      // or reordering a field or message therefore requires the descriptor bytes and these arrays
      // to change together; otherwise reflection binds the wrong properties or initialization
      // fails.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Torritix.TechHub.Datatypes.AudioInputOutputInfoReflection.Descriptor, global::Torritix.TechHub.Datatypes.ConnectedBluetoothStaticDataReflection.Descriptor, global::Torritix.TechHub.Datatypes.CameraInfoReflection.Descriptor, global::Torritix.TechHub.Datatypes.KeyboardDataReflection.Descriptor, global::Torritix.TechHub.Datatypes.MonitorInfoReflection.Descriptor, global::Torritix.TechHub.Datatypes.MouseDataReflection.Descriptor, global::Torritix.TechHub.Datatypes.PrinterDataReflection.Descriptor, global::Torritix.TechHub.Datatypes.USBDataReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Torritix.TechHub.Datatypes.DeviceConnection), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.PeripheralInfo), global::Torritix.TechHub.Datatypes.PeripheralInfo.Parser, new[]{ "AudioInputOutputPeripheralData", "ConnectedBluetoothPeripheralData", "CameraPeripheralData", "KeyboardPeripheralData", "MonitorPeripheralData", "MousePeripheralData", "PrinterPeripheralData", "UsbPeripheralData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.AudioInputOutputPeripheralData), global::Torritix.TechHub.Datatypes.AudioInputOutputPeripheralData.Parser, new[]{ "AudioInputOutputInfo", "ConnectionType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.ConnectedBluetoothPeripheralData), global::Torritix.TechHub.Datatypes.ConnectedBluetoothPeripheralData.Parser, new[]{ "ConnectedBluetoothStaticData", "ConnectionType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.CameraPeripheralData), global::Torritix.TechHub.Datatypes.CameraPeripheralData.Parser, new[]{ "CameraInfo", "ConnectionType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.KeyboardPeripheralData), global::Torritix.TechHub.Datatypes.KeyboardPeripheralData.Parser, new[]{ "KeyboardData", "ConnectionType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.MonitorPeripheralData), global::Torritix.TechHub.Datatypes.MonitorPeripheralData.Parser, new[]{ "MonitorInfo", "ConnectionType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.MousePeripheralData), global::Torritix.TechHub.Datatypes.MousePeripheralData.Parser, new[]{ "MouseData", "ConnectionType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.PrinterPeripheralData), global::Torritix.TechHub.Datatypes.PrinterPeripheralData.Parser, new[]{ "PrinterData", "ConnectionType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.UsbPeripheralData), global::Torritix.TechHub.Datatypes.UsbPeripheralData.Parser, new[]{ "UsbData", "ConnectionType", "UsbPorts" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
