/*
 * Holds the fixed GUID identifiers that event classes pass to their BaseEvent constructors, one
 * per kind of event. The values are opaque; they only need to stay distinct and unchanged so that
 * every instance of an event class reports the same identifier. The class is internal, so only
 * this assembly can read them.
 */
using System;

namespace Torritix.TechHub.Plugins.SystemNotification.Events;


internal class EventDefinitions
{
    /// <summary>
    /// These fields are static but not readonly, so an assignment anywhere in the assembly changes
    /// the ID seen by every event created afterwards.
    /// </summary>
    public static Guid PowerSettingNotificationEventId             = new("38de15fe-b62b-42c7-b5a5-fb248ac0487e");
    public static Guid LidStateChangeEventId                       = new("521a2882-da40-431f-b11d-37a8b90f87c1");
    public static Guid AcDcPowerSourceEventId                      = new("76b336fc-bb95-43ca-b691-25d259b6c742");
    public static Guid SuspendResumeNotificationEventId            = new("93712fb8-7402-42e3-bd83-3b41f25808ad");
    public static Guid PowerModeChangedEventId                     = new("56a2aec4-f368-4c3f-a5b3-ed8addafef7f");
    public static Guid SystemForegroundEventId                     = new("620934cb-d62a-49d4-a1a2-1fd50cce75ef");
    /// <summary>
    /// DeviceChangeEvent is created with this identifier.
    /// </summary>
    public static Guid HidDeviceEventId                            = new("3e542509-881c-4350-afed-9f600819c0b7");
    public static Guid EffectivePowerModeEventId                   = new("e3181b46-9795-4816-9a3a-1a9ac79a57ff");
    public static Guid DeviceStateChangeEventId                    = new("660d81e8-b0e9-441d-a4f1-238c3e421590");
    public static Guid BiosEventId                                 = new("f1af0409-b391-4a8c-9727-dcf90989ac7c");
    public static Guid EventLogEventId                             = new("a52bf7ce-10a5-48de-8031-4f9c112cbe07");
    public static Guid Rj45ConnectivityEventId                     = new("e13a2590-1ab5-44b8-a3aa-14e50f112f90");
    public static Guid AudioJackConnectivityEventId                = new("09092820-520c-46f5-8df7-0f3d11d0e498");
}
