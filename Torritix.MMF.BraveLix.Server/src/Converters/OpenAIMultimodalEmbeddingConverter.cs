/*
 * Turns an embedding request holding texts and images into a multimodal embedding input, and turns
 * the resulting text and image vectors into one flat embedding list. Text vectors are numbered
 * first and image vectors after them. Once the text count is known, an item's Index tells whether
 * it came from a text or an image. The language is always "english", whatever the request says.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.ModelManagement.Framework.CapabilityContracts.MultimodalEmbedding;
using Newtonsoft.Json.Linq;

namespace Torritix.MMF.BraveLix.Server.Converters
{
    /// <summary>
    /// All the converters needed for open AI input and output.
    /// </summary>
    public class OpenAIMultimodalEmbeddingConverter
    {
        public static MultimodalEmbeddingInput ClipInputConverter(CreateEmbeddingRequest request)
        {
            var builder = MultimodalEmbeddingInput.Builder;

            // Handle streams
            if (request.Images is not null && request.ImagesCC is not null)
            {
                // Images are added only when both Images and ImagesCC are set; ImagesCC supplies
                // the values, copied into a new array.
                builder = builder.AddImages([.. request.ImagesCC]);
            }

            // Handle text input
            if (request.Input != null)
            {
                string[] texts;

                // Input may be a single string, a string array or a JSON array from
                // deserialization. A null Input skips texts entirely, while any other type throws.
                if (request.Input is string singleText)
                {
                    texts = [singleText];
                }
                else if (request.Input is string[] textArray)
                {
                    texts = textArray;
                }
                else if (request.Input is JArray jsonArray)
                {
                    // Each JSON element is turned into text with its own ToString, so the texts
                    // keep the array's order.
                    texts = jsonArray.Select(item => item.ToString()).ToArray();
                }
                else
                {
                    throw new InvalidOperationException("Invalid input type. Expected string or string[].");
                }

                builder = builder.AddTexts(texts);
            }

            // Set Language Info
            builder.WithLanguage("english");

            // Build the final input object
            return builder.Build();
        }

        /// <summary>
        /// Converter for Output.
        /// </summary>
        /// <param name="output">Multimodal embedding output.</param>
        /// <returns>Create embedding response.</returns>
        public static CreateEmbeddingResponse ClipOutputConverter(MultimodalEmbeddingOutput output)
        {
            List<Embedding> dataList = [];
            // A text vector keeps its position i as its Index. A null entry is skipped, but its
            // index is not reused, which leaves a gap in the numbering.
            if (output.TextEmbeddings is not null)
            {
                for (var i = 0; i < output.TextEmbeddings.Length; i++)
                {
                    if (output.TextEmbeddings[i] is not null)
                    {
                        // The float-to-decimal cast throws OverflowException for NaN, infinity or
                        // values beyond decimal's range.
                        var vectorList = output.TextEmbeddings[i].Select(x => (decimal)x).ToList();
                        dataList.Add(new Embedding
                        {
                            Index = i,
                            VarEmbedding = [.. vectorList],
                        });
                    }
                }
            }

            // Image indexes start after all the text slots, counting null text entries too: with 2
            // texts and 3 images, the images get indexes 2, 3 and 4.
            if (output.ImageEmbeddings is not null)
            {
                // The offset to add to the indexes of the image embeddings
                int offset = output.TextEmbeddings?.Length ?? 0;

                for (var i = 0; i < output.ImageEmbeddings.Length; i++)
                {
                    if (output.ImageEmbeddings[i] is not null)
                    {
                        var vectorList = output.ImageEmbeddings[i].Select(x => (decimal)x).ToList();
                        dataList.Add(new Embedding
                        {
                            Index = i + offset,
                            VarEmbedding = [.. vectorList],
                        });
                    }
                }
            }

            // Model is a fixed "N/A" string, not the name of the model that produced the vectors.
            var response = new CreateEmbeddingResponse
            {
                Data = dataList,
                Model = "N/A",
            };

            return response;
        }
    }
}
