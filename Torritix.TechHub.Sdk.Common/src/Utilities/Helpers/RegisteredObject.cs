using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// Generic class for wrapping an unmanaged resource, often a routed event.
///
/// Owner of the object is responsible for invoking Dispose to clean up any
/// unmanaged resources.
/// </summary>
// ReSharper disable once ClassCanBeSealed.Global
public class RegisteredObject : IEquatable<RegisteredObject>, IDisposable
{
    /// <summary>
    /// GUID
    /// </summary>
    [JsonProperty("id")]
    private readonly Guid _id;

    /// <summary>
    /// Action invoked on dispose
    /// </summary>
    [JsonIgnore]
    private readonly Action _disposeAction;

    /// <summary>
    /// To detect redundant calls
    /// </summary>
    private volatile int _disposedValue;

    /// <summary>
    /// Constructs default object
    /// </summary>
    internal RegisteredObject()
        : this(Guid.NewGuid())
    { }

    /// <summary>
    /// Constructs object with Dispose Action
    /// </summary>
    /// <param name="disposableAction">callback</param>
    internal RegisteredObject(Action disposableAction)
        : this(Guid.NewGuid(), disposableAction ?? throw new ArgumentNullException(nameof(disposableAction)))
    { }

    /// <summary>
    /// Constructs object with Guid and Action callback
    /// </summary>
    /// <param name="id">Id of object to construct</param>
    /// <param name="disposableAction">callback</param>
    internal RegisteredObject(Guid id, Action disposableAction)
    {
        _id = id;
        _disposeAction = disposableAction;
    }

    /// <summary>
    /// Constructs object with Guid
    /// </summary>
    /// <param name="id">Id of object to construct</param>
    [JsonConstructor]
    internal RegisteredObject(Guid id)
        : this(id, null)
    { }

    /// <inheritdoc />
    public override bool Equals(object o)
    {
        // Equality and the hash use only the id, so two instances with the same id are equal even
        // if their dispose actions differ.
        return o is RegisteredObject ro && _id == ro._id;
    }
    /// <inheritdoc />
    public bool Equals(RegisteredObject ro)
    {
        return ro != null && _id == ro._id;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return _id.GetHashCode();
    }

    /// <inheritdoc />
    public static bool operator ==(RegisteredObject lhs, RegisteredObject rhs)
    {
        if (lhs is not null)
        {
            return lhs.Equals(rhs);
        }

        // Two nulls are equal, and null never equals an instance.
        return rhs is null;
    }

    /// <inheritdoc />
    public static bool operator !=(RegisteredObject lhs, RegisteredObject rhs)
    {
        return !(lhs == rhs);
    }

    /// <summary>
    /// Finalizer
    /// </summary>
    ~RegisteredObject()
    {
        Dispose(false);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        var handler = _disposeAction;

        if (_disposedValue != 0) return;
        // The finalizer path never runs the action, so an object that is never disposed never runs
        // it.
        if (!disposing) return;

        // An exception from the action is swallowed, and the object still counts as disposed, so a
        // second Dispose does not retry.
        try
        {
            // ensures the caller will only trigger once
            if (Interlocked.CompareExchange(ref _disposedValue, 1, 0) == 0)
            {
                handler?.Invoke();
            }
        }
        catch(Exception)
        {
            // do nothing, to prevent stopping process exit if the invoke fails
        }
    }
}
