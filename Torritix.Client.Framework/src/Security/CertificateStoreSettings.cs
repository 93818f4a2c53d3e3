using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Which certificate store to open, and how.
    /// </summary>
    public class CertificateStoreSettings
    {
        /// <summary>
        /// The machine's certificate store of that name, opened for reading.
        /// </summary>
        public CertificateStoreSettings(string name)
            : this(name, StoreType.WindowsCertificateStore, OpenFlags.ReadOnly)
        {
        }

        public CertificateStoreSettings(string name, StoreType storeType, OpenFlags openFlags)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            Name = name;
            StoreType = storeType;
            OpenFlags = openFlags;
        }

        public string Name { get; }

        public StoreType StoreType { get; }

        public OpenFlags OpenFlags { get; }
    }
}
