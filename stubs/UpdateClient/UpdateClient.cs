// Stands in for the update service's client library (Torritix.Obviria.UpdateClient), whose service can't be had
// here. A scan reads the package catalog that the setting TORRITIX_UPDATE_CATALOG names (an XML file:
// <Catalog><Package Name="…" Installer="path" /></Catalog>, an installer path relative to the catalog's folder)
// and offers each package in it; applying a package runs its installer and succeeds when that exits with 0.
// Unset, there is no service, and a scan fails. The service's state goes to the process's state monitor.
using System.Diagnostics;
using System.Xml.Linq;
using Torritix.Obviria.Configuration;
using Torritix.Obviria.Update;

namespace Torritix.Obviria.UpdateClient;

public sealed class UpdateClient : IDisposable
{
    public const string CatalogSetting = "TORRITIX_UPDATE_CATALOG";

    private readonly ServiceStateMonitor _monitor = StateMonitorFactory.GetInstance();
    private readonly Dictionary<string, string> _installers = new Dictionary<string, string>();

    public UpdateClient(ApplicationInfo applicationInfo)
    {
        ApplicationInfo = applicationInfo ?? throw new ArgumentNullException(nameof(applicationInfo));
    }

    public ApplicationInfo ApplicationInfo { get; }

    public Task<ExtendedApplicableUpdatesData> GetApplicableUpdatesDataAsync(CancellationToken cancellationToken, IProgress<OperationProgress> progress) =>
        Task.Run(() =>
        {
            var catalog = Environment.GetEnvironmentVariable(CatalogSetting);
            if (string.IsNullOrEmpty(catalog))
            {
                throw new InvalidOperationException($"The update service can't be reached: the setting {CatalogSetting} names no catalog");
            }

            _monitor.SetState(ServiceState.Scanning);
            progress?.Report(new OperationProgress { Stage = OperationStage.Scanning });
            try
            {
                var folder = Path.GetDirectoryName(Path.GetFullPath(catalog));
                var data = new ExtendedApplicableUpdatesData();
                foreach (var package in XDocument.Load(catalog).Root.Elements("Package"))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var name = (string)package.Attribute("Name");
                    data.PdkUpdates.Add(new TorritixUpdatePackageInfo { Name = name });
                    _installers[name] = Path.GetFullPath((string)package.Attribute("Installer") ?? "", folder);
                }

                progress?.Report(new OperationProgress { Stage = OperationStage.Completed });
                return data;
            }
            finally
            {
                _monitor.SetState(ServiceState.Idle);
            }
        }, cancellationToken);

    public Task<ExtendedUpdatesApplyResult> ApplyUpdatesAsync(List<TorritixUpdatePackageInfo> packages, CancellationToken cancellationToken, bool allowReboot) =>
        Task.Run(() =>
        {
            _monitor.SetState(ServiceState.Applying);
            try
            {
                var result = new ExtendedUpdatesApplyResult();
                foreach (var package in packages)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    result.UpdateComponentApplyResultList.Add(new ExtensibleUpdateComponentApplyResult
                    {
                        UpdateComponent = package,
                        Code = Install(package) ? ExtensibleApplyResultCode.Success : ExtensibleApplyResultCode.Failure,
                    });
                }

                return result;
            }
            finally
            {
                _monitor.SetState(ServiceState.Idle);
            }
        }, cancellationToken);

    /// <summary>
    /// Runs the package's installer from the last scan; false where the scan offered no installer that exists, or it fails.
    /// </summary>
    private bool Install(TorritixUpdatePackageInfo package)
    {
        if (package?.Name == null || !_installers.TryGetValue(package.Name, out var installer) || !File.Exists(installer))
        {
            return false;
        }

        using var process = Process.Start(new ProcessStartInfo(installer) { UseShellExecute = false });
        process.WaitForExit();
        return process.ExitCode == 0;
    }

    public void Dispose()
    {
        _installers.Clear();
    }
}
