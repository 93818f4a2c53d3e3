/*
 * Not-found exception keyed by a BundleId, specializing IdNotFoundException. It has no
 * parameterless constructor, so every public constructor requires the id, which the base stores
 * and serializes.
 */
using System;
using System.Runtime.Serialization;

using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Exceptions;

[System.Serializable]
public class BundleHistoryNotFoundException : IdNotFoundException<BundleId>
{
    /// <summary>
    /// Default message quotes the id's string form, for example Bundle ID: "x" when the id prints
    /// as x.
    /// </summary>
    public BundleHistoryNotFoundException(BundleId bundleId) :
        base(bundleId, $"There is no record found for Bundle ID: \"{bundleId}\"")
    {
    }

    public BundleHistoryNotFoundException(BundleId bundleId, string message) :
        base(bundleId, message)
    {
    }

    public BundleHistoryNotFoundException(BundleId bundleId, string message, Exception inner) :
        base(bundleId, message, inner)
    {
    }

    /// <summary>
    /// Deserialization goes through the base, which restores Id from the serialized data.
    /// </summary>
    protected BundleHistoryNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
