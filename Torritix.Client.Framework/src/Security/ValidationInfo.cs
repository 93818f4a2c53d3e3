using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    internal sealed class ValidationInfo : IValidationInfo
    {
        public ValidationInfo(IEnumerable<ICertInfo> certs)
        {
            Certs = certs;
        }

        public IEnumerable<ICertInfo> Certs { get; }
    }
}
