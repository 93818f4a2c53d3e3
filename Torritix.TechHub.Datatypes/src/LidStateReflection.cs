/*
 * Builds and exposes the protobuf file descriptor for the lid state message types. A static
 * constructor decodes a Base64 descriptor, links it to the Timestamp descriptor it imports, and
 * registers LidState and LidStateChangeEvent with their properties and nested enums.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information for the lid state messages.</summary>
  public static class LidStateReflection {

    #region Descriptor
    /// <summary>File descriptor for the lid state messages.</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor runs before this first read, so the value is not null here.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once by the static constructor and only read afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static LidStateReflection() {
      // A malformed string makes FromBase64String throw, which fails type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5MaWRTdGF0ZS5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBlcxofZ29v",
            "Z2xlL3Byb3RvYnVmL3RpbWVzdGFtcC5wcm90byJ0CghMaWRTdGF0ZRI5CgVT",
            "dGF0ZRgBIAEoDjIqLkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuTGlkU3RhdGUu",
            "U3RhdGVUeXBlIi0KCVN0YXRlVHlwZRIICgROb25lEAASCgoGT3BlbmVkEAES",
            "CgoGQ2xvc2VkEAIizgEKE0xpZFN0YXRlQ2hhbmdlRXZlbnQSSwoLU3RhdGVD",
            "aGFuZ2UYASABKA4yNi5EZWxsLlRlY2hIdWIuRGF0YXR5cGVzLkxpZFN0YXRl",
            "Q2hhbmdlRXZlbnQuQ2hhbmdlVHlwZRItCglUaW1lc3RhbXAYAiABKAsyGi5n",
            "b29nbGUucHJvdG9idWYuVGltZXN0YW1wIjsKCkNoYW5nZVR5cGUSCAoETm9u",
            "ZRAAEhAKDENoYW5nZVRvT3BlbhABEhEKDUNoYW5nZVRvQ2xvc2UQAmIGcHJv",
            "dG8z"));
      // The dependency array supplies the Timestamp descriptor used by LidStateChangeEvent's
      // Timestamp field. Each type entry gives its CLR type, parser, property names in field order
      // and nested enum types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.LidState), global::Torritix.TechHub.Datatypes.LidState.Parser, new[]{ "State" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.LidState.Types.StateType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.LidStateChangeEvent), global::Torritix.TechHub.Datatypes.LidStateChangeEvent.Parser, new[]{ "StateChange", "Timestamp" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.LidStateChangeEvent.Types.ChangeType) }, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
