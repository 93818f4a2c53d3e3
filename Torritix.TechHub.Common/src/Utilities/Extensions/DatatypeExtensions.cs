/*
 * Builds a one-line log description of a datatype item: the optional datatype id, the item id
 * ("all" for the all-items id) and the timestamp.
 */
using System.Text;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;

namespace Torritix.TechHub.Common.Utilities.Extensions;

public static class DatatypeExtensions
{
	public static string ToString(this IDatatypeItem datatypeItem, DatatypeId datatypeId = null)
	{
		StringBuilder text = new StringBuilder((datatypeId != null) ? $"DatatypeId({datatypeId}), ItemId(" : "ItemId(");
		text.Append(datatypeItem.ItemId.IsAll ? "all" : $"\"{datatypeItem.ItemId}\"").Append($"), Timestamp({datatypeItem.Timestamp})");
		byte[] serializedBlob = datatypeItem.SerializedBlob;
		if (serializedBlob.Length >= 2)
		{
			// A four-byte blob {1, 2, 3, 4} appends ", SerializeBlob({1, ...2 bytes..., 4}". Blobs
			// shorter than two bytes are left out.
			text.Append($", SerializeBlob({{{serializedBlob[0]}, ...{serializedBlob.Length - 2} bytes..., {serializedBlob[serializedBlob.Length - 1]}}}");
		}

		return text.ToString();
	}
}
