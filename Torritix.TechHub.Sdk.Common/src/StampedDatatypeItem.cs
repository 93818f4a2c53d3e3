/*
 * Turns a plugin's datatype item into a record that carries the item's metadata and its protobuf
 * value parsed from the serialized blob.
 */
using System;
using Google.Protobuf;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.TechHub.Sdk.Common
{
	public abstract record StampedDatatypeItem(DateTimeOffset Timestamp, ItemId ItemId, IMessage Value, Guid PluginId, Version PluginVersion)
	{
		/// <summary>
		/// t must be an IMessage type with a parameterless constructor; the instance only supplies
		/// a parser, and a non-message t throws at Descriptor.
		/// </summary>
		public StampedDatatypeItem(IDatatypeItem item, Type t) : this(item.Timestamp, item.ItemId, (Activator.CreateInstance(t) as IMessage)!.Descriptor.Parser.ParseFrom(item.SerializedBlob), item.PluginId, item.PluginVersion)
		{
		}
	}

	public abstract record StampedDatatypeItem<T>(DateTimeOffset Timestamp, ItemId ItemId, T Value, Guid PluginId, Version PluginVersion) where T : class, IMessage<T>, new()
	{
		/// <summary>
		/// The new() constraint lets the parser create T directly, with no reflection.
		/// </summary>
		public StampedDatatypeItem(IDatatypeItem item) : this(item.Timestamp, item.ItemId, new MessageParser<T>(() => new T()).ParseFrom(item.SerializedBlob), item.PluginId, item.PluginVersion)
		{
		}
	}
}
