// Stands in for the update service's client library (Torritix.Obviria.UpdateClient), whose service can't be had
// here. A scan reads the package catalog that the setting TORRITIX_UPDATE_CATALOG names (an XML file:
// <Catalog><Package Name="…" Installer="path" /></Catalog>, an installer path relative to the catalog's folder)
// and offers each package in it; applying a package runs its installer and succeeds when that exits with 0.
// Unset, there is no service, and a scan fails. The service's state goes to the process's state monitor.
// A catalog location given to a call stands for the setting. Downloading copies a package's installer into
// the temporary folder. The service's memory (last scan, installed packages, self-update registrations, the
// running operation) is the process's.
using System.Diagnostics;
using System.Xml.Linq;
using Torritix.Obviria.Configuration;
using Torritix.Obviria.Update;

namespace Torritix.Obviria.UpdateClient;

public sealed class UpdateClient : IDisposable
{
    public const string CatalogSetting = "TORRITIX_UPDATE_CATALOG";

    private readonly ServiceStateMonitor _monitor = StateMonitorFactory.GetInstance();
    private static readonly Dictionary<string, string> _installers = new Dictionary<string, string>();
    private static readonly List<string> _installed = new List<string>();
    private static readonly Dictionary<string, SelfUpdateClient> _selfUpdateClients = new Dictionary<string, SelfUpdateClient>();
    private static DateTime _lastCheck;
    private static CancellationTokenSource _current;

    public UpdateClient(ApplicationInfo applicationInfo)
    {
        ApplicationInfo = applicationInfo ?? throw new ArgumentNullException(nameof(applicationInfo));
    }

    public ApplicationInfo ApplicationInfo { get; }

    public Task<ExtendedApplicableUpdatesData> GetApplicableUpdatesDataAsync(CancellationToken cancellationToken, IProgress<OperationProgress> progress) =>
        GetApplicableUpdatesDataAsync(cancellationToken, progress, null, null, null, null, false);

