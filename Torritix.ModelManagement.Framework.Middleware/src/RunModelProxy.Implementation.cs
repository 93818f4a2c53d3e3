using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Middleware;

public partial class RunModelProxy<TInput, TOutput> where TInput : class, IInput where TOutput : class, IOutput
{
    private partial class Implementation
    {
        /// <summary>
        /// The model that each call goes to, and its descriptor, read once when the proxy is built.
        /// </summary>
        public Implementation(IModel model, ModelDescriptor modelDescriptor)
        {
            _model = model;
            ModelDescriptor = modelDescriptor;
        }
    }
}
