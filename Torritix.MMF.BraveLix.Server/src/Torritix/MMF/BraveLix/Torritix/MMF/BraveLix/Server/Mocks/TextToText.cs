/*
 * Stands in for a text-to-text model that can also stream. Both RunAsync overloads return an
 * assistant chat with empty text and ignore input and constraints. Only the StreamAsync overload
 * taking an Action callback and no constraints produces data: it calls the callback synchronously
 * for six prepared results, the last flagged as the end of the stream, before returning an already
 * completed task. The other three StreamAsync overloads return at once without calling their
 * callback, so a consumer waiting for the end flag through them never sees it. Loading and
 * descriptor access throw.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Microsoft.Extensions.Logging;

namespace Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks
{
    /// <summary>
    /// A mock implementation of ITextToText that returns an empty reply
    /// and streams a fixed set of messages.
    /// </summary>
    public class TextToText : ITextToText, IStreamModel<TextToTextInput, TextToTextOutput>
    {
        public void Dispose()
        {
            // Nothing to dispose in this mock implementation
        }

        public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
        {
            // One supported constraint, the model group name id.
            return new ValueTask<IReadOnlyList<ConstraintId>>(new[] { ConstraintRegistry.ModelGroupNameConstraint.Id });
        }

        public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
        {
            // Ignores id and returns one ITextToText-tagged value with a fresh GUID-based plugin
            // id on each call.
            return new ValueTask<IReadOnlyList<IConstraintValue>>(new[] {
                ConstraintValue.Create(PluginId.FromNewGuid(),typeof(string), nameof(ITextToText))
                });
        }

        public Task<TextToTextOutput> RunAsync(TextToTextInput inputs, CancellationToken ct)
        {
            // The reply carries Role.Assistant and empty content, whatever the inputs.
            return Task.FromResult(new TextToTextOutput(new Chat(string.Empty, Role.Assistant)));
        }

        public Task<TextToTextOutput> RunAsync(TextToTextInput inputs, ConstraintSpec constraints, CancellationToken ct)
        {
            // Same reply as the overload above; constraints are not read.
            return Task.FromResult(new TextToTextOutput(new Chat(string.Empty, Role.Assistant)));
        }

        public Task StreamAsync(TextToTextInput inputs, Action<StreamResult<TextToTextOutput>> callback, CancellationToken ct)
        {
            // Simulate a fake stream: emit several chunks, then a completion sentinel.
     
            var results = new List<StreamResult<TextToTextOutput>>();
            // Five content chunks in fixed order, each with a null second argument and the end
            // flag false; every chunk uses Role.User, unlike the assistant role from RunAsync.
            results.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat("initial message", Role.User)), null, false));
            results.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat("1st message", Role.User)), null, false));
            results.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat("2nd message", Role.User)), null, false));
            results.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat("3rd message", Role.User)), null, false));
            results.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat("4th message", Role.User)), null, false));
            // Closing sentinel: empty text with the end flag true, so a consumer that stops on
            // that flag reads exactly five messages first.
            results.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat(string.Empty, Role.User)), null, true));

            // Delivery runs synchronously on the caller's thread, and ct is never checked, so all
            // six results are sent even after cancellation.
            for (int i =0;i< results.Count;i++)
            {
                // A null callback is skipped, giving a completed stream with no output rather than
                // a NullReferenceException.
                callback?.Invoke(results[i]);
            }
                // Every callback has already run by the time this completed task is returned, so
                // awaiting it adds no delay.
                return Task.CompletedTask;
        }

        public Task StreamAsync(TextToTextInput inputs, Action<StreamResult<TextToTextOutput>> callback, ConstraintSpec constraints, CancellationToken ct)
        {
            // Completes immediately without invoking callback, so no chunks and no end sentinel
            // reach the caller.
            return Task.CompletedTask;
        }

        public Task StreamAsync(TextToTextInput inputs, Func<StreamResult<TextToTextOutput>, Task> callback, CancellationToken ct)
        {
            // The async-callback overloads also complete without invoking callback; neither
            // replays the six results.
            return Task.CompletedTask;
        }

        public Task StreamAsync(TextToTextInput inputs, Func<StreamResult<TextToTextOutput>, Task> callback, ConstraintSpec constraints, CancellationToken ct)
        {
            return Task.CompletedTask;
        }

        public ValueTask LoadModelAsync(CancellationToken ct)
        {
            // Loading and load-state queries throw NotImplementedException.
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
            // Ignores pluginId and builds a new ConstraintId per call.
            return ValueTask.FromResult<IReadOnlyList<ConstraintId>>(new[] { ConstraintId.New() });
        }

        public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
        {
            // Returns an ITextToText-tagged value regardless of pluginId or id.
            return new ValueTask<IConstraintValue>(
                ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), nameof(ITextToText))
                );
        }

        /// <summary>
        /// Any read of this property throws NotSupportedException.
        /// </summary>
        public ModelDescriptor ModelDescriptor => throw new NotSupportedException("ModelDescriptor is not available in this mock.");
    }
}
