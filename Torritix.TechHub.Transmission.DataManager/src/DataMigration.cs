/*
 * Turns a stored string into a TransmissionDataUnit by trying three formats, newest first. V3 is
 * JSON whose FormatVersion field has major version 3 and is deserialized directly. V2 is JSON
 * without that field, built from the whole document plus its Id and CreationTime fields. V1 is
 * newline-separated JSON fragments and needs an id from the caller. Each TryParse method catches
 * its exceptions and returns false, so Migrate can fall through to the next format and throws only
 * when all three fail.
 */
using System.Runtime.Serialization;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Transmission;

/// <summary>
///     Deserializes a transmission data unit.
///     Migrates transmission data stored in an older format to the latest schema.
/// </summary>
internal class DataMigration
{
    private readonly IDtpLog _logger;

    /// <param name="logger">logger</param>
    public DataMigration(IDtpLog logger)
    {
        _logger = logger;
    }

    /// <summary>
    ///     Migrate transmission data
    /// </summary>
    /// <param name="data">JSON data</param>
    /// <returns>the latest format of the transmission data</returns>
    /// <exception cref="SerializationException">if any deserialization fails</exception>
    public TransmissionDataUnit Migrate(string data)
    {
        // Passing no id means v1 data can never be read through this overload.
        return Migrate(data, null);
    }

    /// <inheritdoc cref="Migrate(string)" />
    public TransmissionDataUnit Migrate(string data, TransmissionId? id)
    {
        // Order matters: v2 rejects any document with FormatVersion, so a document whose major
        // version is not 3 fails both JSON readers and reaches v1.
        if (TryParseV3(data, out var value)) return value!;
        if (TryParseV2(data, out value)) return value!;
        if (TryParseV1(data, id, out value)) return value!;

        throw new SerializationException($"Failed to deserialize the JSON for {id}");
    }

    /// <summary>
    ///     Schema v1
    /// </summary>
    /// <param name="data">data</param>
    /// <param name="id">id</param>
    /// <param name="value">result</param>
    /// <returns>true if parsed successfully</returns>
    private bool TryParseV1(string data, TransmissionId? id, out TransmissionDataUnit? value)
    {
        // 0. base data
        // 1. client info
        // 2. creation time
        // 3-n. each payload

        value = null;
        try
        {
            // V1 data carries no id of its own, so the caller must supply it.
            if (id == null)
            {
                _logger.Error("Failed to load the data. An id is required for the v1 schema.");
                return false;
            }

            // Splitting on both characters with RemoveEmptyEntries drops blank lines and the empty
            // pieces between "\r\n", so "a\r\nb\r\n\r\nc\nd" yields four parts.
            var parts = data.Split(['\n', '\r'], StringSplitOptions.RemoveEmptyEntries);
            // Four parts are the minimum: base data, client info, creation time and at least one
            // payload line.
            if (parts.Length < 4)
            {
                _logger.Error(
                        $"Failed to load the data for {id}. This does not seem to be a valid TDU or the data is not in the expected format for v1 schema.");
                return false;
            }

            var baseData = JsonConvert.DeserializeObject<TransmissionConfiguration>(parts[0]);
            var clientInfo = JsonConvert.DeserializeObject<ClientInformation>(parts[1]);
            var creationTime = JsonConvert.DeserializeObject<DateTimeOffset>(parts[2]);
            // Select is deferred, so payload lines are parsed only when the sequence is
            // enumerated, and only errors raised before this method returns are caught below.
            var payload = parts[3..].Select(l => PayloadUnitExtensions.DeserializeFromDb(l));
            value = new TransmissionDataUnit<TransmissionData>(new TransmissionData(clientInfo, baseData, payload), id!,
                creationTime);

            return true;
        }
        catch (Exception ex)
        {
            _logger.Error(ex, $"Failed to deserialize the TDU (schema v1) for {value?.Id}.");
            return false;
        }
    }

    /// <summary>
    ///     Schema v2
    /// </summary>
    /// <param name="data">data</param>
    /// <param name="value">result</param>
    /// <returns>true if parsed successfully</returns>
    private bool TryParseV2(string data, out TransmissionDataUnit? value)
    {
        value = null;
        try
        {
            var obj = JObject.Parse(data);
            // A FormatVersion field marks newer data, so v2 declines it without logging.
            if (obj.ContainsKey("FormatVersion")) return false;

            // TypeNameHandling.Auto lets polymorphic members be restored from their $type
            // metadata.
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

            value = TransmissionDataUnit.Create(
                    JsonConvert.DeserializeObject<TransmissionData>(data, settings)!,
                    JsonConvert.DeserializeObject<TransmissionId>(obj["Id"]!.ToString(), settings)!,
                    obj["CreationTime"]!.ToObject<DateTimeOffset>());

            return true;
        }
        catch (JsonSerializationException)
        {
        }
        catch (Exception ex)
        {
            _logger.Error(ex, $"Failed to deserialize the JSON v2 for {value?.Id}.");
        }

        // A JsonSerializationException ends here without a log entry, while other errors are
        // logged first, including JObject.Parse failures on non-JSON input.
        return false;
    }

    /// <summary>
    ///     Schema v3
    /// </summary>
    /// <param name="data">data</param>
    /// <param name="value">result</param>
    /// <returns>true if parsed successfully</returns>
    private bool TryParseV3(string data, out TransmissionDataUnit? value)
    {
        value = null;
        try
        {
            var obj = JObject.Parse(data);
            if (!obj.ContainsKey("FormatVersion")) return false;
            // For example, "3.1" passes, but "4.0" returns false.
            if (obj["FormatVersion"]!.ToObject<Version>()!.Major != 3) return false;

            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            value = JsonConvert.DeserializeObject<TransmissionDataUnit>(data, settings);

            // A null deserialization result also counts as failure.
            return value != null;
        }
        catch (Exception ex)
        {
            _logger.Error(ex, $"Failed to deserialize the JSON v3 for {value?.Id}.");
        }

        return false;
    }
}
