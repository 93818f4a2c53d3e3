using System.Xml.Serialization;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;

/// <summary>
/// Series 1 device identity structure.
/// </summary>
[XmlRoot("SystemEnclosureInfo")]
public class WmiSystemEnclosureInfo
{
    #region Public Methods

    /// <summary>
    /// Simplified instance discovery.
    /// </summary>
    /// <returns>The platform identity for the current device.</returns>
    public static WmiSystemEnclosureInfo? Discover()
    {
        // Delegates to whatever Instance currently holds, so an implementation assigned through
        // the setter changes this result. The result may be null.
        return Instance.Discover();
    }

    /// <summary>
    /// Simplified instance discovery that targets a specific computer by name.
    /// </summary>
    /// <param name="computerName">The host name of the device whose platform identity will be read.</param>
    /// <returns>The platform identity for the specified device host name.</returns>
    public static WmiSystemEnclosureInfo? Discover(string computerName)
    {
        // Shares the pluggable Instance with the parameterless overload, so a replacement affects
        // both local and remote lookups.
        return Instance.Discover(computerName);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// SMBIOSAssetTag of the system.
    /// </summary>
    /// <example>Service Tag</example>
    /// <value>A string that represents the SMBIOSAssetTag.</value>
    [XmlAttribute]
    public string? SMBIOSAssetTag { get; set; }

    /// <summary>
    /// Serial number of the system.
    /// </summary>
    /// <example>WM-0426-018</example>
    /// <value>A string that represents the serial number.</value>
    [XmlAttribute]
    public string? SerialNumber { get; set; }

    #endregion

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WmiSystemEnclosureInfo" /> class.
    /// </summary>
    public WmiSystemEnclosureInfo()
    {
        // Both properties start empty rather than null, even though they are declared nullable.
        SMBIOSAssetTag = string.Empty;
        SerialNumber = string.Empty;
    }

    #endregion

    #region Public Static Properties

    /// <summary>
    /// Threadsafe pluggable instance.  Set this property to override the default instance.
    /// </summary>
    /// <value>The instance.</value>
    [XmlIgnore]
    public static IWmiSystemEnclosureInfo? Instance
    {
        get
        {
            // The check and the first creation share one lock, so concurrent first readers all get
            // the same instance.
            lock (InstanceLock)
            {
                if (_instance is not null)
                    return _instance;

                var family = Torritix.Client.Framework.Common.Platform.Instance.Family;

                // Created once and kept until the setter replaces it.
                _instance = new Windows.WmiSystemEnclosureInfoWindows();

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
    private static IWmiSystemEnclosureInfo? _instance;

    #endregion
}
