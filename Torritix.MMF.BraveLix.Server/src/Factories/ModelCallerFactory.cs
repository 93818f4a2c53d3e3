using Torritix.MMF.BraveLix.Server.Interfaces;
using Torritix.MMF.BraveLix.Server.ModelCaller;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.MMF.BraveLix.Server.Factories
{
    /// <summary>
    /// Wraps the SDK in typed callers that convert requests into model inputs and model outputs
    /// back into responses.
    /// </summary>
    public class ModelCallerFactory : IModelCallerFactory
    {
        private readonly IModelManagementSdk _mmSdk;
        public ModelCallerFactory(IModelManagementSdk mmSdk)
        {
            ArgumentNullException.ThrowIfNull(mmSdk);
            _mmSdk = mmSdk;
        }

        /// <summary>
        /// Buld the model caller.
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <typeparam name="TInput"></typeparam>
        /// <typeparam name="TOutput"></typeparam>
        /// <typeparam name="TRequestIn"></typeparam>
        /// <typeparam name="TResponseOut"></typeparam>
        /// <param name="inputConverter">A function to convert the incoming request body into an object expected for inference.</param>
        /// <param name="outputConverter">A function to convert the output object into an object specific to the input type.</param>
        /// <returns></returns>
        public IModelCaller<TRequestIn, TResponseOut> CreateModelCaller<TInterface, TInput, TOutput, TRequestIn, TResponseOut>(InputConverter<TRequestIn, TInput> inputConverter, OutputConverter<TResponseOut, TOutput> outputConverter)
            where TInterface : class, IModelInterface
            where TInput : class,                    IInput
            where TOutput : class,                   IOutput
            where TResponseOut : class
        {
            // The delegate is adapted into an IOutputConverter so both overloads build the same
            // ModelCaller type.
            var modelCaller = new ModelCaller<TInterface, TInput, TOutput, TRequestIn, TResponseOut>(_mmSdk, inputConverter, new Interfaces.DelegateOutputConverter<TResponseOut, TOutput>(outputConverter));

            return modelCaller;
        }

        /// <summary>
        /// Buld the model caller.
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <typeparam name="TInput"></typeparam>
        /// <typeparam name="TOutput"></typeparam>
        /// <typeparam name="TRequestIn"></typeparam>
        /// <typeparam name="TResponseOut"></typeparam>
        /// <param name="inputConverter">A function to convert the incoming request body into an object expected for inference.</param>
        /// <param name="outputConverter">A function to convert the output object into an object specific to the input type.</param>
        /// <returns></returns>
        IModelCaller<TRequestIn, TResponseOut> IModelCallerFactory.CreateModelCaller<TInterface, TInput, TOutput, TRequestIn, TResponseOut>(InputConverter<TRequestIn, TInput> inputConverter, IOutputConverter<TResponseOut, TOutput> outputConverter)
        {
            // Explicit implementation: reachable only through IModelCallerFactory, and it takes a
            // ready-made converter instead of a delegate.
            var modelCaller = new ModelCaller<TInterface, TInput, TOutput, TRequestIn, TResponseOut>(_mmSdk, inputConverter, outputConverter);

            return modelCaller;
        }
    }
}
