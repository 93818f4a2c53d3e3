/*
 * Runs one scheduled collection request in the background until it is cancelled. Start launches
 * FulfillRequest on the thread pool under a token source linked to the caller's token.
 * FulfillRequest then calls the request's FulfillAsync once per interval until that source is
 * cancelled by Cancel, by the outer token, or by a timer that fires after the request's Duration.
 * Each round's task is kept in a list so the loop's finally block can await any that are still
 * running before finishing. A failed round is logged and the loop goes on, while cancellation ends
 * it. Dispose cancels the source, drops the tracked tasks and disposes the source.
 */
namespace Torritix.TechHub.Instrumentation.CollectionManager;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

/// <inheritdoc />
public sealed partial class CollectionManager
{
    private sealed partial class CollectionOperation : DebugExProperty, IDisposable
    {
        /// <summary>
        /// Reads the task that Start assigns, so Start must have run before this is read.
        /// </summary>
        public bool IsCompleted => this._requestFulfillment.IsCompleted;

        public CollectionOperation(CollectionRequest request, IDtpLog log, CancellationToken cancellationToken)
                    : base(log)
        {
            // Validation runs before any field is set, so Request and Header cannot be used inside
            // it. A null log, a null request or a default token throws ArgumentException.
            this.ValidateOperationParams(request, log, cancellationToken);
            this.Request = request;
            // This prefix starts every trace, warning and error line written by this operation.
            this.Header = $"Request {this.Request.RequestId}: ";
            this._log = log;
            this._fulfillmentOperations = [];
            // The default token in the first slot never cancels, so the loop stops only through
            // Cancel, the timer or the caller's token.
            this._tokenSource = CancellationTokenSource.CreateLinkedTokenSource(default, cancellationToken);
        }

        public void Start()
        {
            // Passing the token to Task.Run means a token that is already cancelled leaves the
            // task canceled without running FulfillRequest.
            this._requestFulfillment = Task.Run(this.FulfillRequest, this._tokenSource.Token);
        }

        /// <summary>
        /// The optional header only tags the trace lines with the caller's name. Any exception
        /// thrown by CancellationTokenSource.Cancel is logged and swallowed, so the timer callback,
        /// the finally block and Dispose never see it. Once Dispose has nulled the source, a call
        /// only writes the trace line.
        /// </summary>
        public void Cancel(string header = "")
        {
            this._log.Trace($"{this.Header} {header} entering {nameof(Cancel)} with {nameof(this._tokenSource)} {(this._tokenSource is null ? "" : "not ")}null");
            try
            {
                if (this._tokenSource is not null)
                {
                    this._tokenSource?.Cancel();
                }
            }
            catch (Exception e)
            {
                this._log.Trace($"{this.Header} {header} error calling {nameof(CancellationTokenSource)}.{nameof(Cancel)}(): {e.Message}")
                    .Debug(e, this.Header + " " + header);
            }
        }

