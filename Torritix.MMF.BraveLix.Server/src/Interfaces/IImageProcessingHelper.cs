using Torritix.ModelManagement.Framework.Imaging;

namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Loads uploaded images as the images that the models take.
/// </summary>
public interface IImageProcessingHelper
{
    Task<string> CreateImageFileAsync(IFormFile image, CancellationToken cancellationToken);

    Task<Image> CreateCCImageAsync(IFormFile image, CancellationToken cancellationToken);

    Task<List<Image?>> CreateCCImagesListAsync(List<string> base64Images, CancellationToken cancellationToken);
}
