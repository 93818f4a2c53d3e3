/*
 * Contract for the server error a communication provider exposes through its ResponseError
 * property, holding the HTTP status, a numeric internal code, a description and the raw error
 * bytes.
 */
using System.Net;
using System.IO;

namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    public interface IServerResponse
    {
        HttpStatusCode StatusCode { get; set; }

        long InternalError { get; set;}

        string Description { get; set; }
        
        MemoryStream RawErrorData { get; set; }

    }
}
