using Torritix.ModelManagement.Framework.CapabilityContracts.TextToText;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.MMF.BraveLix.Server.Mocks
{
	/// <summary>
	/// TextToText
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class TextToText : ITextToText, IStreamModel<TextToTextInput, TextToTextOutput>
	{
		#region IRunModel

		/// <summary>
		/// GetSupportedConstraintsAsync
		/// </summary>
		/// <param name="ct"></param>
		/// <returns></returns>
		public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
		{
			// Advertises only the model-group-name constraint, the same one the embedding model
			// reports.
			return new ValueTask<IReadOnlyList<ConstraintId>>([ConstraintRegistry.ModelGroupNameConstraint.Id]);
		}

		/// <summary>
		/// GetConstraintValuesAsync
		/// </summary>
		/// <param name="id"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
		{
			// Returns the same three names for any id. Each value gets a fresh PluginId on every
			// call, so plugin ids never repeat between calls.
			return new ValueTask<IReadOnlyList<IConstraintValue>>([
			ConstraintValue.Create(PluginId.FromNewGuid(), "phi3.5"),
				 ConstraintValue.Create(PluginId.FromNewGuid(), "qwen2.5"),
				 ConstraintValue.Create(PluginId.FromNewGuid(), "qwen2")
				]);
		}

		/// <summary>
		/// RunAsync
		/// </summary>
		/// <param name="inputs"></param>
		/// <param name="traceId"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		public Task<TextToTextOutput> RunAsync(TextToTextInput inputs, string traceId, CancellationToken ct)
		{
			// The reply is fixed; inputs, traceId and ct are not read, so a null input still gets
			// this answer.
			return Task.FromResult(new TextToTextOutput(new Chat($"hello. this is torritix.", Role.Assistant)));
		}

		/// <summary>
		/// RunAsync
		/// </summary>
		/// <param name="inputs"></param>
		/// <param name="constraints"></param>
		/// <param name="traceId"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		public Task<TextToTextOutput> RunAsync(TextToTextInput inputs, ConstraintSpec constraints, string traceId, CancellationToken ct)
		{
			return Task.FromResult(new TextToTextOutput(new Chat($"hello. this is torritix.", Role.Assistant)));
		}

		/// <summary>
		/// StreamAsync
		/// </summary>
		/// <param name="inputs"></param>
		/// <param name="callback"></param>
		/// <param name="traceId"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		public Task StreamAsync(TextToTextInput inputs, Action<StreamResult<TextToTextOutput>> callback, string traceId, CancellationToken ct)
		{
			// Builds five text pieces followed by an empty end marker. The pieces carry no spaces,
			// so joining them gives "hellothis istorritixsoftwareproduct".
			List<StreamResult<TextToTextOutput>> list = [];
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"hello", Role.Assistant)), null, false));
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"this is", Role.Assistant)), null, false));
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"torritix", Role.Assistant)), null, false));
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"software", Role.Assistant)), null, false));
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"product", Role.Assistant)), null, false));
			// The marker must stay last: it is the only item with isComplete true, and consumers
			// that stop on completion would lose any piece after it.
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat(string.Empty, Role.Assistant)), null, true));

			foreach (var item in list)
			{
				// Callbacks run synchronously on the calling thread before the method returns. A
				// null callback means nothing is delivered, yet the call still succeeds.
				callback?.Invoke(item);
			}
			// The task is already complete, so awaiting it resumes only after all six callbacks
			// have run. Cancellation is never checked.
			return Task.CompletedTask;
		}

		/// <summary>
		/// StreamAsync
		/// </summary>
		/// <param name="inputs"></param>
		/// <param name="callback"></param>
		/// <param name="constraints"></param>
		/// <param name="traceId"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		public Task StreamAsync(TextToTextInput inputs, Action<StreamResult<TextToTextOutput>> callback, ConstraintSpec constraints, string traceId, CancellationToken ct)
		{
			// Same six-item sequence as the overload without constraints; constraints are not
			// read.
			List<StreamResult<TextToTextOutput>> list = [];
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"hello", Role.Assistant)), null, false));
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"this is", Role.Assistant)), null, false));
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"torritix", Role.Assistant)), null, false));
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"software", Role.Assistant)), null, false));
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat($"product", Role.Assistant)), null, false));
			list.Add(new StreamResult<TextToTextOutput>(new TextToTextOutput(new Chat(string.Empty, Role.Assistant)), null, true));

			foreach (var item in list)
			{
				callback?.Invoke(item);
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// StreamAsync
		/// </summary>
		/// <param name="inputs"></param>
		/// <param name="callback"></param>
		/// <param name="traceId"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		public Task StreamAsync(TextToTextInput inputs, Func<StreamResult<TextToTextOutput>, Task> callback, string traceId, CancellationToken ct)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// StreamAsync
		/// </summary>
		/// <param name="inputs"></param>
		/// <param name="callback"></param>
		/// <param name="constraints"></param>
		/// <param name="traceId"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		public Task StreamAsync(TextToTextInput inputs, Func<StreamResult<TextToTextOutput>, Task> callback, ConstraintSpec constraints, string traceId, CancellationToken ct)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// LoadModelAsync
		/// </summary>
		/// <param name="ct"></param>
		/// <returns></returns>
		/// <exception cref="NotImplementedException"></exception>
		public ValueTask LoadModelAsync(CancellationToken ct)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// LoadModelAsync
		/// </summary>
		/// <param name="constraints"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		/// <exception cref="NotImplementedException"></exception>
		public ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// IsLoadedAsync
		/// </summary>
		/// <param name="ct"></param>
		/// <returns></returns>
		/// <exception cref="NotImplementedException"></exception>
		public ValueTask<bool> IsLoadedAsync(CancellationToken ct)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// IsLoadedAsync
		/// </summary>
		/// <param name="constraints"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		/// <exception cref="NotImplementedException"></exception>
		public ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// GetSupportedConstraintsByPluginIdAsync
		/// </summary>
		/// <param name="pluginId"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct)
		{
			// Each call makes a new ConstraintId, so ids from two calls never compare equal.
			return ValueTask.FromResult<IReadOnlyList<ConstraintId>>([ConstraintId.New()]);
		}

		/// <summary>
		/// GetConstraintValueByPluginIdAsync
		/// </summary>
		/// <param name="pluginId"></param>
		/// <param name="id"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		public ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
		{
			return new ValueTask<IConstraintValue>(ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), $"ITextToText"));
		}
		#endregion
		/// <summary>
		/// ModelDescriptor
		/// </summary>
		/// <exception cref="NotSupportedException"></exception>
		public ModelDescriptor ModelDescriptor
		{
			// Any read throws, so code that reads every property of the model fails here.
			get { throw new NotSupportedException("ModelDescriptor is not available in this mock."); }
		}

		#region IDispose
		private bool disposedValue;

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// Repeated Dispose calls are no-ops; no resources are held.
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			// Do not change this code. Put clean-up code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
