/*
 * Describes a change on an audio jack endpoint: its device ID, friendly name, form factor, list of
 * connection types and state. The internal constructor sets all five, and each stays publicly
 * settable afterwards. The base event gets no description string, and every instance shares the
 * audio-jack event ID.
 */
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.SystemNotification.Events;

/// <seealso cref="https://learn.microsoft.com/en-us/windows-hardware/drivers/audio/audio-jack-connectivity-events"/>
/// <seealso cref="https://learn.microsoft.com/en-us/windows-hardware/drivers/ddi/devpkey/#DEVPKEY_DeviceInterface_Control_ConnectionType"/>
/// <seealso cref="https://learn.microsoft.com/en-us/windows-hardware/drivers/ddi/devpkey/#DEVPKEY_DeviceInterface_Control_Form"/>
public class AudioJackConnectivityEvent : BaseEvent
{
    public string DeviceId { get; set; }
    public string FriendlyName { get; set; }
    public DeviceForm Form { get; set; }
    public List<ConnectionType> Connections { get; set; }
    public DeviceState State { get; set; }

    internal AudioJackConnectivityEvent(string id, string name, DeviceForm f, List<ConnectionType> c, DeviceState s) 
        : base("AudioJackConnectivityEvent", null, EventDefinitions.AudioJackConnectivityEventId)
    {
        DeviceId = id;
        FriendlyName = name;
        Form = f;
        // The list is stored by reference, so changes made later through the caller's list show up
        // here.
        Connections = c;
        State = s;
    }

    /// <summary>
    /// Connection type of an audio jack.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Members after Unknown take implicit consecutive values, so Combination is 11; inserting
        /// or reordering a member shifts every later value.
        /// </summary>
        Unknown = 0,
        Analog3Point5mm,
        Quarter,
        AtapiInternal,
        RCA,
        Optical,
        OtherDigital,
        OtherAnalog,
        MultichannelAnalogDIN,
        XlrProfessional,
        RJ11Modem,
        Combination,
    }

    /// <summary>
    /// The endpoint device type of the audio jack and its associated IAudioEndpointVolume interface.
    /// </summary>
    public enum DeviceForm
    {
        /// <summary>
        /// Values run in declaration order from 0 here to 10 for Unknown.
        /// </summary>
        RemoteNetworkDevice = 0,
        Speakers,
        LineLevel,
        Headphones,
        Microphone,
        Headset,
        Handset,
        UnknownDigitalPassthrough,
        SPDIF,
        DigitalAudioDisplayDevice,
        Unknown
    }

    /// <summary>
    /// The state of an audio jack.
    /// </summary>
    public enum DeviceState
    {
        /// <summary>
        /// There are no explicit values, so Active is 0 and Unknown is 4.
        /// </summary>
        Active,
        Disabled,
        NotPresent,
        Unplugged,
        Unknown
    }
}
