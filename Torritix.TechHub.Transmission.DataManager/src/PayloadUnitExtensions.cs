/*
 * Converts a PayloadUnit to a single JSON string for storage, and back again. SerializeForDb
 * writes a flat string-to-string JSON object with the keys DatatypeId, Status and Content, where
 * Content is itself a JSON string. DeserializeFromDb reads those three keys and rebuilds each
 * content item from its recorded type name. The two methods must agree on the key names and the
 * status names.
 */
using System.Data.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Newtonsoft.Json;

namespace Torritix.TechHub.Transmission;

public static class PayloadUnitExtensions
{
    /// <summary>
    ///     Serializes to string.
    ///     The returned string should be treated as opaque data.
    ///     It has no other meaning, and it can change across client releases.
    /// </summary>
    /// <returns>opaque string</returns>
    /// <exception cref="InvalidOperationException">Payload status is null</exception>
    public static string SerializeForDb(this PayloadUnit p)
    {
        Dictionary<string, string> obj = new()
        {
                { "DatatypeId", p.DatatypeId.ToString() }
        };

        // Status is checked before ToString, so a missing status fails with a message that names
        // the datatype rather than with a null dereference.
        if (p.Status == null) throw new InvalidOperationException($"Payload for the {p.DatatypeId} datatype has a null {nameof(PayloadUnit.Status)}");
        var status = p.Status.ToString()!;
        obj.Add("Status", status);

        // Each item is stored as a pair of its assembly-qualified type name and its own JSON, so
        // DeserializeFromDb can rebuild the concrete type behind IDatatypeItem.
        List<(string, string)> content = [];
        foreach (var cap in p.Content)
        {
            var type = cap.GetType().AssemblyQualifiedName;
            if (type != null) content.Add((type, JsonConvert.SerializeObject(cap)));
        }

        obj.Add("Content", JsonConvert.SerializeObject(content));

        return JsonConvert.SerializeObject(obj);
    }

    /// <summary>
    ///     Deserializes from string.
    /// </summary>
    /// <returns>payload unit</returns>
    /// <exception cref="InvalidOperationException">db data cannot be parsed</exception>
    public static PayloadUnit DeserializeFromDb(string dbData)
    {
        var obj = JsonConvert.DeserializeObject<Dictionary<string, string>>(dbData);
        if (obj == null) throw new InvalidOperationException("Failed to interpret the db data");

        if (!obj.TryGetValue("DatatypeId", out var datatypeIdStr)) throw new InvalidOperationException("Unable to parse DatatypeId");
        var datatypeId = new DatatypeId(datatypeIdStr);

        if (!obj.TryGetValue("Content", out var contentStr)) throw new InvalidOperationException("Failed to get a value for Content");

        // Newtonsoft writes value tuples as Item1/Item2 objects, which this reads back as the type
        // name and the item JSON.
        var content = JsonConvert.DeserializeObject<List<(string Item1, string Item2)>>(contentStr);
        if (content == null) throw new InvalidOperationException("Failed to deserialize Content");

        List<IDatatypeItem> items = [];
        foreach (var (typeName, cap) in content)
        {
            // Items whose type cannot be resolved, or whose JSON yields null, are left out of the
            // rebuilt list without an error.
            var type = Type.GetType(typeName);
            if (type != null)
            {
                var item = (IDatatypeItem?)JsonConvert.DeserializeObject(cap, type);
                if (item != null) items.Add(item);
            }
        }

        if (!obj.TryGetValue("Status", out var statusStr)) throw new InvalidOperationException("Unable to parse Status");
        // Only these three names are accepted, so the stored status string must equal one of them
        // to round-trip; any other value throws.
        var status = statusStr switch
        {
                nameof(PayloadUnit.Success) => new PayloadUnit.Success() as PayloadUnit.PayloadStatus,
                nameof(PayloadUnit.NotApplicable) => new PayloadUnit.NotApplicable(),
                nameof(PayloadUnit.Failure) => new PayloadUnit.Failure(),
                _ => throw new InvalidOperationException("Unknown payload status string " + statusStr)
        };

        return new PayloadUnit(datatypeId, items) { Status = status };
    }
}
