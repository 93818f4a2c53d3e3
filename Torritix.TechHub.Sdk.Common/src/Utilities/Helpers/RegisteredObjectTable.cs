/*
 * Maps arbitrary objects to RegisteredObject handles and back, storing both directions as keys in
 * one dictionary. Every read and change happens while holding a one-slot semaphore, taken through
 * DisposableWait or DisposableWaitAsync and released at the end of the using scope. Registering
 * the same target twice returns the first handle, and revoking a handle removes both entries. The
 * typed and Try lookups are built on GetObject and GetObjectAsync. Typed ones reject a target of
 * the wrong type with the same not-registered error, and Try ones turn any exception, cancellation
 * included, into (false, null).
 */
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

public class RegisteredObjectTable
{
    /// <summary>
    /// Holds target-to-handle and handle-to-target pairs side by side; each new registration adds
    /// two keys.
    /// </summary>
    private readonly Dictionary<object, object>     _rot = [];
    private readonly SemaphoreSlim                  _sem = new(1, 1);

    private const string ObjectNotRegistered = "This object is not registered in the Registered Object Table";
    private const string BadTargetObject = "Target object cannot be an instance of RegisteredObject";


    public async Task<RegisteredObject> RegisterAsync(object targetObject, Action? disposableAction, CancellationToken ct)
    {
        // A handle used as a target would be indistinguishable from a handle key in the shared
        // dictionary.
        if (targetObject is RegisteredObject)
            throw new ArgumentException(BadTargetObject);

        using var _ = await _sem.DisposableWaitAsync(ct).ConfigureAwait(false);

        return CommonRegisterCode(targetObject, disposableAction);
    }


    public async Task<RegisteredObject> RegisterAsync(object targetObject, CancellationToken ct) =>
        await RegisterAsync(targetObject, disposableAction: null, ct).ConfigureAwait(false);


    [Obsolete("Use Register(object) instead")]
    public RegisteredObject Register(object targetObject, CancellationToken ct) => RegisterAsync(targetObject, CancellationToken.None).GetAwaiter().GetResult();


    /// <summary>
    /// Blocks the calling thread until the async registration completes, with no cancellation.
    /// </summary>
    public RegisteredObject Register(object targetObject) => RegisterAsync(targetObject, CancellationToken.None).GetAwaiter().GetResult();


    /// <summary>
    /// The caller must hold the semaphore. A target already present returns its existing handle,
    /// and the new disposableAction is not used.
    /// </summary>
    private RegisteredObject CommonRegisterCode(object targetObject, Action? disposableAction = null)
    {
        if (_rot.TryGetValue(targetObject, out var existing))
            return (RegisteredObject)existing;

        var ro = (disposableAction == null)
            ? new RegisteredObject()
            : new RegisteredObject(disposableAction);

        // Both entries are added together; the revoke methods find the target through the handle
        // key and remove the pair.
        _rot.Add(targetObject, ro);
        _rot.Add(ro, targetObject);

        return ro;
    }


    /// <summary>
    /// Returns false rather than throwing for an unknown handle; RevokeAsync turns that false into
    /// ArgumentException.
    /// </summary>
    public async Task<bool> TryRevokeAsync(RegisteredObject ro, CancellationToken ct)
    {
        using var _ = await _sem.DisposableWaitAsync(ct).ConfigureAwait(false);

        if (!_rot.TryGetValue(ro, out var target))
            return false;

        _rot.Remove(ro);
        _rot.Remove(target);

        return true;
    }


    public bool TryRevoke(RegisteredObject ro) => TryRevoke(ro, CancellationToken.None);

    /// <summary>
    /// Synchronous twin of TryRevokeAsync: the semaphore wait blocks the thread and can be
    /// cancelled through ct.
    /// </summary>
    public bool TryRevoke(RegisteredObject ro, CancellationToken ct)
    {
        using var _ = _sem.DisposableWait(ct);

        if (!_rot.TryGetValue(ro, out var target))
            return false;

        _rot.Remove(ro);
        _rot.Remove(target);

        return true;
    }


