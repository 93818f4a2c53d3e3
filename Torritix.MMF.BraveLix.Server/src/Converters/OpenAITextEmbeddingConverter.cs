/*
 * Turns an embedding request's text input into a text embedding input, with the language fixed to
 * "english". Each returned vector is then numbered in order into an embedding response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.MMF.BraveLix.Server.Models;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding;
using Newtonsoft.Json.Linq;

namespace Torritix.MMF.BraveLix.Server.Converters
{
    /// <summary>
    /// All the converters needed for open AI input and output.
    /// </summary>
    public class OpenAITextEmbeddingConverter
    {
        public static TextEmbeddingInput InputConverter(CreateEmbeddingRequest request)
        {
            string[] texts;

            // A null Input matches none of these patterns and throws InvalidOperationException,
            // and so does any other type, such as a number.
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
                // Each JSON element is turned into text with its own ToString, keeping the array's
                // order.
                texts = jsonArray.Select(item => item.ToString()).ToArray();
            }
            else
            {
                throw new InvalidOperationException("Invalid input type. Expected string or string[].");
            }

            return new TextEmbeddingInput(texts, "english");
        }

        /// <summary>
        /// Converter for Output.
        /// </summary>
        /// <param name="output">Text embedding output.</param>
        /// <returns>Create embedding response.</returns>
        public static CreateEmbeddingResponse OutputConverter(TextEmbeddingOutput output)
        {
            var embeddingList = new List<Embedding>();

            // Index is the vector's position in Embeddings, so the response's order and numbering
            // follow the model output one to one.
            for (var i = 0; i < output.Embeddings.Length; i++)
            {
                // Each float is cast to decimal, which throws OverflowException on NaN or
                // infinity.
                var vectorList = output.Embeddings[i].Select(x => (decimal)x).ToList();
                embeddingList.Add(new Embedding
                {
                    Index = i,
                    VarEmbedding = [.. vectorList],
                });
            }

            return new CreateEmbeddingResponse
            {
                Data = embeddingList,
                Model = "N/A",
            };
        }
    }
}
