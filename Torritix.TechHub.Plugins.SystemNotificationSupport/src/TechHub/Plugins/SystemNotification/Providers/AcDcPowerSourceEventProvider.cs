/*
 * Turns power-setting broadcast window messages for the power-source setting into
 * AcDcPowerSourceEvent deliveries. Activate attaches BaseMessageProcessor to the shared
 * Win32EventCore message event and registers for that setting's notifications. Deactivate undoes
 * both, each under the core's Sync lock. BaseMessageProcessor filters the message and unpacks the
 * setting GUID and data from LParam, and MessageProcessor checks the GUID and the first data byte
 * before building and delivering the event. User registration passes an optional initial-state
 * request on to the InitialEventProvider base.
 */
using System;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Static = Torritix.TechHub.Plugins.SystemNotification.PInvoke;
using static Torritix.TechHub.Plugins.SystemNotification.PInvoke.User32;
using System.Runtime.InteropServices;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    // GUID_ACDC_POWER_SOURCE
    [DefaultProvider]
    internal class AcDcPowerSourceEventProvider : InitialEventProvider<AcDcPowerSourceEvent>
    {
        private readonly IDtpLog _log = Shared.Log;

        protected Guid PowerSettingGuid => PowerSettingGuids.AcdcPowerSourceGuid;

        Win32EventCore _win32EventCore => Win32EventCore.Instance;

        private void MessageProcessor(object sender, Win32MessageArgument msg, Guid psId, byte[] psData)
        {
            // Repeats the wParam test made in BaseMessageProcessor, so this method also ignores
            // other broadcast types on its own.
            if ((int)msg.WParam != (int)Static.User32.WinMassageWParamEventType.PBT_POWERSETTINGCHANGE)
                return;

            if (psId != PowerSettingGuid)
            {
                _log.Trace($"the power-setting GUID is not the interested one: {psId}");
                return;
            }

            // Only the first byte is used; an empty buffer has nothing to convert.
            if (psData.Length == 0)
            {
                _log.Error($"the power-setting data is missing");
                return;
            }

            var data = psData[0];

            // Only 0 and 1 pass and are cast directly to SystemPowerCondition; for example, a
            // first byte of 2 is logged and dropped.
            if (data >= 2)
            {
                _log.Error($"invalid value of power-setting data: {data}");
                return;
            }

            _log.Debug($"{nameof(AcDcPowerSourceEvent)} is to be delivered: raw state = {data}");

            var evt = new AcDcPowerSourceEvent((AcDcPowerSourceEvent.SystemPowerCondition)data, msg, psData);

            OnEventDelivery(evt);
        }

        public override void OnUserHandlerRegistration(Guid userId, object[] args)
        {
            var requestInitialState = false;

            // Accepts no arguments (null or an empty array), or exactly one UserArgument. Any
            // other single argument, or two or more, throws. With no arguments, no initial-state
            // event is requested.
            if (args != null && args.Length == 1 && args[0] is AcDcPowerSourceEvent.UserArgument userArg)
                requestInitialState = userArg.RequestInitialStateEvent;
            else if (args != null && args.Length != 0)
                throw new ArgumentException($"register {nameof(AcDcPowerSourceEvent)} requires none or one argument of type UserArgument>");

            // Hands the user id and the initial-state flag to the InitialEventProvider base.
            OnUserAdded(userId, requestInitialState);
        }

        public override void OnUserHandlerDeregistration(Guid userId, object[] __)
        {
            OnUserRemoved(userId);
        }

        public override void Activate()
        {
            // Attaching the handler and registering the notification happen under the core's Sync
            // lock, so other code locking that object sees both or neither.
            lock (_win32EventCore.Sync)
            {
                _win32EventCore.OnWin32MessagesReceived += BaseMessageProcessor;
                _win32EventCore.RegisterPowerSettingNotification(PowerSettingGuid);
            }
        }

        public override void Deactivate()
        {
            lock (_win32EventCore.Sync)
            {
                _win32EventCore.OnWin32MessagesReceived -= BaseMessageProcessor;
                _win32EventCore.DeregisterPowerSettingNotification(PowerSettingGuid);
            }
        }

        void BaseMessageProcessor(object sender, Win32MessageArgument msg)
        {
            // Other window messages arrive through the same event, so only a WM_POWERBROADCAST
            // power-setting change is parsed.
            if (msg.Message != (int)WindowMessages.WM_POWERBROADCAST
                || (int)msg.WParam != (int)Static.User32.WinMassageWParamEventType.PBT_POWERSETTINGCHANGE)
                return;

            // Reads the power-setting structure that LParam points to, giving the setting GUID in
            // ps.PowerSetting and its data bytes in psData.
            Win32EventCore.ExtractPowerSettingData((nint)msg.LParam, out var ps, out var psData);
            
            MessageProcessor(sender, msg, ps.PowerSetting, psData);
        }

        public override void OnStop()
        {
            base.OnStop();

            // Runs base.OnStop first, then calls Exit on the shared Win32EventCore instance.
            _win32EventCore.Exit();
        }
    }
}
