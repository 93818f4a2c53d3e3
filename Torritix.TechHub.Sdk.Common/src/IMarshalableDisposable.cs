using StreamJsonRpc;

namespace Torritix.TechHub.Sdk.Common;

/// <summary>
/// An <see cref="IDisposable"/> that can be handed across a JSON-RPC connection: the receiver gets a proxy whose
/// Dispose runs the Dispose of the original object on the sender's side.
/// </summary>
[RpcMarshalable]
public partial interface IMarshalableDisposable : IDisposable
{
}
