using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Creates the model callers through which the controllers run a capability of a model.
/// </summary>
public interface IModelCallerFactory
{
    IModelCaller<TRequestIn, TResponseOut> CreateModelCaller<TInterface, TInput, TOutput, TRequestIn, TResponseOut>(InputConverter<TRequestIn, TInput> inputConverter, OutputConverter<TResponseOut, TOutput> outputConverter)
        where TInterface : class, IModelInterface
        where TInput : class, IInput
        where TOutput : class, IOutput
        where TResponseOut : class;

    IModelCaller<TRequestIn, TResponseOut> CreateModelCaller<TInterface, TInput, TOutput, TRequestIn, TResponseOut>(InputConverter<TRequestIn, TInput> inputConverter, IOutputConverter<TResponseOut, TOutput> outputConverter)
        where TInterface : class, IModelInterface
        where TInput : class, IInput
        where TOutput : class, IOutput
        where TResponseOut : class;
}
