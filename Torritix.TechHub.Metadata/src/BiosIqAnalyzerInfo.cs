/*
 * The const Id can appear in attribute arguments; the Guid holds the same value.
 */
namespace Torritix.TechHub.Metadata;

using System;

public static class BiosIqAnalyzerInfo {
	public const string Id = "{250683c7-8785-42f7-a20e-6d8783c2df5e}";
	public static readonly Guid Guid = new("{250683c7-8785-42f7-a20e-6d8783c2df5e}");
}
