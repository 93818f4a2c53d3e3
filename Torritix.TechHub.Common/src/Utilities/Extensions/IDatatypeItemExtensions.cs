/*
 * Parses an item's serialized bytes into a protobuf message whose type is given either at run time
 * or as a type argument.
 */
using System;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.TechHub.Common.Utilities.Extensions;

public static class IDatatypeItemExtensions
{
	public static Google.Protobuf.IMessage Deserialize(this IDatatypeItem item, Type datatypeType)
	{
		// datatypeType needs a public parameterless constructor and must implement IMessage, or
		// the as-cast yields null.
		return (Activator.CreateInstance(datatypeType) as Google.Protobuf.IMessage).Descriptor.Parser.ParseFrom(item.SerializedBlob);
	}

	public static T Deserialize<T>(this IDatatypeItem item) where T : class, Google.Protobuf.IMessage<T>, new()
	{
		Google.Protobuf.MessageParser<T> messageParser = new Google.Protobuf.MessageParser<T>(() => Activator.CreateInstance<T>());
		return messageParser.ParseFrom(item.SerializedBlob);
	}
}
