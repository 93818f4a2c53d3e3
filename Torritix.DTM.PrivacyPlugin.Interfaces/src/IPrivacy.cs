using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;

namespace Torritix.DTM.PrivacyPlugin.Interfaces
{
    /// <summary>
    /// The privacy plugin, published for the transmission manager: it anonymizes the personal data
    /// of a transmission data unit before the unit is queued.
    /// </summary>
    public interface IPrivacy : IAgentPlugin
    {
        Task<TransmissionDataUnit> AnonymizeAsync(TransmissionDataUnit transmissionDataUnit);
    }
}
