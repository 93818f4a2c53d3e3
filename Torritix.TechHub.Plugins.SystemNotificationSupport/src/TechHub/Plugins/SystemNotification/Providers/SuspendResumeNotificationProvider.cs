using Torritix.TechHub.Plugins.SystemNotification.Events;
using Newtonsoft.Json;
using System.Diagnostics;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    [DefaultProvider]
    [UserProcess(OperationMode.Worker)]
    internal class SuspendResumeNotificationProvider : BaseEventNotificationProvider<SuspendResumeNotificationEvent>
    {
        private static Win32EventCore _win32EventCore => Win32EventCore.Instance;

        private void MessageProcessor(object sender, Win32MessageArgument msg)
        {
            // For WM_POWERBROADCAST, WParam holds the power-broadcast event code.
            const uint WM_POWERBROADCAST = 0x0218;
            if (msg.Message != WM_POWERBROADCAST)
            {
                return;
            }

            SuspendResumeNotificationEvent.SuspendResumeType type;
            var pbt = (int)msg.WParam;
            switch (pbt)
            {
                // Only these two codes are forwarded; all other power broadcasts are dropped.
                case 4:
                case 0x12:
                    type = pbt == 4 ? SuspendResumeNotificationEvent.SuspendResumeType.Suspend : SuspendResumeNotificationEvent.SuspendResumeType.Resume;
                    break;
                default:
                    return;
            }

            // The message passes through SendPrivateMessage and is delivered in
            // OnPrivateMessageReceived, so both sides must agree on the InterMessage shape.
            var json = JsonConvert.SerializeObject(new InterMessage(msg, type));
            SendPrivateMessage(json);
        }
        public override void OnPrivateMessageReceived(string message)
        {
            var m = JsonConvert.DeserializeObject<InterMessage>(message);
            var e = new SuspendResumeNotificationEvent(m.type, m.win32Msg);
            DeliverEvent(e);
        }

        private record InterMessage(Win32MessageArgument win32Msg, SuspendResumeNotificationEvent.SuspendResumeType type);

        /// <summary>
        /// This is evaluated once per process; in session 0 the provider does nothing, since
        /// Activate, Deactivate and OnStop all return early.
        /// </summary>
        private static bool _inSessionZero = Process.GetCurrentProcess().SessionId == 0;

        public override void Activate()
        {
            if (_inSessionZero)
            {
                return;
            }

            _win32EventCore.RegisterSuspendResumeNotification();
            _win32EventCore.OnWin32MessagesReceived += MessageProcessor;
        }

        public override void Deactivate()
        {
            if (_inSessionZero)
            {
                return;
            }

            _win32EventCore.DeregisterSuspendResumeNotification();
            _win32EventCore.OnWin32MessagesReceived -= MessageProcessor;
        }

        public override void OnStop()
        {
            base.OnStop();

            if (_inSessionZero)
            {
                return;
            }

            _win32EventCore.Exit();
        }
    }
}
