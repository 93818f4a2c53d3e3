/*
 * Builds the protobuf file descriptor for the WebBrowserInfo message once, the first time the
 * class is used, and hands it out through a read-only property. The static constructor joins an
 * embedded Base64 text and decodes it to bytes. It passes those bytes to FromGeneratedCode, along
 * with the wrapper well-known types' descriptor that the message depends on. It also passes a
 * table that binds the message to its CLR class, parser, property names and four nested enum
 * types. Reading Descriptor is the only way to reach the result, and it returns the same cached
 * instance each time.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Torritix.TechHub.Datatypes {

  /// <summary>Holder for reflection information generated from WebBrowserInfo.proto</summary>
  public static class WebBrowserInfoReflection {
    /// <summary>
    /// Assigned only inside the static constructor. The runtime finishes that constructor before
    /// any access to Descriptor, so readers never see it unset. If construction throws, the type
    /// fails to initialize, and every later access raises TypeInitializationException instead.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Returns the shared descriptor rather than building a new one. Callers comparing descriptors
    /// by reference therefore get a match on every call.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get {
        return descriptor;
      }
    }

    /// <summary>
    /// The runtime runs this at most once per application domain and blocks other threads until it
    /// completes. The bytes must be decoded before FromGeneratedCode runs, because that call parses
    /// them and links the result to its dependencies.
    /// </summary>
    static WebBrowserInfoReflection() {
      // string.Concat joins the pieces with no separator, so the decoded bytes are the same as if
      // the text were one literal. Any invalid Base64 character would make FromBase64String throw
      // a FormatException, and the whole type would then fail to initialize.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRXZWJCcm93c2VySW5mby5wcm90bxIWRGVsbC5UZWNoSHViLkRhdGF0eXBl",
            "cxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJzLnByb3RvIrEVCg5XZWJCcm93",
            "c2VySW5mbxIqCgROYW1lGAEgASgLMhwuZ29vZ2xlLnByb3RvYnVmLlN0cmlu",
            "Z1ZhbHVlEioKBFBhdGgYAiABKAsyHC5nb29nbGUucHJvdG9idWYuU3RyaW5n",
            "VmFsdWUSLQoHVmVyc2lvbhgDIAEoCzIcLmdvb2dsZS5wcm90b2J1Zi5TdHJp",
            "bmdWYWx1ZRI0ChBJc0RlZmF1bHRCcm93c2VyGAQgASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLkJvb2xWYWx1ZRIuCghTZXR0aW5ncxgFIAEoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5TdHJpbmdWYWx1ZRJQCgtKYXZhU2NyaXB0cxgGIAEoDjI7LkRl",
            "bGwuVGVjaEh1Yi5EYXRhdHlwZXMuV2ViQnJvd3NlckluZm8uQnJvd3NlclNl",
            "dHRpbmdPcHRpb24SOgoWSXNQb3B1cEJsb2NrZXJUdXJuZWRPbhgHIAEoCzIa",
            "Lmdvb2dsZS5wcm90b2J1Zi5Cb29sVmFsdWUSTAoHQ29va2llcxgIIAMoDjI7",
            "LkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuV2ViQnJvd3NlckluZm8uQ29va2ll",
            "c1NldHRpbmdPcHRpb24SVQoQVmlld01peGVkQ29udGVudBgJIAEoDjI7LkRl",
            "bGwuVGVjaEh1Yi5EYXRhdHlwZXMuV2ViQnJvd3NlckluZm8uQnJvd3NlclNl",
            "dHRpbmdPcHRpb24SNwoSQ2xpZW50Q2VydGlmaWNhdGVzGAogASgLMhsuZ29v",
            "Z2xlLnByb3RvYnVmLkludDMyVmFsdWUSVAoPSmF2YVBlcm1pc3Npb25zGAsg",
            "ASgOMjsuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5XZWJCcm93c2VySW5mby5C",
            "cm93c2VyU2V0dGluZ09wdGlvbhJiCh1Eb3dubG9hZFNpZ25lZEFjdGl2ZVhD",
            "b250cm9scxgMIAEoDjI7LkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuV2ViQnJv",
            "d3NlckluZm8uQnJvd3NlclNldHRpbmdPcHRpb24SZAofRG93bmxvYWRVbnNp",
            "Z25lZEFjdGl2ZVhDb250cm9scxgNIAEoDjI7LkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMuV2ViQnJvd3NlckluZm8uQnJvd3NlclNldHRpbmdPcHRpb24SYQoc",
            "UnVuQWN0aXZlWENvbnRyb2xzQW5kUGx1Z2lucxgOIAEoDjI7LkRlbGwuVGVj",
            "aEh1Yi5EYXRhdHlwZXMuV2ViQnJvd3NlckluZm8uQnJvd3NlclNldHRpbmdP",
            "cHRpb24SaQokQXV0b21hdGljUHJvbXB0aW5nRm9yQWN0aXZlWENvbnRyb2xz",
            "GA8gASgOMjsuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5XZWJCcm93c2VySW5m",
            "by5Ccm93c2VyU2V0dGluZ09wdGlvbhJQCgtNZXRhUmVmcmVzaBgQIAEoDjI7",
            "LkRlbGwuVGVjaEh1Yi5EYXRhdHlwZXMuV2ViQnJvd3NlckluZm8uQnJvd3Nl",
            "clNldHRpbmdPcHRpb24ScgotU2NyaXB0QWN0aXZlWENvbnRyb2xzTWFya2Vk",
            "QXNTYWZlRm9yU2NyaXB0aW5nGBEgASgOMjsuRGVsbC5UZWNoSHViLkRhdGF0",
            "eXBlcy5XZWJCcm93c2VySW5mby5Ccm93c2VyU2V0dGluZ09wdGlvbhJfChRC",
            "cm93c2VyU2VjdXJpdHlMZXZlbBgSIAEoDjJBLkRlbGwuVGVjaEh1Yi5EYXRh",
            "dHlwZXMuV2ViQnJvd3NlckluZm8uQnJvd3NlclNlY3VyaXR5TGV2ZWxPcHRp",
            "b24SXAoTSXRlbU9yRmlsZURvd25sb2FkcxgTIAEoDjI/LkRlbGwuVGVjaEh1",
            "Yi5EYXRhdHlwZXMuV2ViQnJvd3NlckluZm8uSXRlbU9yRmlsZURvd25sb2Fk",
            "T3B0aW9uEjMKDVBhdGhBcmd1bWVudHMYFCABKAsyHC5nb29nbGUucHJvdG9i",
            "dWYuU3RyaW5nVmFsdWUSMAoKQ2FwYWJpbGl0eRgVIAMoCzIcLmdvb2dsZS5w",
            "cm90b2J1Zi5TdHJpbmdWYWx1ZSJdChRCcm93c2VyU2V0dGluZ09wdGlvbhIf",
            "ChtCcm93c2VyU2V0dGluZ09wdGlvblVua25vd24QABIKCgZQcm9tcHQQARIL",
            "CgdBbGxvd2VkEAISCwoHQmxvY2tlZBADIvgDChRDb29raWVzU2V0dGluZ09w",
            "dGlvbhIfChtDb29raWVzU2V0dGluZ09wdGlvblVua25vd24QABIeChpDb29r",
            "aWVzU2V0dGluZ09wdGlvblByb21wdBABEh8KG0Nvb2tpZXNTZXR0aW5nT3B0",
            "aW9uQWxsb3dlZBACEh8KG0Nvb2tpZXNTZXR0aW5nT3B0aW9uQmxvY2tlZBAD",
            "EhsKF0ZpcnN0UGFydHlDb29raWVzUHJvbXB0EAQSHAoYRmlyc3RQYXJ0eUNv",
            "b2tpZXNBbGxvd2VkEAUSHAoYRmlyc3RQYXJ0eUNvb2tpZXNCbG9ja2VkEAYS",
            "GwoXVGhpcmRQYXJ0eUNvb2tpZXNQcm9tcHQQCBIcChhUaGlyZFBhcnR5Q29v",
            "a2llc0FsbG93ZWQQCRIcChhUaGlyZFBhcnR5Q29va2llc0Jsb2NrZWQQChIa",
            "ChZTZXNzaW9uc0Nvb2tpZXNBbGxvd2VkEAwSKQolQmxvY2tlZEFsbFRoaXJk",
            "UGFydENvb2tpZXNJbkluY29nbml0bxANEiIKHlVudmlzaXRlZFdlYnNpdGVD",
            "b29raWVzQmxvY2tlZBAOEhsKF0Nyb3NzU2l0ZUNvb2tpZXNCbG9ja2VkEA8S",
            "IwofQ3Jvc3NTaXRlVHJhY2tpbmdDb29raWVzQmxvY2tlZBAQIqQCChhJdGVt",
            "T3JGaWxlRG93bmxvYWRPcHRpb24SIwofSXRlbU9yRmlsZURvd25sb2FkT3B0",
            "aW9uVW5rbm93bhAAEiIKHkl0ZW1PckZpbGVEb3dubG9hZE9wdGlvblByb21w",
            "dBABEiMKH0l0ZW1PckZpbGVEb3dubG9hZE9wdGlvbkFsbG93ZWQQAhIjCh9J",
            "dGVtT3JGaWxlRG93bmxvYWRPcHRpb25CbG9ja2VkEAMSGwoXQmxvY2tEYW5n",
            "ZXJvdXNEb3dubG9hZHMQBBImCiJCbG9ja1BvdGVudGlhbGx5RGFuZ2Vyb3Vz",
            "RG93bmxvYWRzEAUSFQoRQmxvY2tBbGxEb3dubG9hZHMQBhIZChVOb1NwZWNp",
            "YWxSZXN0cmljdGlvbnMQByLqAQoaQnJvd3NlclNlY3VyaXR5TGV2ZWxPcHRp",
            "b24SJQohQnJvd3NlclNlY3VyaXR5TGV2ZWxPcHRpb25Vbmtub3duEAASFgoS",
            "U3RhbmRhcmRQcm90ZWN0aW9uEAESFgoSRW5oYW5jZWRQcm90ZWN0aW9uEAIS",
            "EAoMTm9Qcm90ZWN0aW9uEAMSFgoSTWVkaXVtSGlnaFNlY3VyaXR5EAQSEgoO",
            "TWVkaXVtU2VjdXJpdHkQBRIQCgxIaWdoU2VjdXJpdHkQBhIPCgtMb3dTZWN1",
            "cml0eRAHEhQKEEN1c3RvbVByb3RlY3Rpb24QCGIGcHJvdG8z"));
      // The dependency array has to include WrappersReflection.Descriptor because the message's
      // fields use wrapper types. Reading that property also initializes that class first. The
      // outer info passes null for file-level enums and extensions and lists one message. The
      // inner info names the CLR type and its Parser, then 21 property names in field declaration
      // order. It passes null for oneofs, lists the four nested enums, and passes null for
      // extensions and nested messages. The property names are matched to fields by position, so
      // reordering either side without the other would bind reflection accessors to the wrong
      // fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.WrappersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Torritix.TechHub.Datatypes.WebBrowserInfo), global::Torritix.TechHub.Datatypes.WebBrowserInfo.Parser, new[]{ "Name", "Path", "Version", "IsDefaultBrowser", "Settings", "JavaScripts", "IsPopupBlockerTurnedOn", "Cookies", "ViewMixedContent", "ClientCertificates", "JavaPermissions", "DownloadSignedActiveXControls", "DownloadUnsignedActiveXControls", "RunActiveXControlsAndPlugins", "AutomaticPromptingForActiveXControls", "MetaRefresh", "ScriptActiveXControlsMarkedAsSafeForScripting", "BrowserSecurityLevel", "ItemOrFileDownloads", "PathArguments", "Capability" }, null, new[]{ typeof(global::Torritix.TechHub.Datatypes.WebBrowserInfo.Types.BrowserSettingOption), typeof(global::Torritix.TechHub.Datatypes.WebBrowserInfo.Types.CookiesSettingOption), typeof(global::Torritix.TechHub.Datatypes.WebBrowserInfo.Types.ItemOrFileDownloadOption), typeof(global::Torritix.TechHub.Datatypes.WebBrowserInfo.Types.BrowserSecurityLevelOption) }, null, null)
          }));
    }

  }
}
#endregion Designer generated code
