using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Factories;

/// <summary>
/// Gives the model management SDK through which the server reaches the models.
/// </summary>
public interface IMMFSdkFactory
{
    IModelManagementSdk Create();
}
