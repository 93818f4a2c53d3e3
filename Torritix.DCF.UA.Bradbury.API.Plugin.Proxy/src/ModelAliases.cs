// The update client's types share their names with the API models; where this proxy names one
// without a namespace it means the model (the client's are always named in full).
global using ApplicationInfo = Torritix.DCF.UA.Bradbury.API.Models.ApplicationInfo;
global using ExtendedApplicableUpdatesData = Torritix.DCF.UA.Bradbury.API.Models.ExtendedApplicableUpdatesData;
global using ExtendedUpdatesApplyResult = Torritix.DCF.UA.Bradbury.API.Models.ExtendedUpdatesApplyResult;
global using OperationProgressChangedEventArgs = Torritix.DCF.UA.Bradbury.API.Models.OperationProgressChangedEventArgs;
global using ProxyInfo = Torritix.DCF.UA.Bradbury.API.Models.ProxyInfo;
global using SelfUpdateClient = Torritix.DCF.UA.Bradbury.API.Models.SelfUpdateClient;
global using TorritixUpdatePackageInfo = Torritix.DCF.UA.Bradbury.API.Models.TorritixUpdatePackageInfo;
global using UpdatesDownloadResult = Torritix.DCF.UA.Bradbury.API.Models.UpdatesDownloadResult;
global using ProxyInfoEventArgs = Torritix.DCF.UA.Bradbury.API.Models.ProxyInfoEventArgs;
