using Torritix.ModelManagement.Framework.CapabilityContracts.TextEmbedding;
using Torritix.MMF.BraveLix.Server.Infrastructure.Options;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Microsoft.Extensions.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.MMF.BraveLix.Server.Mocks
{
	/// <summary>
	/// TextEmbedding class
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class TextEmbedding : ITextEmbedding
	{
		/// <summary>
		/// Null when configuration has no entry for this interface; then every failure switch below
		/// stays off.
		/// </summary>
		public Model? _modelMock;
		/// <summary>
		/// TextEmbedding
		/// </summary>
		/// <param name="config"></param>
		public TextEmbedding(IConfiguration config)
		{
			// Matches entries whose Interface equals the namespace-qualified name of
			// ITextEmbedding, as Type.ToString() gives it, and keeps only the first.
			_modelMock = MMFSdkOptions.GetSdkModelsArray(config).FirstOrDefault(x => x.Interface == typeof(ITextEmbedding).ToString());
		}
		#region IRunModel

		/// <summary>
		/// GetSupportedConstraintsAsync
		/// </summary>
		/// <param name="ct"></param>
		/// <returns></returns>
		/// <exception cref="Exception"></exception>
		public ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
		{
			// The match on both the method name and the literal "Exception" is exact and
			// case-sensitive; any other Returns value yields the normal result.
			if (_modelMock?.MethodName == nameof(GetSupportedConstraintsAsync).ToString() && _modelMock.Returns == "Exception")
			{
				throw new Exception("An Exception was thrown in GetSupportedConstraintsAsync");
			}
			return new ValueTask<IReadOnlyList<ConstraintId>>([ConstraintRegistry.ModelGroupNameConstraint.Id]);
		}

		/// <summary>
		/// GetConstraintValuesAsync
		/// </summary>
		/// <param name="id"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		/// <exception cref="KeyNotFoundException"></exception>
		public ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
		{
			// Configured failure fires only for a constraint id other than the model-group-name
			// id; that id always gets the value list.
			if (_modelMock != null && _modelMock.MethodName == nameof(GetConstraintValuesAsync).ToString() && id != ConstraintRegistry.ModelGroupNameConstraint.Id && _modelMock.Returns == "Exception")
			{
				throw new KeyNotFoundException($"ConstraintId '{id}' is not supported.");
			}
			return new ValueTask<IReadOnlyList<IConstraintValue>>([ConstraintValue.Create(PluginId.FromNewGuid(), typeof(string), "nomic-embed-text-v1.5")]);
		}

		/// <summary>
		/// RunAsync
		/// </summary>
		/// <param name="inputs"></param>
		/// <param name="traceId"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		/// <exception cref="InvalidOperationException"></exception>
		/// <exception cref="InvalidDataException"></exception>
		public Task<TextEmbeddingOutput> RunAsync(TextEmbeddingInput inputs, string traceId, CancellationToken ct)
		{
			// Both RunAsync overloads share one name, so a single entry arms both. Without that
			// entry, null input falls through to InvalidDataException instead.
			if (_modelMock != null && _modelMock.MethodName == nameof(RunAsync).ToString() && _modelMock.Returns == "Exception" && inputs == null)
			{
				throw new InvalidOperationException("Input cannot be null");
			};
			var prefixes = new[] { "search_document:", "search_query:", "clustering:", "classification:" };
			// Every text needs a known prefix, compared ignoring case: "Search_Query: hi" passes,
			// "search_query hi" fails. An empty Texts list passes, since All over no items is
			// true.
			if (inputs != null && inputs.Texts.All(txt => prefixes.Any(prefix => txt.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))))
			{
				// Returns one vector holding a single 0f, whatever the number of texts, so three
				// texts still give one vector of length 1.
				return Task.FromResult(new TextEmbeddingOutput(new float[][] { [default] }));
			}
			throw new InvalidDataException("Invalid prefix");
		}

		/// <summary>
		/// RunAsync
		/// </summary>
		/// <param name="inputs"></param>
		/// <param name="constraints"></param>
		/// <param name="traceId"></param>
		/// <param name="ct"></param>
		/// <returns></returns>
		/// <exception cref="InvalidOperationException"></exception>
		/// <exception cref="InvalidDataException"></exception>
		public Task<TextEmbeddingOutput> RunAsync(TextEmbeddingInput inputs, ConstraintSpec constraints, string traceId, CancellationToken ct)
		{
			if (_modelMock != null && _modelMock.MethodName == nameof(RunAsync).ToString() && _modelMock.Returns == "Exception" && inputs == null)
			{
                throw new InvalidOperationException("Input cannot be null");
			};
			var prefixes = new[] { "search_document:", "search_query:", "clustering:", "classification:" };
			if (inputs != null && inputs.Texts.All(txt => prefixes.Any(prefix => txt.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))))
			{
				return Task.FromResult(new TextEmbeddingOutput(new float[][] { [default] }));
			}
			throw new InvalidDataException("Invalid prefix");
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
			// Repeated Dispose calls are no-ops; only the flag changes.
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
