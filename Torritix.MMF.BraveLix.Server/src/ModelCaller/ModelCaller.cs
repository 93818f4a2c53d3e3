using Torritix.ModelManagement.Framework.Exceptions;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.Constraints;
using Torritix.MMF.BraveLix.Server.Interfaces;
using Microsoft.Extensions.Logging;

namespace Torritix.MMF.BraveLix.Server.ModelCaller;

/// <summary>
/// Encapsulates all the actual logic around calling/working with a model.
/// </summary>
/// <typeparam name="TInterface">The supported Interface of the specific ML feature. Must impl <see cref="IModelInterface"/></typeparam>
/// <typeparam name="TInput">The input object used by the specific ML feature's Inference method. Must impl <see cref="IInput"/></typeparam>
/// <typeparam name="TOutput">The output object returned by the specific ML feature's Inference method. Must impl <see cref="IOutput"/></typeparam>
/// <typeparam name="TRequestIn">The data type that will be converted into <see cref="TInput"/>.</typeparam>
/// <typeparam name="TResponseOut">The data type that <see cref="TOutput"/> will be converted into.</typeparam>
public class ModelCaller<TInterface, TInput, TOutput, TRequestIn, TResponseOut> : IModelCaller<TRequestIn, TResponseOut>
	where TInterface : class, IModelInterface
	where TInput : class, IInput
	where TOutput : class, IOutput
	where TResponseOut : class
{
	private readonly IModelManagementSdk _sdk;
	private readonly InputConverter<TRequestIn, TInput> _inputConverter;
	private readonly IOutputConverter<TResponseOut, TOutput> _outputConverter;
	private TInterface? _model;
	private readonly ILogger<ModelCaller<TInterface, TInput, TOutput, TRequestIn, TResponseOut>>? _log;

	/// <summary>
	/// One slot so only one caller at a time can trigger the model load; all others wait for it and
	/// then reuse the cached instance.
	/// </summary>
	private readonly SemaphoreSlim _semaphore = new(1, 1);

	/// <summary>
	/// Creates a <see cref="ModelCaller{TInterface,TInput,TOutput,TRequestIn,TResponseOut}"/>
	/// </summary>
	/// <param name="sdk">Instance of IModelManagementSdk used to get Models in later calls.</param>
	/// <param name="inputConverter">Converts from TRequestIn to TInput</param>
	/// <param name="outputConverter">Converts from TOutput to TResponseOut</param>
	/// <param name="log">optional logger.</param>
	public ModelCaller(IModelManagementSdk sdk, InputConverter<TRequestIn, TInput> inputConverter, IOutputConverter<TResponseOut, TOutput> outputConverter,
		ILogger<ModelCaller<TInterface, TInput, TOutput, TRequestIn, TResponseOut>>? log = null)
	{
		_sdk = sdk;
		_inputConverter = inputConverter;
		_outputConverter = outputConverter;
		_log = log;
	}


	/// <summary>
	/// Call this to ensure the model is loaded, prior to calling it, as calling this is typically used so that if the
	/// model needs to be loaded, it does so in the HttpGet method and not the Post. This helps for a faster response from the service.
	/// </summary>
	/// <param name="ct">Cancellation.</param>
	/// <returns>The Model so it can be called/used.</returns>
	/// <exception cref="ModelNotFoundException"></exception>
	public async Task<TInterface> GetModelAsync(CancellationToken ct)
	{
		// Waiting happens before the try, so a cancelled wait throws without reaching the finally
		// and never releases a slot it did not take.
		await _semaphore.WaitAsync(ct);
		try
		{
			// The first successful result is cached for the life of this caller, so the SDK is
			// queried only until a model is held.
			_model ??= await _sdk.GetModelAsync<TInterface>(ct);
		}
		catch
		{
			var type = typeof(TInterface);
			_log?.LogWarning($"Unable to get model with interface {type.Name}");
			throw new ModelNotFoundException($"Unable to get model with interface {type.Name}");
		}
		finally
		{
			// Released in finally so a failed load cannot leave later callers blocked forever.
			_semaphore.Release();
		}

		return _model;
	}


	private async Task<TResponseOut> RunAsync(TRequestIn input, string? traceId = null, CancellationToken ct = default)
	{
		_log?.LogInformation($"TraceId: {traceId} - Starting RunAsync with input: {input}");
		// The output converter is shared across calls, so it is reset before each one to drop
		// state left by the previous call.
		_outputConverter.Reset();
		var model = await GetModelAsync(ct);
		var inputObj = _inputConverter.Invoke(input);
		// The loaded model is checked for run support only at call time; a model without IRunModel
		// is still loaded and cached before this throws.
		if (model is IRunModel<TInput, TOutput> runModel)
		{
			var output = await runModel.RunAsync(inputObj, traceId, ct);
			return _outputConverter.Convert(output);
		}

		throw new NotSupportedException($"TraceId: {traceId} - This model does not support running");
	}


	/// <summary>
	/// Call the model with the provided input.
	/// </summary>
	/// <param name="input">The input to use.</param>
	/// <param name="modelName">The name of the model to use. If null, fall back to the other RunAsync version</param>
	/// <param name="traceId">Optional traceId to track the call through the backend infrastructure.</param>
	/// <param name="ct">Cancellation.</param>
	/// <returns>The resulting concrete object configured in <see cref="TResponseOut"/></returns>
	/// <exception cref="NotSupportedException">If the derived class doesn't support running directly.</exception>
	public async Task<TResponseOut> RunAsync(TRequestIn input, string? modelName = null, string? traceId = null, CancellationToken ct = default)
	{
		// Only null takes the unconstrained path here; an empty string still builds a name
		// constraint, unlike StreamAsync, which also treats empty as absent.
		if (modelName is null)
		{
			return await RunAsync(input, traceId, ct);
		}

		// Reset here as well, because this path does not go through the private overload that
		// resets.
		_outputConverter.Reset();

		// Model name constraint is a list in case of multiple names, define an aggregated constraint
		// to ensure only a model instance with the specified name is used.
		var nameConstraint = ConstraintRegistry.ModelGroupNameConstraint.EqualTo(modelName)
			.Or(ConstraintRegistry.ModelAliasConstraint.Contains(modelName));

		// Required, so only a model instance satisfying the name constraint is used.
		var constraints = ConstraintSpec.Builder
			.AddRequiredConstraint(nameConstraint)
			.Build();

		var model = await GetModelAsync(ct);
		if (model is IRunModel<TInput, TOutput> runModel)
		{
			_log?.LogInformation($"TraceId: {traceId} - Running model with constraint: {modelName}");
			var output = await runModel.RunAsync(_inputConverter.Invoke(input), constraints, traceId, ct);
			return _outputConverter.Convert(output);
		}

		throw new NotSupportedException($"TraceId: {traceId} - This model does not support running");
	}



	/// <summary>
	/// Used whenever the derived class does support streaming.
	/// </summary>
	/// <param name="input">The input to use.</param>
	/// <param name="callback">An action to take when streaming results are retrieved.</param>
	/// <param name="traceId">Optional traceId to track the call through the backend infrastructure.</param>
	/// <param name="ct">Cancellation.</param>
	private async Task StreamAsync(TRequestIn input, Action<ModelStreamResult<TResponseOut>> callback, string? traceId = null, CancellationToken ct = default)
	{
		_outputConverter.Reset();
		var model = await GetModelAsync(ct);
		// Built before the support check, so output conversion happens inside the model's callback
		// and the caller only sees TResponseOut.
		var cb = InternalCallback(callback);

		if (model is IStreamModel<TInput, TOutput> streamModel)
		{
			await streamModel.StreamAsync(_inputConverter.Invoke(input), cb, traceId, ct);
			return;
		}

		throw new NotSupportedException($"TraceId: {traceId} - This model does not support streaming");
	}

	private Action<StreamResult<TOutput>> InternalCallback(Action<ModelStreamResult<TResponseOut>> callback)
	{
		return result =>
		{
			// An error takes priority over any output in the same result.
			if (result.Error != null)
			{
				callback(new ModelStreamResult<TResponseOut>(result.Error));
			}
			else if (!result.Completed && result.Output != null)
			{
				callback(new ModelStreamResult<TResponseOut>(_outputConverter.Convert(result.Output)));
			}
			else
			{
				// Anything else, including an incomplete result with neither error nor output, is
				// reported to the caller as completion.
				callback(new ModelStreamResult<TResponseOut>(true));
			}
		};
	}

	/// <summary>
	/// Call the model with the specified input.
	/// </summary>
	/// <param name="input">The input to use.</param>
	/// <param name="callback">An action to take when streaming results are retrieved.</param>
	/// <param name="modelName">The name of the model to use. If null/empty, fall back to the other StreamAsync version</param>
	/// <param name="traceId">Optional traceId to track the call through the backend infrastructure.</param>
	/// <param name="ct">Cancellation.</param>
	public async Task StreamAsync(TRequestIn input, Action<ModelStreamResult<TResponseOut>> callback, string? modelName = null,
		string? traceId = null, CancellationToken ct = default)
	{
		if (string.IsNullOrEmpty(modelName))
		{
			await StreamAsync(input, callback, traceId, ct);
			return;
		}

		// Reset here as well, because this path does not go through the private overload that
		// resets.
		_outputConverter.Reset();

		// Model name constraint is a list in case of multiple names, define an aggregated constraint
		// to ensure only a model instance with the specified name is used.
		var nameConstraint = ConstraintRegistry.ModelGroupNameConstraint.EqualTo(modelName)
			.Or(ConstraintRegistry.ModelAliasConstraint.Contains(modelName));

		var constraints = ConstraintSpec.Builder
			.AddRequiredConstraint(nameConstraint)
			.Build();

		var model = await GetModelAsync(ct);
		var cb = InternalCallback(callback);

		if (model is IStreamModel<TInput, TOutput> streamModel)
		{
			await streamModel.StreamAsync(_inputConverter.Invoke(input), cb, constraints, traceId, ct);
			return;
		}

		throw new NotSupportedException($"TraceId: {traceId} - This model does not support streaming");
	}

	/// <summary>
	/// Query the model for the provided modelName, which typically comes from the prompt requests.
	/// </summary>
	/// <param name="modelName">The model name to check support for.</param>
	/// <param name="ct">Cancellation</param>
	/// <returns>If its supported or not.</returns>
	public async Task<bool> IsModelNameSupportedAsync(string modelName, CancellationToken ct)
	{
		// A load failure surfaces as ModelNotFoundException rather than a false result.
		var model = await GetModelAsync(ct);
		if (model is null)
		{
			return false;
		}
		var nameValues = await model.GetConstraintValuesAsync(ConstraintRegistry.ModelGroupNameConstraint.Id, ct);
		var aliasValues = await model.GetConstraintValuesAsync(ConstraintRegistry.ModelAliasConstraint.Id, ct);
		// NotSupportedValue entries are dropped before GetValue<string>, and the match ignores
		// case, so "ModelA" matches a stored "modela" among group names or aliases.
		return nameValues.Concat(aliasValues).Where(item => item is not NotSupportedValue).Select(item => item.GetValue<string>())
			.Any(stringVal => stringVal.Equals(modelName, StringComparison.OrdinalIgnoreCase));
	}
}
