/*
 * Implements the text-to-text-with-tools contract with fixed, hard-coded answers instead of
 * running a model. Constraint queries return the model group name constraint and three fixed model
 * names. Both run overloads check that no system message comes after the first user message, then
 * return one fixed assistant reply. The action-based streaming overloads push five fixed text
 * chunks and then an empty item flagged as final. No state is shared between calls apart from the
 * dispose flag, so the methods can be called in any order.
 */
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToTextWithTools;
using Torritix.ModelManagement.Framework.Exceptions;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using DotNext.Threading;
using DotNext;
using NAudio.Wave;
using Serilog;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Torritix.MMF.BraveLix.Server.Mocks
{
    /// <summary>
    /// Keeps this class out of code coverage reports.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TextToTextWithTools : ITextToTextWithTools
    {
        /// <summary>
        /// Read only by Dispose(bool), which guards on it so that a second dispose call does
        /// nothing.
        /// </summary>
        private bool disposedValue;

        public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
        {
            // Builds a new one-element read-only list on each call, holding only the model group
            // name constraint id.
            return new ValueTask<IReadOnlyList<ConstraintId>>(new ReadOnlyCollection<ConstraintId>(new[] { ConstraintRegistry.ModelGroupNameConstraint.Id }));
        }

        public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
        {
            // The id argument is ignored. Each value gets a fresh PluginId from a new GUID, so two
            // calls return values with different plugin ids.
            return new ValueTask<IReadOnlyList<IConstraintValue>>(new ReadOnlyCollection<IConstraintValue>(new[] {
                ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), "phi3.5"),
                ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), "qwen2.5"),
                ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), "qwen2")
            }));
        }

        public Task<TextToTextWithToolsOutput> RunAsync(TextToTextWithToolsInput inputs, string traceId, CancellationToken ct)
        {
            // Cancellation is checked once, before validation. A token that is already cancelled
            // yields a cancelled task rather than a thrown exception.
            if (ct.IsCancellationRequested)
            {
                return Task.FromCanceled<TextToTextWithToolsOutput>(ct);
            }

            // Validate input
            int lastSystemChatIndex = Array.FindLastIndex(inputs.History, chat => chat.Role == Role.System);
            // Example: history [System, User, System] gives lastSystem 2 and firstUser 1, and 2 >
            // 1 throws. With no user message, firstUser is -1, so any system message throws.
            // Histories with no system message, including an empty one, give -1 > -1 and pass.
            int firstUserChatIndex = Array.FindIndex(inputs.History, chat => chat.Role == Role.User);
            if (lastSystemChatIndex > firstUserChatIndex)
            {
                // Thrown directly from this non-async method, so the caller sees the exception at
                // the call itself, before it can await anything.
                throw new InvalidInputException(
                    "Invalid chat messages. System messages should precede User messages.");
            }

            // The reply text is the same whatever the input history holds.
            return Task.FromResult(new TextToTextWithToolsOutput(new Chat("hello. this is torritix. booty isinstance(", Role.Assistant)));
        }

        public Task<TextToTextWithToolsOutput> RunAsync(TextToTextWithToolsInput inputs, ConstraintSpec constraints, string traceId, CancellationToken ct)
        {
            if (ct.IsCancellationRequested)
            {
                return Task.FromCanceled<TextToTextWithToolsOutput>(ct);
            }

            // Validate input
            int lastSystemChatIndex = Array.FindLastIndex(inputs.History, chat => chat.Role == Role.System);
            int firstUserChatIndex = Array.FindIndex(inputs.History, chat => chat.Role == Role.User);
            if (lastSystemChatIndex > firstUserChatIndex)
            {
                // Unlike the other RunAsync overload, this one throws ArgumentException. The
                // constraints and traceId arguments are not used.
                throw new ArgumentException("Invalid chat. System messages should precede User messages.");
            }

            return Task.FromResult(new TextToTextWithToolsOutput(new Chat("hello. this is torritix. booty isinstance(", Role.Assistant)));
        }

        public Task StreamAsync(TextToTextWithToolsInput inputs, Action<StreamResult<TextToTextWithToolsOutput>> callback, string traceId, CancellationToken ct)
        {
            // The last item is built directly, with a null second argument and the final flag set
            // to true, so the stream ends with empty assistant text.
            var items = new List<StreamResult<TextToTextWithToolsOutput>>
            {
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("hello",Role.Assistant))),
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("this is",Role.Assistant))),
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("torritix",Role.Assistant))),
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("software",Role.Assistant))),
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("product",Role.Assistant))),
                new StreamResult<TextToTextWithToolsOutput>(new TextToTextWithToolsOutput(new Chat(string.Empty,Role.Assistant)), null, true),
            };

            foreach (var item in items)
            {
                // The callback runs synchronously on the caller's thread. A null callback skips
                // delivery, but the loop still runs. Cancellation is checked only after each
                // delivery, so even an already-cancelled token still lets "hello" through before
                // the cancelled task is returned.
                callback?.Invoke(item);

                // Cooperate with the infra: don't block experience if downstream wants to stop now
                if (ct.IsCancellationRequested)
                {
                    return Task.FromCanceled(ct);
                }
            }
            // Reached only after all six items have been delivered with no cancellation seen.
            return Task.CompletedTask;
        }

        public Task StreamAsync(TextToTextWithToolsInput inputs, Action<StreamResult<TextToTextWithToolsOutput>> callback, ConstraintSpec constraints,
            string traceId, CancellationToken ct)
        {
            var items = new List<StreamResult<TextToTextWithToolsOutput>>
            {
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("hello",Role.Assistant))),
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("this is",Role.Assistant))),
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("torritix",Role.Assistant))),
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("software",Role.Assistant))),
                StreamResult.Next(new TextToTextWithToolsOutput(new Chat("product",Role.Assistant))),
                new StreamResult<TextToTextWithToolsOutput>(new TextToTextWithToolsOutput(new Chat(string.Empty,Role.Assistant)), null, true),
            };

            foreach (var item in items)
            {
                // Same delivery order and cancellation rule as the overload without constraints.
                // The constraints argument is not used.
                callback?.Invoke(item);

                // Cooperate with the infra: don't block experience if downstream wants to stop now
                if (ct.IsCancellationRequested)
                {
                    return Task.FromCanceled(ct);
                }
            }
            return Task.CompletedTask;
        }


        public Task StreamAsync(TextToTextWithToolsInput inputs, Func<StreamResult<TextToTextWithToolsOutput>, Task> callback, 
            string traceId, CancellationToken ct)
        {
            return Task.CompletedTask;
        }

        public Task StreamAsync(TextToTextWithToolsInput inputs, Func<StreamResult<TextToTextWithToolsOutput>, Task> callback, ConstraintSpec constraints, 
            string traceId, CancellationToken ct)
        {
            return Task.CompletedTask;
        }


        public ValueTask LoadModelAsync(CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public ValueTask<bool> IsLoadedAsync(CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            throw new NotImplementedException();
        }

        public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct)
        {
            // The pluginId argument is ignored. The single id comes from ConstraintId.New(), so it
            // differs on every call.
            return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new ReadOnlyCollection<ConstraintId>(new[]
                {
                    ConstraintId.New()
                }));
        }

        public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
        {
            // Ignores both pluginId and id, and always returns a string value under a freshly
            // generated plugin id.
            return new ValueTask<IConstraintValue>(ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), "ITextToText"));
        }

        public ModelDescriptor ModelDescriptor
        {
            get
            {
                // Any read of this property throws, so callers must not touch it on this class.
                throw new NotSupportedException("ModelDescriptor is not available in this mock.");
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Follows the standard dispose pattern. Dispose(true) sets the flag, and
            // SuppressFinalize stops a finalizer from running later for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
