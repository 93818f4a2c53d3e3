using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common.DTO;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Interfaces
{
    /// <summary>
    /// Asks the Data Uploader service where a payload of a schema goes.
    /// </summary>
    public interface IDataUploaderProxy
    {
        Task<EndPointInfo> LoadEndPointAsync(DeviceProfile deviceProfile, MessageBase message, ClientConfiguration clientConfiguration, ApplicationProfile applicationProfile, EventProfile eventProfile, long payloadSizeInBytes, string correlationId);
    }
}
