using System.Xml.Serialization;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;

/// <summary>
/// Represents basic system board identity information
/// </summary>
[XmlRoot("BaseBoardInfo")]
public class WmiBaseBoardInfo
{
    #region Public Methods

    /// <summary>
    /// Simplified instance discovery.
    /// </summary>
    /// <returns>The system board information for the current device.</returns>
    public static WmiBaseBoardInfo? Discover()
    {
        // Delegates to whatever Instance currently holds, so an implementation assigned through
        // the setter also changes what this static call returns. The result may be null.
        return Instance.Discover();
    }

    /// <summary>
    /// Simplified instance discovery that targets a specific computer by name.
    /// </summary>
    /// <param name="computerName">The host name of the device whose system board identity will be read.</param>
    /// <returns>The system board identity for the specified device host name.</returns>
    public static WmiBaseBoardInfo? Discover(string computerName)
    {
        // Uses the same pluggable Instance as the parameterless overload, so a replacement affects
        // both local and remote lookups.
        return Instance.Discover(computerName);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Manufacturer of the board.
    /// </summary>
    /// <value>The system board manufacturer name</value>
    [XmlAttribute]
    public string? Manufacturer { get; set; }

    /// <summary>
    /// Unique serial number of the board.
    /// </summary>
    /// <value>A string that contains the system board serial number.</value>
    [XmlAttribute]
    public string? SerialNumber { get; set; }

    #endregion

    #region Public Static Properties

    /// <summary>
    /// Threadsafe pluggable instance.  Set this property to override the default instance.
    /// </summary>
    /// <value>The instance.</value>
    [XmlIgnore]
    public static IWmiBaseBoardInfo? Instance
    {
        get
        {
            // The null check and the first creation happen under one lock, so concurrent first
            // readers all receive the same instance instead of each creating one.
            lock (InstanceLock)
            {
                if (_instance is not null)
                    return _instance;

                var family = Torritix.Client.Framework.Common.Platform.Instance.Family;

                // Created once on the first read and kept until the setter replaces it.
                _instance = new Windows.WmiBaseBoardInfoWindows();

                return _instance;
            }
        }
        set
        {
            // Assigning null clears the override, and the next read creates a new default Windows
            // reader.
            lock (InstanceLock)
                _instance = value;
        }
    }

    /// <summary>
    /// Synchronizing object.
    /// </summary>
    /// <value>The instance lock.</value>
    [XmlIgnore]
    private static readonly object InstanceLock = new();

    /// <summary>
    /// The current pluggable instance.
    /// </summary>
    [XmlIgnore]
    private static IWmiBaseBoardInfo? _instance;

    #endregion

}
