// Stand-in for the Windows service control manager's System.ServiceProcess.ServiceBase: there is no
// service control manager here, so Run starts each service in the foreground (OnStart) and stops it
// (OnStop) on Ctrl+C or SIGTERM. Only the members that the project calls are here.
using System.Runtime.InteropServices;

namespace System.ServiceProcess
{
    public class ServiceBase : IDisposable
    {
        public string ServiceName { get; set; }

        public bool CanHandleSessionChangeEvent { get; set; }

        protected virtual void OnStart(string[] args)
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnSessionChange(SessionChangeDescription changeDescription)
        {
        }

        /// <summary>
        /// Stops the service from inside, as the service control manager would on a stop request.
        /// </summary>
        public void Stop()
        {
            _stopRequested.Set();
        }

        private readonly ManualResetEventSlim _stopRequested = new ManualResetEventSlim(false);

        public static void Run(ServiceBase service)
        {
            Run(new[] { service });
        }

        public static void Run(ServiceBase[] services)
        {
            var stop = new ManualResetEventSlim(false);
            using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); });
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
            foreach (var service in services)
            {
                service.OnStart(Array.Empty<string>());
            }

            WaitHandle.WaitAny(new[] { stop.WaitHandle }.Concat(services.Select(s => s._stopRequested.WaitHandle)).ToArray());
            foreach (var service in Enumerable.Reverse(services))
            {
                service.OnStop();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
