/*
 * Names model kinds in a plain enum with implicit numbering.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.AspNetCore.Diagnostics;
using System.Collections.Concurrent;
using System.Threading.RateLimiting;

namespace Torritix.MMF.BraveLix.Server.Services;

public enum ModelType
{
    /// <summary>
    /// Implicit values run from 0 here to 7 at TextEmbedding, so reordering renumbers them.
    /// </summary>
    TextToTextWithTools,
    TextToText,
    Transcription,
    Translation,
    ImageSegmentation,
    ImageUpscaling,
    MultimodalEmbedding,
    TextEmbedding
}