        private async Task FulfillRequest()
        {
            this._log.Trace($"Fulfilling request {this.Request}");
            // Only Scheduled requests are carried out here. Any other reason throws
            // NotImplementedException, which faults the task held by IsCompleted rather than
            // reaching the caller of Start.
            switch (this.Request.Reason)
            {
                case CollectionReason.Scheduled:
                    try
                    {
                        async Task PerformScheduledCollection()
                        {
                            int count = 0;
                            int successfulCount = 0;
                            bool timerCancellation = false;
                            // System.Threading.Timer does not accept TimeSpan.MaxValue as a due
                            // time, so that value is mapped to an infinite timeout. The timer then
                            // never fires, and only Cancel or the outer token end the loop.
                            TimeSpan cancelDuration = this.Request.Duration != TimeSpan.MaxValue
                                ? this.Request.Duration
                                : Timeout.InfiniteTimeSpan;

                            // The local Trace captures this variable, and each round resets it to
                            // the Header text plus "#n, ".
                            string header = string.Empty;

                            // The flag lets the final trace tell a timer expiry apart from any
                            // other cancellation.
                            void CancelRequest(object o)
                            {
                                timerCancellation = true;
                                this.Cancel("(timer's lambda) - ");
                            }

                            void Trace(string message)
                            {
                                this._log.Trace($"{header}{message}");
                            }

                            string headerFormat = this.Header + "#{0}, ";
                            try
                            {
                                // The timer fires at most once, because its period is infinite.
                                // Disposing it when the using block exits stops a pending fire if
                                // the loop ends first.
                                using (new Timer(CancelRequest, null, cancelDuration, Timeout.InfiniteTimeSpan))
                                {
                                    // Comparing against false, rather than negating, also ends the
                                    // loop when Dispose has already set the token source to null.
                                    while (this._tokenSource?.IsCancellationRequested == false)
                                    {
                                        List<(long, ICollectionDatatypeItem)> rowsAndItems = null;
                                        // The wait before the next round starts at the full
                                        // interval and is shortened below only when the round
                                        // returned items.
                                        var remainingInterval = this.Request.Interval;

                                        try
                                        {
                                            // count rises before the call, so it counts attempts,
                                            // including failed ones; successfulCount rises only
                                            // after a fulfillment returns.
                                            header = string.Format(headerFormat, ++count);
                                            Trace($"scheduling fulfillment Task");
                                            // Each round's task is stored so the finally block can
                                            // await any that has not finished.
                                            var fulfillment = Task.Run(async () => await this.Request.FulfillAsync(this._tokenSource.Token)
                                                                                                     .ConfigureAwait(false),
                                                                       this._tokenSource.Token);
                                            this._fulfillmentOperations.Add(fulfillment);

                                            // clear out completed (or mysteriously faulted/canceled) operations
                                            this._fulfillmentOperations.RemoveAll(x => x.IsCompleted || x.IsCanceled || x.IsFaulted);

                                            Trace($"waiting for fulfillment Task completion");
                                            rowsAndItems = await fulfillment.ConfigureAwait(false);
                                            successfulCount++;
                                            Trace($"fulfillment Task completed");
                                        }
                                        // catch exceptions other than the OperationCanceledException one below
                                        // OperationCanceledException will fall to the OperationCanceledException handler below
                                        catch (Exception e) when (e is not OperationCanceledException)
                                        {
                                            this._log.Warning(header + "threw but execution is continuing: " + e.Message)
                                                .Debug(e, header + "exception");
                                        }

                                        // Worked example: with a 10 s interval and the oldest item
                                        // stamped 3 s ago, the wait is 7 s. With the oldest item
                                        // 12 s old, the wait is -2 s, so the next round starts at
                                        // once. A null or empty list keeps the full interval.
                                        if (rowsAndItems?.Count > 0)
                                        {
                                            // If the fulfillment call was latent or already reported some data, we want
                                            // to remove the time it took from the configured collection interval.
                                            TimeSpan diff = DateTimeOffset.UtcNow - rowsAndItems.Min(o => o.Item2.Timestamp);
                                            remainingInterval = this.Request.Interval - diff;
                                        }

                                        if (remainingInterval > TimeSpan.Zero)
                                        {
                                            Trace($"waiting {remainingInterval}");
                                            // The delay observes the token, so a cancellation
                                            // during the wait throws OperationCanceledException
                                            // and leaves the loop through the handler below.
                                            await Task.Delay(remainingInterval, this._tokenSource.Token).ConfigureAwait(false);
                                            Trace($"done waiting {remainingInterval}");
                                        }
                                        else
                                        {
                                            Trace($"skipping wait as the computed interval is {remainingInterval}");
                                        }
                                    }
                                }
                            }
                            catch (OperationCanceledException)
                            {
                                // Reaching this handler is the normal way the loop ends, and the
                                // summary line records which kind of cancellation caused it.
                                Trace($"{(timerCancellation ? $"{nameof(Timer)} triggered {nameof(OperationCanceledException)} after {cancelDuration}" : $"received {nameof(OperationCanceledException)}")}." +
                                      $" {successfulCount} out of {count} collections were successful");
                            }
                            catch (Exception e)
                            {
                                // Any other exception ends the loop entirely. Unlike the per-round
                                // catch, there is no retry here.
                                this._log.Warning($"{header}failed, ({successfulCount}/{count} successful collections): {e.Message}")
                                    .Debug(e, header + "exception");

                                // Collection exceptions (when any occur) have already been logged at the source - let's keep note,
                                // but don't cause more noise by rethrowing.
                            }
                            finally
                            {
                                // Cancelling here puts the token source in the cancelled state
                                // however the loop ended, so any fulfillment still running sees
                                // the cancellation.
                                this.Cancel("(finally block) - ");

                                // Due to the latent nature of collection operations, we can't just stop the collection process. Thus,
                                // we should *probably* track the fulfillment operations and wait for them to finish before wrapping
                                // up the request.
                                Trace($"waiting for {this._fulfillmentOperations.Count} fulfillment operations to be done");
                                // If any tracked task faulted or was canceled, WhenAll throws,
                                // Clear is skipped, and the outer catch logs the exception as an
                                // error.
                                await Task.WhenAll(this._fulfillmentOperations).ConfigureAwait(false);
                                Trace($"done waiting for {this._fulfillmentOperations.Count} fulfillment operations to be done");
                                this._fulfillmentOperations.Clear();
                            }
                        }

                        await PerformScheduledCollection().ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        this._log.Error(this.Header + "error fulfilling request: " + e.Message)
                            .Debug(e, this.Header + ".");
                    }

                    break;

                case CollectionReason.Event:
                    throw new NotImplementedException(this.Header + "this should not be called, as event-based collection has no definition as of yet.");

                case CollectionReason.Default:
                default:
                    throw new NotImplementedException($"{this.Header}there is no default or on-demand" +
                                                      $" mechanism defined within {nameof(this.FulfillRequest)}. On-demand" +
                                                      $" collection should be triggered through the {nameof(CollectionManager.CollectDatatypeAsync)} method.");
            }
        }