    public Task<ExtendedApplicableUpdatesData> GetApplicableUpdatesDataAsync(CancellationToken cancellationToken, IProgress<OperationProgress> progress,
        IEnumerable<string> componentFilter, ProxyInfo proxy, Uri catalogLocation, Dictionary<string, object> extendedParameters, bool silent) =>
        Task.Run(() =>
        {
            var catalog = catalogLocation?.LocalPath ?? Environment.GetEnvironmentVariable(CatalogSetting);
            if (string.IsNullOrEmpty(catalog))
            {
                throw new InvalidOperationException($"The update service can't be reached: the setting {CatalogSetting} names no catalog");
            }

            _monitor.SetState(ServiceState.Scanning, ApplicationInfo.Name);
            progress?.Report(new OperationProgress { Stage = OperationStage.Scanning });
            _monitor.ReportProgress(new OperationProgressChangedEventArgs { OperationName = "Scan", Stage = ProgressStage.Scan.ToString() });
            try
            {
                var folder = Path.GetDirectoryName(Path.GetFullPath(catalog));
                var data = new ExtendedApplicableUpdatesData();
                foreach (var package in XDocument.Load(catalog).Root.Elements("Package"))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var name = (string)package.Attribute("Name");
                    if (componentFilter != null && !componentFilter.Contains(name))
                    {
                        continue;
                    }

                    data.PdkUpdates.Add(new TorritixUpdatePackageInfo { Name = name, ReleaseId = (string)package.Attribute("ReleaseId") });
                    _installers[name] = Path.GetFullPath((string)package.Attribute("Installer") ?? "", folder);
                }

                progress?.Report(new OperationProgress { Stage = OperationStage.Completed });
                _lastCheck = DateTime.Now;
                return data;
            }
            finally
            {
                _monitor.SetState(ServiceState.Idle);
            }
        }, cancellationToken);

    public Task<ExtendedUpdatesApplyResult> ApplyUpdatesAsync(List<TorritixUpdatePackageInfo> packages, CancellationToken cancellationToken, bool allowReboot) =>
        ApplyUpdatesAsync(packages, cancellationToken, allowReboot, null, null, null, null, false);

    public Task<ExtendedUpdatesApplyResult> ApplyUpdatesAsync(List<TorritixUpdatePackageInfo> packages, CancellationToken cancellationToken, bool allowReboot,
        IProgress<OperationProgress> progress, ProxyInfo proxy, Uri catalogLocation, Dictionary<string, object> extendedParameters, bool silent) =>
        Run(ServiceState.Applying, ProgressStage.Apply, packages, cancellationToken, package => Install(package), () => new ExtendedUpdatesApplyResult(),
            (result, item) => result.UpdateComponentApplyResultList.Add(item));

    public Task<UpdatesDownloadResult> DownloadUpdatesAsync(List<TorritixUpdatePackageInfo> packages, CancellationToken cancellationToken,
        IProgress<OperationProgress> progress, ProxyInfo proxy, Uri catalogLocation, Dictionary<string, object> extendedParameters) =>
        Run(ServiceState.Downloading, ProgressStage.Download, packages, cancellationToken, package => Download(package), () => new UpdatesDownloadResult(),
            (result, item) => result.UpdateComponentDownloadResultList.Add(item));

    /// <summary>
    /// Runs one step a package as the service's current operation, reporting each item's progress to the state monitor.
    /// </summary>
    private Task<T> Run<T>(ServiceState state, ProgressStage stage, List<TorritixUpdatePackageInfo> packages, CancellationToken cancellationToken,
        Func<TorritixUpdatePackageInfo, bool> step, Func<T> create, Action<T, ExtensibleUpdateComponentApplyResult> add) =>
        Task.Run(() =>
        {
            using var current = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            _current = current;
            _monitor.SetState(state, ApplicationInfo.Name);
            try
            {
                var result = create();
                for (var i = 0; i < packages.Count; i++)
                {
                    var package = packages[i];
                    _monitor.ReportProgress(new OperationProgressChangedEventArgs
                    {
                        OperationName = stage.ToString(), Stage = stage.ToString(), CurrentItem = i + 1, TotalItems = packages.Count,
                        ProgressItemId = package?.ReleaseId, ProgressItemName = package?.Name, ProgressSequence = i,
                        StageCompletion = 100 * i / packages.Count, Completion = 100 * i / packages.Count,
                        CancelRequested = current.IsCancellationRequested,
                    });
                    current.Token.ThrowIfCancellationRequested();
                    add(result, new ExtensibleUpdateComponentApplyResult
                    {
                        UpdateComponent = package,
                        Code = step(package) ? ExtensibleApplyResultCode.Success : ExtensibleApplyResultCode.Failure,
                    });
                }

                return result;
            }
            finally
            {
                _current = null;
                _monitor.SetState(ServiceState.Idle, null);
            }
        }, cancellationToken);

    public DateTime GetLastCheck() => _lastCheck;

    public List<string> GetInstalledComponentList()
    {
        lock (_installed)
        {
            return new List<string>(_installed);
        }
    }

    public void CancelCurrentOperation() => _current?.Cancel();

    public bool RegisterForSelfUpdate(SelfUpdateClient client)
    {
        lock (_selfUpdateClients)
        {
            return client?.ComponentId != null && _selfUpdateClients.TryAdd(client.ComponentId, client);
        }
    }

    public bool UnRegisterForSelfUpdate(string componentId)
    {
        lock (_selfUpdateClients)
        {
            return componentId != null && _selfUpdateClients.Remove(componentId);
        }
    }

    /// <summary>
    /// Copies the package's installer from the last scan into the temporary folder; false where there is none.
    /// </summary>
    private static bool Download(TorritixUpdatePackageInfo package)
    {
        if (package?.Name == null || !_installers.TryGetValue(package.Name, out var installer) || !File.Exists(installer))
        {
            return false;
        }

        File.Copy(installer, Path.Combine(Path.GetTempPath(), Path.GetFileName(installer)), true);
        return true;
    }

    /// <summary>
    /// Runs the package's installer from the last scan; false where the scan offered no installer that exists, or it fails.
    /// </summary>
    private static bool Install(TorritixUpdatePackageInfo package)
    {
        if (package?.Name == null || !_installers.TryGetValue(package.Name, out var installer) || !File.Exists(installer))
        {
            return false;
        }

        using var process = Process.Start(new ProcessStartInfo(installer) { UseShellExecute = false });
        process.WaitForExit();
        if (process.ExitCode != 0)
        {
            return false;
        }

        lock (_installed)
        {
            _installed.Add(package.Name);
        }

        return true;
    }

    public void Dispose()
    {
    }
}
