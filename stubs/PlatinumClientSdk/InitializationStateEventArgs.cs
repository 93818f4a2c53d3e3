// Part of the telemetry client SDK stand-in (see IPlatinumClientSdk.cs): whether the SDK is initialized.
namespace Torritix.DTM.Client.Platinum;

public class InitializationStateEventArgs : EventArgs
{
    public InitializationStateEventArgs(bool isInitialized)
    {
        IsInitialized = isInitialized;
    }

    public bool IsInitialized { get; }
}
