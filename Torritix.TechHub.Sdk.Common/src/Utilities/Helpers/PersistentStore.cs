using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// Values kept across restarts, by key, in one JSON file in the agent's data folder that every
/// store of the process shares.
/// </summary>
public class PersistentStore : IPersistentStore
{
    private const string FileName = "PersistentStore.json";
    private static readonly object Sync = new();
    private readonly IDtpLog _log;

    public PersistentStore(IDtpLog log)
    {
        _log = log;
    }

    private static string FilePath => Path.Combine(AgentInstance.Current?.AgentDataDirectory ?? AppContext.BaseDirectory, FileName);

    public T GetValue<T>(string key)
    {
        var (found, value) = TryGetValue<T>(key);
        return found ? value : throw new KeyNotFoundException(key);
    }

    public (bool found, T value) TryGetValue<T>(string key)
    {
        lock (Sync)
        {
            return Read().TryGetValue(key, out var token) ? (true, token.ToObject<T>()) : (false, default);
        }
    }

    public bool ContainsKey(string Key)
    {
        lock (Sync)
        {
            return Read().ContainsKey(Key);
        }
    }

    public bool SetValue<T>(string key, T value)
    {
        lock (Sync)
        {
            var values = Read();
            values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            return Write(values);
        }
    }

    public void Remove(string key)
    {
        lock (Sync)
        {
            var values = Read();
            if (values.Remove(key))
            {
                Write(values);
            }
        }
    }

    public void Clear()
    {
        lock (Sync)
        {
            Write(new JObject());
        }
    }

    private JObject Read()
    {
        try
        {
            return File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
        }
        catch (Exception ex) when (ex is IOException or JsonException or UnauthorizedAccessException)
        {
            _log?.Error(ex, $"Failed to read the persistent store {FilePath}.");
            return new JObject();
        }
    }

    private bool Write(JObject values)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, values.ToString(Formatting.None));
            return true;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            _log?.Error(ex, $"Failed to write the persistent store {FilePath}.");
            return false;
        }
    }
}
