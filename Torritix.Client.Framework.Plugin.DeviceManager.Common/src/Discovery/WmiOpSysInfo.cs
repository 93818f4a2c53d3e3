using System.Xml.Serialization;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;

/// <summary>
/// Represents a general set of operating system types.
/// </summary>
[XmlRoot("OperatingSystem")]
public class WmiOpSysInfo
{
    #region Public Properties

    /// <summary>
    /// Marketing name of the operating system.
    /// </summary>
    /// <value>A string that represents the operating system display name.</value>
    [XmlAttribute]
    public string Name { get; set; }

    /// <summary>
    /// Operating system version.
    /// </summary>
    /// <example>3.0</example>
    /// <value>A string that represents the operating system version.</value>
    [XmlAttribute]
    public string Version { get; set; }

    /// <summary>
    /// Unique serial number of the OS.
    /// Facilitates OS/Machine identification in Partial Boxed environments
    /// where MAC address is shared.
    /// </summary>
    [XmlAttribute]
    public string SerialNumber { get; set; }

    /// <summary>
    /// Name of the organization.
    /// </summary>
    [XmlAttribute]
    public string Organization { get; set; }

    /// <summary>
    /// Operating system processor architecture type.
    /// </summary>
    /// <example>32</example>
    /// <example>64</example>
    /// <value>A string that represents the operating system processor architecture, typically 32 or 64</value>
    [XmlAttribute]
    public string Architecture { get; set; }

    /// <summary>
    /// Gets or sets the registered user of WMIOperatingSystem.
    /// </summary>
    /// <value>
    /// The registered user of windows operating system.
    /// </value>
    [XmlAttribute]
    public string RegisteredUser { get; set; }

    /// <summary>
    /// Gets or sets the install date of windows operating system.
    /// </summary>
    /// <value>
    /// The install date.
    /// </value>
    [XmlAttribute]
    public DateTime InstallDate { get; set; }

    /// <summary>
    /// Gets or sets the last boot time .
    /// </summary>
    /// <example>2015-02-18T09:10:32.564000-06:00</example>
    /// <value>
    /// A <see cref="DateTime"/> value representing the last boot time of the operating system.
    /// </value>
    [XmlAttribute]
    public DateTime LastBootTime { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Simplified instance discovery.
    /// </summary>
    /// <returns>The operating system information for the current device.</returns>
    public static WmiOpSysInfo? Discover()
    {
        // Delegates to whatever Instance currently holds, so an implementation assigned through
        // the setter changes this result too. The result may be null when the reader finds no
        // operating system entry.
        return Instance.Discover();
    }

    /// <summary>
    /// Simplified instance discovery that targets a specific computer by name.
    /// </summary>
    /// <param name="computerName">The host name of the device whose operating system information will be read.</param>
    /// <returns>The operating system information for the specified device host name.</returns>
    public static WmiOpSysInfo? Discover(string computerName)
    {
        // Shares the pluggable Instance with the parameterless overload, so a replacement affects
        // local and remote lookups alike.
        return Instance.Discover(computerName);
    }

    #endregion

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WmiOpSysInfo" /> class.
    /// </summary>
    public WmiOpSysInfo()
    {
        // Every string property starts empty rather than null, so a default-constructed object can
        // be serialized and compared without null checks.
        Name = string.Empty;
        Version = string.Empty;
        Architecture = string.Empty;
        SerialNumber = string.Empty;
        Organization = string.Empty;
        RegisteredUser = string.Empty;
        // Both dates start at DateTime.MinValue. This value means the date was not read, so it
        // cannot be taken as a real install or boot time.
        InstallDate = default;
        LastBootTime = default;
    }

    #endregion

    #region Public Static Properties

    /// <summary>
    /// Threadsafe pluggable instance.  Set this property to override the default instance.
    /// </summary>
    /// <value>The instance.</value>
    [XmlIgnore]
    public static IWmiOpSysInfo? Instance
    {
        get
        {
            // The null check and the first creation share one lock, so concurrent first readers
            // all receive the same instance.
            lock (InstanceLock)
            {
                if (_instance is not null)
                    return _instance;

                var family = Torritix.Client.Framework.Common.Platform.Instance.Family;

                // Created once on the first read and kept until the setter replaces it.
                _instance = new Windows.WmiOpSysInfoWindows();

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
    private static IWmiOpSysInfo? _instance;

    #endregion
}
