using Newtonsoft.Json;

namespace Torritix.MMF.BraveLix.Server.Interfaces;

/// <summary>
/// Writes the body of a bad request answer.
/// </summary>
public interface IBadRequestFormatter
{
    bool IsApplicable(string route);

    Task<string> FormatAsBadRequestJsonAsync(string message, string param = "", string code = "");

    Task<string> FormatAsBadRequestJsonAsync(object contextValue, JsonSerializerSettings settings);
}
