namespace Torritix.MMF.BraveLix.Server.Helpers.ClientInformation;

public interface IApplicationSignatureHelper
{
    /// <summary>
    /// Whether the executable carries a valid Authenticode signature.
    /// </summary>
    bool IsApplicationSignatureValid(string path);
}
