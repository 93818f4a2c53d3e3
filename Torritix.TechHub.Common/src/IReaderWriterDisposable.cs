namespace Torritix.TechHub.Common;

using System;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// An IDisposable with reader/writer lock capabilities.
/// </summary>
/// <remarks>
/// Use this base-interface where the object needs to be disposed after some type locking has been applied.
/// </remarks>
public interface IReaderWriterDisposable : IDisposable
{
    /// <summary>
    /// Upgrades the reader-lock of this object to a writer lock.
    /// </summary>
    /// <param name="ct">A token that can be used to cancel the operation.</param>
    /// <returns>A task representing completion.</returns>
    ValueTask UpgradeAsync(CancellationToken ct);

    /// <summary>
    /// Tries to upgrade the reader-lock of this object to a writer lock.
    /// </summary>
    /// <param name="timeout">How long to try the operation before giving up (-1 indefinitely).</param>
    /// <param name="ct">A token that can be used to cancel the operation.</param>
    /// <returns>A task representing completion.</returns>
    ValueTask UpgradeAsync(TimeSpan timeout, CancellationToken ct);

    /// <summary>
    /// Tries to determine if this object has its lock state set to be upgradeable.
    /// </summary>
    /// <returns>True if the reader lock can be upgraded to writer lock.</returns>
    bool IsUpgradeable();
}
