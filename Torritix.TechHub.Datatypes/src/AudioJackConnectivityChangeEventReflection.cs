/*
 * Builds the protobuf file descriptor for three message types once per process, in a static
 * constructor, and exposes it through a read-only property. The constructor decodes an embedded
 * serialized descriptor and links it to the wrappers and timestamp descriptors it imports. It then
 * maps each message's CLR type, parser and property names so protobuf reflection can reach them.
 */
using System;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Datatypes
{
	public static class AudioJackConnectivityChangeEventReflection
	{
		/// <summary>
		/// Set only by the static constructor, which runs before the first read of Descriptor, so
		/// callers never see it unset.
		/// </summary>
		private static FileDescriptor descriptor;

		public static FileDescriptor Descriptor
		{
			get { return descriptor; }
		}

		static AudioJackConnectivityChangeEventReflection()
		{
			// The fragments are joined before Base64 decoding, so splitting them changes nothing.
			// A malformed string throws inside the static constructor, and every later use of the
			// class then fails with TypeInitializationException.
			byte[] descriptorData = Convert.FromBase64String(string.Concat(
				"CiZBdWRpb0phY2tDb25uZWN0aXZpdHlDaGFuZ2VFdmVudC5wcm90bxIWRGVs",
				"bC5UZWNoSHViLkRhdGF0eXBlcxoeZ29vZ2xlL3Byb3RvYnVmL3dyYXBwZXJz",
				"LnByb3RvGh9nb29nbGUvcHJvdG9idWYvdGltZXN0YW1wLnByb3RvIq0DChlB",
				"dWRpb0phY2tDb25uZWN0aXZpdHlEYXRhEk4KBFR5cGUYASABKA4yQC5EZWxs",
				"LlRlY2hIdWIuRGF0YXR5cGVzLkF1ZGlvSmFja0Nvbm5lY3Rpdml0eURhdGEu",
				"Q29ubmVjdGlvblR5cGUSLwoLSXNDb25uZWN0ZWQYAiABKAsyGi5nb29nbGUu",
				"cHJvdG9idWYuQm9vbFZhbHVlEi0KCVRpbWVzdGFtcBgDIAEoCzIaLmdvb2ds",
				"ZS5wcm90b2J1Zi5UaW1lc3RhbXAi3wEKDkNvbm5lY3Rpb25UeXBlEg8KC1Vu",
				"a25vd25UeXBlEAASEwoPQW5hbG9nM1BvaW50NU1tEAESCwoHUXVhcnRlchAC",
				"EhEKDUF0YXBpSW50ZXJuYWwQAxIHCgNSY2EQBBILCgdPcHRpY2FsEAUSEAoM",
				"T3RoZXJEaWdpdGFsEAYSDwoLT3RoZXJBbmFsb2cQBxIZChVNdWx0aWNoYW5u",
				"ZWxBbmFsb2dEaW4QCBITCg9YbHJQcm9mZXNzaW9uYWwQCRINCglSajExTW9k",
				"ZW0QChIPCgtDb21iaW5hdGlvbhALIlgKFUF1ZGlvSmFja0Nvbm5lY3Rpdml0",
				"eRI/CgREYXRhGAEgASgLMjEuRGVsbC5UZWNoSHViLkRhdGF0eXBlcy5BdWRp",
				"b0phY2tDb25uZWN0aXZpdHlEYXRhImMKIEF1ZGlvSmFja0Nvbm5lY3Rpdml0",
				"eUNoYW5nZUV2ZW50Ej8KBERhdGEYASABKAsyMS5EZWxsLlRlY2hIdWIuRGF0",
				"YXR5cGVzLkF1ZGlvSmFja0Nvbm5lY3Rpdml0eURhdGFiBnByb3RvMw=="));

			// Reading these properties initializes the imported well-known descriptors first, so
			// their types can be resolved.
			FileDescriptor[] dependencies = new FileDescriptor[]
			{
				WrappersReflection.Descriptor,
				TimestampReflection.Descriptor
			};

			// The names are looked up as CLR properties on the message, so renaming one breaks
			// accessor creation. The nested enum type goes in the enum slot.
			GeneratedClrTypeInfo dataInfo = new GeneratedClrTypeInfo(
				typeof(AudioJackConnectivityData),
				AudioJackConnectivityData.Parser,
				new string[] { "Type", "IsConnected", "Timestamp" },
				null,
				new System.Type[] { typeof(AudioJackConnectivityData.Types.ConnectionType) },
				null,
				null);

			GeneratedClrTypeInfo connectivityInfo = new GeneratedClrTypeInfo(
				typeof(AudioJackConnectivity),
				AudioJackConnectivity.Parser,
				new string[] { "Data" },
				null,
				null,
				null,
				null);

			GeneratedClrTypeInfo changeEventInfo = new GeneratedClrTypeInfo(
				typeof(AudioJackConnectivityChangeEvent),
				AudioJackConnectivityChangeEvent.Parser,
				new string[] { "Data" },
				null,
				null,
				null,
				null);

			// The library matches these infos by position to the descriptor's message types, so
			// this order must follow theirs.
			GeneratedClrTypeInfo fileInfo = new GeneratedClrTypeInfo(
				null,
				null,
				new GeneratedClrTypeInfo[] { dataInfo, connectivityInfo, changeEventInfo });

			descriptor = FileDescriptor.FromGeneratedCode(descriptorData, dependencies, fileInfo);
		}
	}
}
