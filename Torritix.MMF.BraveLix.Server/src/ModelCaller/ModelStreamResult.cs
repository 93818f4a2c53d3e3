/*
 * Carries one step of a streamed model response: an output chunk, an error, or a completion
 * marker. Each protected internal constructor sets just one of these.
 */
using System.Diagnostics.CodeAnalysis;

namespace Torritix.MMF.BraveLix.Server.ModelCaller;

[ExcludeFromCodeCoverage]
public record ModelStreamResult<TResponseOut>(TResponseOut? Output, Exception? Error, bool Completed) where TResponseOut : class
{
    protected internal ModelStreamResult(TResponseOut? output) : this(output, null, false) { }
    protected internal ModelStreamResult(Exception error) : this(null, error, false) { }
    protected internal ModelStreamResult(bool completed) : this(null, null, completed) { }
}