    public async Task RevokeAsync(RegisteredObject ro, CancellationToken ct)
    {
        bool success = await TryRevokeAsync(ro, ct).ConfigureAwait(false);

        if (!success)
            throw new ArgumentException(ObjectNotRegistered);
    }


    public void Revoke(RegisteredObject ro) => Revoke(ro, CancellationToken.None);

    public void Revoke(RegisteredObject ro, CancellationToken ct)
    {
        bool success = TryRevoke(ro, ct);

        if (!success)
            throw new ArgumentException(ObjectNotRegistered);
    }


    /// <summary>
    /// Throws ArgumentException for an unknown handle, including one that has been revoked.
    /// </summary>
    public async Task<object> GetObjectAsync(RegisteredObject registeredObject, CancellationToken ct)
    {
        using var _ = await _sem.DisposableWaitAsync(ct).ConfigureAwait(false);

        if (_rot.TryGetValue(registeredObject, out var targetObject))
            return targetObject;

        throw new ArgumentException(ObjectNotRegistered);
    }


    public object GetObject(RegisteredObject registeredObject, CancellationToken ct)
    {
        using var _ = _sem.DisposableWait(ct);

        if (_rot.TryGetValue(registeredObject, out var targetObject))
            return targetObject;

        throw new ArgumentException(ObjectNotRegistered);
    }


    /// <summary>
    /// A registered target of another type throws the same not-registered error as an unknown
    /// handle.
    /// </summary>
    public async Task<T> GetObjectAsync<T>(RegisteredObject registeredObject, CancellationToken ct) where T : class
    {
        var obj = await GetObjectAsync(registeredObject, ct).ConfigureAwait(false);

        return obj as T ?? throw new ArgumentException(ObjectNotRegistered);
    }


    public T GetObject<T>(RegisteredObject registeredObject) where T : class => GetObject<T>(registeredObject, CancellationToken.None);

    public T GetObject<T>(RegisteredObject registeredObject, CancellationToken ct) where T : class
    {
        var obj = GetObject(registeredObject, ct);

        return obj as T ?? throw new ArgumentException(ObjectNotRegistered);
    }


    /// <summary>
    /// Returns (false, null) both when the lookup fails and when the target is not a T.
    /// </summary>
    public async Task<(bool success, T? value)> TryGetObjectAsync<T>(RegisteredObject registeredObject, CancellationToken ct) where T : class
    {
        var (success, obj) = await TryGetObjectAsync(registeredObject, ct).ConfigureAwait(false);

        if (success && obj is T t)
            return (true, obj: t);
        else
            return (false, obj: null);
    }


    public (bool success, T? value) TryGetObject<T>(RegisteredObject registeredObject) where T : class => TryGetObject<T>(registeredObject, CancellationToken.None);

    public (bool success, T? value) TryGetObject<T>(RegisteredObject registeredObject, CancellationToken ct) where T : class
    {
        var (success, obj) = TryGetObject(registeredObject, ct);

        if (success && obj is T t)
            return (true, obj: t);
        else
            return (false, obj: null);
    }


    /// <summary>
    /// The catch takes every exception, so a cancelled wait also comes back as (false, null) rather
    /// than OperationCanceledException.
    /// </summary>
    public async Task<(bool success, object? value)> TryGetObjectAsync(RegisteredObject registeredObject, CancellationToken ct)
    {
        try
        {
            object? obj = await GetObjectAsync(registeredObject, ct).ConfigureAwait(false);

            return (true, obj);
        }
        catch
        {
            return (false, null);
        }
    }


    public (bool success, object? value) TryGetObject(RegisteredObject registeredObject, CancellationToken ct)
    {
        try
        {
            object? obj = GetObject(registeredObject, ct);

            return (true, obj);
        }
        catch
        {
            return (false, null);
        }
    }
}
