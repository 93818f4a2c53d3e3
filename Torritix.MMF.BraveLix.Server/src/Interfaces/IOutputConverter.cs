using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Turns a model output into the response of an API; Reset clears what a converter keeps between
/// the chunks of one streamed answer.
/// </summary>
public interface IOutputConverter<TResponseOut, TOutput>
    where TResponseOut : class
    where TOutput : class, IOutput
{
    TResponseOut Convert(TOutput output);

    void Reset();
}
