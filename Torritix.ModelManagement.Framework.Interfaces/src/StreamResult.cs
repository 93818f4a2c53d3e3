/*
 * Represents one step of a streamed output: the next output, an error, or completion. Each factory
 * calls a protected internal constructor that sets one field and leaves the others null or false.
 */
using System;

namespace Torritix.ModelManagement.Framework.Interfaces
{
    public static class StreamResult
    {
        public static StreamResult<TOutput> Next<TOutput>(TOutput output)
            where TOutput : class, IOutput
            => new StreamResult<TOutput>(output);

        public static StreamResult<TOutput> Error<TOutput>(Exception error)
            where TOutput : class, IOutput
            => new StreamResult<TOutput>(error);

        public static StreamResult<TOutput> Completed<TOutput>()
            where TOutput : class, IOutput
            => new StreamResult<TOutput>(true);

    }

    /// <summary>
    /// Consumers tell the cases apart by which field is set: Output for Next, Error for Error, and
    /// Completed true for Completed.
    /// </summary>
    public record StreamResult<TOutput>(TOutput? Output, Exception? Error, bool Completed)
        where TOutput : class, IOutput
    {
        protected internal StreamResult(TOutput output)
            : this(output, null!, false)
        { }
        protected internal StreamResult(Exception error)
            : this(null!, error, false)
        { }
        protected internal StreamResult(bool completed)
            : this(null!, null!, completed)
        { }
    }
}
