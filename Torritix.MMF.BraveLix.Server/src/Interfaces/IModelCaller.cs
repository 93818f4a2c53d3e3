using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.MMF.BraveLix.Server.ModelCaller;

namespace Torritix.MMF.BraveLix.Server.Interfaces
{
    /// <summary>
    /// TResponseOut is the per-call result, a reference type.
    /// </summary>
    public interface IModelCaller<TRequestIn, TResponseOut> 
    where TResponseOut : class
    {
        /// <summary>
        /// Calls the respective model based on the modelName provided. If modelName is not provided default model will be selected.
        /// </summary>
        /// <param name="input">The input for the model </param>
        /// <param name="modelName">
        /// Defined a Models Name in configuration "Models" -> "Name" : ("ImageGenerationModel")
        /// If modelName is null or not found in the configuration, returns the first model in the list "Models.FirstOrDefault()" 
        /// </param>
        /// <param name="traceId">Correlation Id for the request.Value of "CorId" property from Request Headers</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns></returns>
        Task<TResponseOut> RunAsync(TRequestIn input, String? modelName = default, String? traceId = default, CancellationToken ct = default);


        /// <summary>
        /// Streams the respective model such as translation and inference depends on modelName. If modelName is not provided default model will be selected.
        /// </summary>
        /// <param name="input">The input for the Model </param>
        /// <param name="func">Callback function for model</param>
        /// <param name="modelName">
        /// Name of the model.Defined in Appsettings Models > Translation(ModelManagementCapability.Translation)
        /// "Models": [
        ///    {
        ///        "Name" : "Translation",
        ///        "Description" : "Phi-3.5 - mini asynchronous generator for Caption translation.",
        ///        "Capability": "ModelManagementCapability.Translation",
        ///        "Type" : "CPU",
        ///        "BackupOf" : ""
        ///     }]
        ///  </param>
        /// <param name="traceId">Correlation Id for the request. Value of "CorId" property from Request Headers</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns></returns>
        Task StreamAsync(TRequestIn input, Action<ModelStreamResult<TResponseOut>> func, String? modelName = default, String? traceId = default, CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines if the model name is supported by calling the configuration and capability discovery services
        /// </summary>
        /// <param name="modelName">model to check</param>
        /// <returns>true if supported; otherwise false</returns>
        Task<bool> IsModelNameSupportedAsync(String modelName, CancellationToken ct);
    }
}
