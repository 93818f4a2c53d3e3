using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using StreamJsonRpc;

namespace Torritix.TechHub.Sdk.Common;

/// <summary>
/// An implementation of IMarshalableDisposable that uses an Action on disposal
/// </summary>
public class MarshalableDisposable : Disposable, IMarshalableDisposable
{
    /// <inheritdoc cref="Disposable(Action)"/>
    public MarshalableDisposable(Action onDisposal) : base(onDisposal)
    {
    }

    /// <inheritdoc cref="Disposable(Action{object?}, object)"/>
    public MarshalableDisposable(Action<object?> onDisposal, object state) : base(onDisposal, state)
    {
    }

    /// <inheritdoc cref="Disposable(Action, IDtpLog)"/>
    public MarshalableDisposable(Action onDisposal, IDtpLog log) : base(onDisposal, log)
    {
    }

    /// <inheritdoc cref="Disposable(Action{object?}, object, IDtpLog)"/>
    public MarshalableDisposable(Action<object?> onDisposal, object state, IDtpLog log) : base(onDisposal, state, log)
    {
    }
}
