/*
 * Maps a segmentation request into the framework's input, and maps the framework's detected boxes
 * back into a detections response. InputConverter rejects a null request or a null image and adds
 * fixed confidence thresholds. OutputConverter copies each bounding box into a Detection, keeping
 * the same order.
 */
using System;
using System.Linq;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.ModelManagement.Framework.CapabilityContracts.ImageSegmentation;

namespace Torritix.MMF.BraveLix.Server.Converters
{
    /// <summary>
    /// Converts OpenAI image segmentation request to Framework image segmentation input.
    /// </summary>
    public class OpenAIImageSegmentationConverter
    {
        /// <summary>
        /// Converts OpenAI image segmentation request to Framework ImageSegmentationInput.
        /// </summary>
        /// <param name="request">Create image segmentation request.</param>
        /// <returns>ImageSegmentationInput.</returns>
        public static ImageSegmentationInput InputConverter(CreateImageSegmentationRequest request)
        {
            if (null == request)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // A missing image is rejected here, with the parameter name given as
            // "request.ImageCC".
            if (null == request.ImageCC)
            {
                throw new ArgumentNullException($"{nameof(request)}.{nameof(request.ImageCC)}");
            }

            // Both confidence thresholds are constants, so nothing in the request can change them.
            return new ImageSegmentationInput(request.ImageCC, new ConfidenceThresholds(0.7f, 0.25f));
        }

        /// <summary>
        /// Converts Framework ImageSegmentationOutput to OpenAI ImageSegmentationResponse.
        /// </summary>
        /// <param name="output">Image segmentation output.</param>
        /// <returns>Detections response.</returns>
        public static DetectionsResponse OutputConverter(ImageSegmentationOutput output)
        {
            if (null == output)
            {
                throw new ArgumentNullException(nameof(output));
            }

            // ClassId is the box's position in BoundingBoxes, not a value read from the box: three
            // boxes all named "person" get ClassId 0, 1 and 2. ModelName is always empty.
            var res = new DetectionsResponse
            {
                ModelName = string.Empty,
                Detections = output.BoundingBoxes.Select((bbox, index) =>
                new Detection()
                {
                    ClassId = index,
                    ClassName = bbox.ClassName,
                    Confidence = bbox.Confidence,
                    BBox = new BoundingBoxCoordinates
                    {
                        X = bbox.X,
                        Y = bbox.Y,
                        Width = bbox.Width,
                        Height = bbox.Height,
                    },
                }).ToArray(),
            };

            // The Detections array has exactly one entry per bounding box, including when there
            // are none.
            return res;
        }
    }
}
