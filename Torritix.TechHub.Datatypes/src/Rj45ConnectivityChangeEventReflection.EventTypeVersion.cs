/*
 * Builds the protobuf file descriptor that Rj45Connectivity.Descriptor reads its message type
 * from. A static constructor decodes an embedded serialized descriptor, links it to the one
 * descriptor it depends on, and maps its single message type to the Rj45Connectivity class, its
 * parser and its three property names.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using System;
using System.Diagnostics.CodeAnalysis;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Torritix.TechHub.Datatypes {
  /// <summary>Holder for reflection information generated from Rj45ConnectivityChangeEvent.proto</summary>
  public static partial class Rj45ConnectivityChangeEventReflection {

    #region Descriptor
    /// <summary>File descriptor for Rj45ConnectivityChangeEvent.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the first access to Descriptor, so the descriptor is built on first use
    /// and never rebuilt.
    /// </summary>
    static Rj45ConnectivityChangeEventReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5SajQ1Q29ubmVjdGl2aXR5Q2hhbmdlRXZlbnQucHJvdG8SFERlbGwuVGVj",
            "aEh1Yi5EYXRhdHlwZXMaHnZlbmRvci9kZWxsL2V2ZW50LXR5cGUucHJvdG8i",
            "+wEKEFJqNDVDb25uZWN0aXZpdHkSTQobYnVpbHRJbkNvbm5lY3Rpb25JblVz",
            "ZRgBIAEoCzIjLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuRXZlbnQuQm9vbFgA",
            "iAEBEkkKF3VzYkNvbm5lY3Rpb25JblVzZRgCIAEoCzIjLkRlbGwuVGVjaEh1",
            "Yi5EYXRhdHlwZXMuRXZlbnQuQm9vbEgBiAEBElUKH2RvY2tpbmdTdGF0aW9u",
            "Q29ubmVjdGlvbkluVXNlGAMgASgLMiMuRGVsbC5UZWNoSHViLkRhdGF0eXBl",
            "cy5FdmVudC5Cb29sSAKIAQFCHgocX2J1aWx0SW5Db25uZWN0aW9uSW5Vc2VC",
            "GgoYX3VzYkNvbm5lY3Rpb25JblVzZUIiCiBfZG9ja2luZ1N0YXRpb25Db25u",
            "ZWN0aW9uSW5Vc2ViBnByb3RvMw=="));
      // The dependency's descriptor is loaded before this one. The first name list maps the
      // message's fields to properties in field order, and the second names one oneof per optional
      // field.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::VendorTorritix.EventTypeReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.Rj45Connectivity), global::Torritix.TechHub.Datatypes.Rj45Connectivity.Parser, new[]{ "BuiltInConnectionInUse", "UsbConnectionInUse", "DockingStationConnectionInUse" }, new[]{ "BuiltInConnectionInUse", "UsbConnectionInUse", "DockingStationConnectionInUse" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion
