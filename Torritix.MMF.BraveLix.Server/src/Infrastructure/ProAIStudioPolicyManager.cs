/*
 * Holds the active policy and two server flags. Every read and write of them goes through one
 * shared lock, so callers on different threads see a consistent value. It starts with a default
 * AIProStudioPolicy and localhost-only set to true, and Update replaces the whole policy
 * reference.
 */
using Torritix.ModelManagement.Framework.PolicyPlugin.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Infrastructure;

/// <inheritdoc/>
public class ProAIStudioPolicyManager : IProAIStudioPolicyManager
{
    private IProAIStudioPolicy _current;

    private bool _isLocalhostOnly;

    private bool _isPluginBasedServer;

    /// <summary>
    /// One lock guards all three fields.
    /// </summary>
    private readonly object _lock = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="ProAIStudioPolicyManager"/> class.
    /// </summary>
    public ProAIStudioPolicyManager()
    {
        _current = new AIProStudioPolicy();
        _isLocalhostOnly = true;
    }

    /// <inheritdoc/>
    public IProAIStudioPolicy Current
    {
        get
        {
            lock (_lock)
            {
                return _current;
            }
        }
    }

    /// <inheritdoc/>
    public bool IsLocalhostOnly
    {
        get
        {
            lock (_lock)
            {
                return _isLocalhostOnly;
            }
        }
        set
        {
            lock (_lock)
            {
                _isLocalhostOnly = value;
            }
        }
    }

    /// <inheritdoc/>
    public bool IsPluginBasedServer
    {
        get
        {
            lock (_lock)
            {
                return _isPluginBasedServer;
            }
        }
        set
        {
            lock (_lock)
            {
                _isPluginBasedServer = value;
            }
        }
    }

    /// <inheritdoc/>
    public void Update(IProAIStudioPolicy newPolicy)
    {
        // Null is rejected before the lock is taken, so Current never returns null: the
        // constructor sets a policy and Update refuses null.
        ArgumentNullException.ThrowIfNull(newPolicy, nameof(newPolicy));
        lock (_lock)
        {
            // Callers that already hold the previous instance keep using it; only later reads of
            // Current see the new policy.
            _current = newPolicy;
        }
    }
}
