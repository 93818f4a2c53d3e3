namespace Torritix.TechHub.Plugins.SystemNotification.Events;

/// <summary>
/// Event raised by ACPI module when speical HID event occurs
/// </summary>
/// <seealso cref="https://learn.microsoft.com/en-us/windows-hardware/drivers/acpi/mapping-hid-buttons-device-related-specification-changes"/>
public class BiosEvent : BaseEvent
{
    /// <summary>
    /// Data can be null when the event carries no payload.
    /// </summary>
    public byte[]?  Data { get; init; }

    public EventType Type { get; init; }

    public BiosEvent(EventType type, byte[]? data) : base("BiosEvent", "BIOS event", EventDefinitions.BiosEventId)
    {
        Type = type;
        Data = data;
    }

    /// <summary>
    /// Corresponding to how the event is triggered
    /// </summary>
    public enum EventType : ushort
    {
        RegolithSynchronizationCompleted = 1,

        RegolithSynchronizationFailed = 2,

        /// <summary>
        ///     Quick set event, which means any modification to the setting from non-BIOS software, i.e. we can set
        ///     something thus trigger this event; or we can monitor some software change this.
        /// </summary>
        QuickSetEvent = 17,

        /// <summary>
        ///     System event, which is raised by BIOS natively, and it is not controled by BIOS setting.
        /// </summary>
        SystemEvent = 18
    }
}
