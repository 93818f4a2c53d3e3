/*
 * Scans for applicable updates, keeps the packages whose names start with the SytaNix prefix, and
 * installs them through the update client. The installation waits up to a fixed timeout. Each
 * failed package, a timeout or any exception increases a failure count, which becomes the process
 * exit code. Service state changes and progress stages are printed to the console as they are
 * reported.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Obviria.Configuration;
using Torritix.Obviria.Update;
using Torritix.Obviria.UpdateClient;



namespace DCUClient
{
    class Program
    {

        /// <summary>
        /// Compared against package names case-insensitively in the selection loop.
        /// </summary>
        private const string SYTANIX_PREFIX = "SytaNix Application";
        private const string SYTANIX_CATALOG = "SytaNixCatalog.XML";
        /// <summary>
        /// Client monitor whose StateChangedEvent is routed to MonitorStateChangedEvent, which
        /// prints each new service state.
        /// </summary>
        private static ServiceStateMonitor _monitor;


        /// <summary>
        /// Set by the scan and then enumerated to pick which packages to install.
        /// </summary>
        public static  ExtendedApplicableUpdatesData ApplicableUpdatesExtendedScanData { get; set; }
        /// <summary>
        /// Assigned inside the Task.Run lambda and read after the wait. It stays null if
        /// ApplyUpdatesAsync has not returned by then.
        /// </summary>
        public static ExtendedUpdatesApplyResult result { get; set; }
        static async Task<int> Main(string[] args)
        {
            // Counts the timeout, each package whose result code is Failure, and a caught
            // exception. Any value above zero gives exit code -1.
            int failedCount = 0;
            try
            {
                using (CancellationTokenSource tokenSource = new CancellationTokenSource())
                {
                    ApplicationInfo dcuAppInfo = new ApplicationInfo("SytaNix", "1.0.0.0", true);
                    List<TorritixUpdatePackageInfo> PackagesToInstall = new List<TorritixUpdatePackageInfo>();

                    using (UpdateClient updateClient = new UpdateClient(dcuAppInfo))
                    {
                        // With no synchronization context in a console app, Progress<T> runs this
                        // handler on the thread pool, so progress lines may interleave with other
                        // output.
                        var operationProgress = new Progress<OperationProgress>();
                        operationProgress.ProgressChanged +=
                                             (sender, e) =>
                                             {
                                                 System.Console.WriteLine("Progress:" + e.Stage.ToString());
                                             };

                        _monitor = StateMonitorFactory.CreateClientInstance();
                        _monitor.StateChangedEvent += new EventHandler<ServiceStateChangedEventArgs>(MonitorStateChangedEvent);
                        var CurrSSMState = StateMonitorFactory.GetInstance().CurrentServiceState;

                        //Check for  -test param
                        if (args.Length > 0 && args[0] =="-test")
                        {
                            System.Console.WriteLine("Error: '-test' is not a valid command line argument.");
                        }
                        else
                        {
                            // .Result blocks until the scan finishes. A failure surfaces as an
                            // AggregateException, which is handled by the outer catch.
                            ApplicableUpdatesExtendedScanData = updateClient.GetApplicableUpdatesDataAsync(tokenSource.Token, operationProgress).Result;
                        }

                        Console.Out.WriteLine("Total number of applicable packages=" + ApplicableUpdatesExtendedScanData.PdkUpdates.Count);
                        foreach (var pkg in ApplicableUpdatesExtendedScanData.PdkUpdates)
                        {
                            Console.WriteLine(pkg.Name);
                            // Both sides are upper-cased so the prefix match ignores case, e.g.
                            // "sytanix application x" is selected.
                            if (pkg.Name.ToUpper().StartsWith(SYTANIX_PREFIX.ToUpper()))
                            {
                                Console.WriteLine("SytaNix package ready to Install" + pkg.Name);
                                PackagesToInstall.Add(pkg);

                            }
                        }

                        if (PackagesToInstall.Count > 0)
                        {
                            Console.WriteLine("Downloading and Installing packages:" + PackagesToInstall.Count);
                        }
                        else
                        {
                            Console.Out.WriteLine("SytaNix is not present in catalog to Install");
                        }

                        // Make a call to ApplyUpdatesAsync to install the selected packages
                        bool completed = Task.Run<ExtendedUpdatesApplyResult>
                          (() => {

                              {
                                  ExtendedUpdatesApplyResult res = updateClient.ApplyUpdatesAsync(PackagesToInstall, tokenSource.Token, false).Result;
                                  result = res;
                                  return res;


                              }

                          }
                              ).Wait(900000);

                        if (!completed)
                        {
                            Console.Out.WriteLine("Installation did not complete within the allotted time");
                            // Signals the token passed to ApplyUpdatesAsync. Nothing waits for the
                            // task after this.
                            tokenSource.Cancel();
                            failedCount++;
                        }

                        // After a timeout, result is usually still null, so the timeout is counted
                        // only once.
                        if (result != null)
                        {
                            foreach (ExtensibleUpdateComponentApplyResult res in result.UpdateComponentApplyResultList)
                            {
                                // Only Failure counts as a failure. Every other result code is
                                // reported as a successful install.
                                if (res.Code == Torritix.Obviria.Update.ExtensibleApplyResultCode.Failure)
                                {
                                    Console.Out.WriteLine("Failed to install package" + res.UpdateComponent.Name);
                                    failedCount++;
                                }
                                else
                                {
                                    Console.Out.WriteLine("Sucessfully installed package" + res.UpdateComponent.Name);
                                }

                            }
                        }






                    }

                }
            }
            catch (Exception ex)
            {
                // Also receives the AggregateException from a faulted .Result or Wait, so the
                // message may be the wrapper's rather than the inner exception's.
                Console.WriteLine(ex.Message);
                failedCount++;
            }
            // Returns -1 if at least one package failed, the installation did not complete in time
            // or an exception occurred, and 0 otherwise, including when nothing was selected or
            // installed.
            if (failedCount > 0)
            {
                return(-1);
            }
            return (0);
        }

         /// <summary>
         /// Subscribed to _monitor.StateChangedEvent. It only logs the new state and does not
         /// affect the exit code.
         /// </summary>
         private static void MonitorStateChangedEvent(object sender, ServiceStateChangedEventArgs e) 
        {
            System.Console.WriteLine("SSM new state:" + e.NewState.ToString());
        }
}
}