        /// <summary>
        /// The log is checked first because the later checks write their errors to it. A null log
        /// therefore throws without logging anything.
        /// </summary>
        private void ValidateOperationParams(CollectionRequest request, IDtpLog log, CancellationToken cancellationToken)
        {
            // Request (CollectionRequest logger is a subtype of DtpLog) is only available after the null checks
            if (log is null)
            {
                string message = Header + $"the log object can't be null.";
                throw new ArgumentException(message, nameof(log));
            }

            if (request is null)
            {
                string message = Header + $"the request object was null.";
                log.Error($"{nameof(this.ValidateOperationParams)}: {message}");
                throw new ArgumentException(message, nameof(request));
            }

            if (cancellationToken == default)
            {
                string message = Header + $"invalid default cancellation token.";
                log.Error($"{nameof(this.ValidateOperationParams)}: {message}");
                throw new ArgumentException(message, nameof(cancellationToken));
            }
        }

        /// <summary>
        /// The finalizer path only marks the object disposed and leaves managed members alone.
        /// </summary>
        ~CollectionOperation()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls return at once because of the _disposed flag. With disposing true, Cancel
        /// comes first so a running loop stops. The tracked tasks and the request task are then
        /// dropped without being awaited. The finally block disposes and nulls the token source
        /// even if those steps throw.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this._disposed)
            {
                return;
            }

            this._log?.Trace($"{this.Header}in {nameof(this.Dispose)}({disposing})");

            if (disposing)
            {
                // managed objects here
                try
                {
                    this.Cancel("(from Dispose)");
                    this._fulfillmentOperations?.Clear();
                    this._requestFulfillment = null;
                }
                finally
                {
                    this._log.Trace($"{this.Header}disposing CTS ({(this._tokenSource is null ? "" : "not ")}null)");
                    this._tokenSource?.Dispose();
                    this._log.Trace($"{this.Header}setting CTS to null");
                    this._tokenSource = null;
                }
            }

            // no unmanaged things to release
            this._disposed = true;
        }
    }
}
