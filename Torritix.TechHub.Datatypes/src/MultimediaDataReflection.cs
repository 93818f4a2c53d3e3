/*
 * Builds the Protocol Buffers file descriptor for MultimediaData.proto once, in the static
 * constructor, from a serialized descriptor embedded as Base64 text. The runtime runs that
 * constructor before first use, so Descriptor is already set when any caller reads it.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Torritix.TechHub.Datatypes;
public static class MultimediaDataReflection {
  #region Descriptor
  /// <summary>File descriptor for MultimediaData.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static pbr::FileDescriptor descriptor;

  static MultimediaDataReflection() {
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChRNdWx0aW1lZGlhRGF0YS5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBl",
          "cxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvIqsBCg5NdWx0aW1l",
          "ZGlhRGF0YRIqCgROYW1lGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmlu",
          "Z1ZhbHVlEjsKFVN1cHBvcnRlZE1lZGlhRm9ybWF0cxgCIAMoCzIcLmdvb2ds",
          "ZS5wcm90b2J1Zi5TdHJpbmdWYWx1ZRIwCgpDYXBhYmlsaXR5GAMgAygLMhwu",
          "Z29vZ2xlLnByb3RvYnVmLlN0cmluZ1ZhbHVlYgZwcm90bzM="));
    // The array supplies the wrapper-types descriptor this file depends on. The type info links
    // its single message to MultimediaData and its Parser, and names the three properties in field
    // order.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.MultimediaData), global::Torritix.TechHub.Datatypes.MultimediaData.Parser, new[]{ "Name", "SupportedMediaFormats", "Capability" }, null, null, null, null)
        }));
  }
  #endregion

}
