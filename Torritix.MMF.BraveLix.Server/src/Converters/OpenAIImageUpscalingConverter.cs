using System;
using System.Collections.Generic;
using Torritix.MMF.BraveLix.Server.Helpers;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.ModelManagement.Framework.CapabilityContracts.ImageSuperresolution;

namespace Torritix.MMF.BraveLix.Server.Converters
{
    /// <summary>
    /// All the converters needed for open AI input and output.
    /// </summary>
    public class OpenAIImageUpscalingConverter
    {
        /// <summary>
        /// Converter for input.
        /// </summary>
        /// <param name="request">Create image variation request.</param>
        public static ImageUpscalingInput InputConverter(CreateImageVariationRequest request)
        {
            if (null == request)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The image is required. The name in the exception points at the missing field,
            // "request.ImageCC".
            if (null == request.ImageCC)
            {
                throw new ArgumentNullException($"{nameof(request)}.{nameof(request.ImageCC)}");
            }

            // The target size is always 512 by 512, and any size the request carries is ignored.
            return new ImageUpscalingInput(request.ImageCC, new SizeSpec(512, 512));
        }

        /// <summary>
        /// Converter for Output.
        /// </summary>
        /// <param name="output">Image upscaling output.</param>
        /// <returns>Images response.</returns>
        public static ImagesResponse OutputConverter(ImageUpscalingOutput output)
        {
            // Created is the local clock in Unix seconds, cast to int. The reply always holds
            // exactly one image.
            var response = new ImagesResponse
            {
                Created = (int)DateTimeOffset.Now.ToUnixTimeSeconds(),
                Data = new List<Image>
                {
                    new()
                    {
                        // The upscaled bitmap is returned inline as base64, never as a URL.
                        B64Json = ImageProcessingHelper.ConvertToBase64(output.Image.GetBitmap()),
                    }
                },
            };

            return response;
        }
    }
}
