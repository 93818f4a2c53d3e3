using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Mocks;

/// <summary>
/// The model lifecycle of the mock: it holds no model, so there is nothing to load and it is always
/// loaded.
/// </summary>
public partial class ImageSegmentation
{
    public ValueTask LoadModelAsync(CancellationToken ct) => ValueTask.CompletedTask;

    public ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct) => ValueTask.CompletedTask;

    public ValueTask<bool> IsLoadedAsync(CancellationToken ct) => ValueTask.FromResult(true);

    public ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct) => ValueTask.FromResult(true);
}
