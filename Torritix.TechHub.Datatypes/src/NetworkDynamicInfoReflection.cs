#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

/// <summary>
/// Holds only static state, so there is a single shared descriptor for the whole AppDomain.
/// </summary>
public static class NetworkDynamicInfoReflection {

  #region Descriptor
  /// <summary>
  /// Assigned exactly once, by the static constructor. Nothing else in this class writes it, so
  /// after type initialization it stays fixed.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Exposes the cached descriptor without rebuilding it, so repeated reads return the same
  /// instance.
  /// </summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  #endregion

  #region Constructor
  /// <summary>
  /// The runtime runs this before the first access to Descriptor. If decoding or building throws
  /// here, every later access to this class fails with a TypeInitializationException rather than
  /// returning null.
  /// </summary>
  static NetworkDynamicInfoReflection() {
    // The chunks are joined before decoding because Base64 can only be decoded as one complete
    // text; the split into separate literals has no effect on the bytes.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
            "ChhOZXR3b3JrRHluYW1pY0luZm8ucHJvdG8SFkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMaHmdvb2dsZS9wcm90b2J1Zi93cmFwcGVycy5wcm90bxofZ29vZ2xl",
            "L3Byb3RvYnVmL3RpbWVzdGFtcC5wcm90bxoRUG93ZXJTdGF0dXMucHJvdG8i",
            "hA8KEk5ldHdvcmtEeW5hbWljSW5mbxI0ChBDb25uZWN0aW9uU3RhdHVzGAEg",
            "ASgLMhouZ29vZ2xlLnByb3RvYnVmLkJvb2xWYWx1ZRIvCgtESENQRW5hYmxl",
            "ZBgCIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSMQoLSVB2NEFk",
            "ZHJlc3MYAyABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSMQoL",
            "SVB2NkFkZHJlc3MYBCADKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSOAoTTnVtYmVyT2ZQYWNrZXRzU2VudBgFIAEoCzIbLmdvb2dsZS5wcm90",
            "b2J1Zi5JbnQ2NFZhbHVlEjwKF051bWJlck9mUGFja2V0c1JlY2VpdmVkGAYg",
            "ASgLMhsuZ29vZ2xlLnByb3RvYnVmLkludDY0VmFsdWUSQAobTnVtYmVyT2ZP",
            "dXRQYWNrZXRzRGlzY2FyZGVkGAcgASgLMhsuZ29vZ2xlLnByb3RvYnVmLklu",
            "dDY0VmFsdWUSPAoXTnVtYmVyT2ZPdXRQYWNrZXRzRXJyb3IYCCABKAsyGy5n",
            "b29nbGUucHJvdG9idWYuSW50NjRWYWx1ZRI/ChpOdW1iZXJPZkluUGFja2V0",
            "c0Rpc2NhcmRlZBgJIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQ2NFZhbHVl",
            "EjsKFk51bWJlck9mSW5QYWNrZXRzRXJyb3IYCiABKAsyGy5nb29nbGUucHJv",
            "dG9idWYuSW50NjRWYWx1ZRJKCiZXaW5kb3dzSW50ZXJuZXROYW1lU2Vydmlj",
            "ZUF2YWlsYWJpbGl0eRgLIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFs",
            "dWUSUAosUHJpbWFyeVdpbmRvd3NJbnRlcm5ldE5hbWVTZXJ2aWNlQXZhaWxh",
            "YmxpdHkYDCABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEk4KKFBy",
            "aW1hcnlXaW5kb3dzSW50ZXJuZXROYW1lU2VydmljZUFkZHJlc3MYDSABKAsy",
            "HC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFsdWUSUgouU2Vjb25kYXJ5V2lu",
            "ZG93c0ludGVybmV0TmFtZVNlcnZpY2VBdmFpbGFibGl0eRgOIAEoCzIaLmdv",
            "b2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSUAoqU2Vjb25kYXJ5V2luZG93c0lu",
            "dGVybmV0TmFtZVNlcnZpY2VBZGRyZXNzGA8gASgLMhwuZ29vZ2xlLnByb3Rv",
            "YnVmLlN0cmluZ1ZhbHVlEkwKJk90aGVyV2luZG93c0ludGVybmV0TmFtZVNl",
            "cnZpY2VBZGRyZXNzGBAgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmluZ1Zh",
            "bHVlEi4KCElQdjRNYXNrGBEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmlu",
            "Z1ZhbHVlEjwKF0RIQ1BMZWFzZWRUaW1lSW5TZWNvbmRzGBIgASgLMhsuZ29v",
            "Z2xlLnByb3RvYnVmLkludDY0VmFsdWUSNQoRREhDUExlYXNlT2J0YWluZWQY",
            "EyABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEjcKEUN1cnJlbnRT",
            "cGVlZEluQnBzGBQgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlVJbnQ2NFZhbHVl",
            "Ei0KCUlQRW5hYmxlZBgVIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFs",
            "dWUSOwoXREhDUExlYXNlRXhwaXJ5RGF0YVRpbWUYFiABKAsyGi5nb29nbGUu",
            "cHJvdG9idWYuVGltZXN0YW1wEj0KGURIQ1BMZWFzZU9idGFpbmVkRGF0ZVRp",
            "bWUYFyABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEjEKDUhhc0RI",
            "Q1BTZXJ2ZXIYGCABKAsyGi5nb29nbGUucHJvdG9idWYuQm9vbFZhbHVlEjAK",
            "CkRIQ1BTZXJ2ZXIYGSABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5nVmFs",
            "dWUSLQoHR2F0ZXdheRgaIAMoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJpbmdW",
            "YWx1ZRIwCgtTcGVlZEluTWJwcxgbIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5J",
            "bnQ2NFZhbHVlEisKB1JhZGlvT24YHCABKAsyGi5nb29nbGUucHJvdG9idWYu",
            "Qm9vbFZhbHVlEi8KCkJ5dGVzVG90YWwYHSABKAsyGy5nb29nbGUucHJvdG9i",
            "dWYuSW50NjRWYWx1ZRI4CgtQb3dlclN0YXR1cxgeIAEoDjIjLkRlbGwuVGVj",
            "aEh1Yi5EYXRhdHlwZXMuUG93ZXJTdGF0dXMSMgoNQnl0ZXNSZWNlaXZlZBgf",
            "IAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQ2NFZhbHVlEi4KCUJ5dGVzU2Vu",
            "dBggIAEoCzIbLmdvb2dsZS5wcm90b2J1Zi5JbnQ2NFZhbHVlYgZwcm90bzM="));
    // Reading each dependency's Descriptor property triggers that class's own static constructor
    // first, so the wrapper, timestamp and PowerStatus types are ready when this file's fields are
    // resolved. The first two nulls mean the file declares no top-level enums or extensions. The
    // one nested entry maps the message to the NetworkDynamicInfo type and its Parser. Its
    // property names are listed in field order. The four trailing nulls declare no oneofs, nested
    // enums, extensions or nested messages.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Torritix.TechHub.Datatypes.PowerStatusReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.NetworkDynamicInfo), global::Torritix.TechHub.Datatypes.NetworkDynamicInfo.Parser, new[]{ "ConnectionStatus", "DHCPEnabled", "IPv4Address", "IPv6Address", "NumberOfPacketsSent", "NumberOfPacketsReceived", "NumberOfOutPacketsDiscarded", "NumberOfOutPacketsError", "NumberOfInPacketsDiscarded", "NumberOfInPacketsError", "WindowsInternetNameServiceAvailability", "PrimaryWindowsInternetNameServiceAvailablity", "PrimaryWindowsInternetNameServiceAddress", "SecondaryWindowsInternetNameServiceAvailablity", "SecondaryWindowsInternetNameServiceAddress", "OtherWindowsInternetNameServiceAddress", "IPv4Mask", "DHCPLeasedTimeInSeconds", "DHCPLeaseObtained", "CurrentSpeedInBps", "IPEnabled", "DHCPLeaseExpiryDataTime", "DHCPLeaseObtainedDateTime", "HasDHCPServer", "DHCPServer", "Gateway", "SpeedInMbps", "RadioOn", "BytesTotal", "PowerStatus", "BytesReceived", "BytesSent" }, null, null, null, null)
        }));
  }
  #endregion

}

}
#endregion Designer generated code
