using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// A certificate store kept in a file of its own, named after the store, in the company's folder
    /// of the machine's common application data. It is held open, for reading or also for writing as
    /// its open flags say, until it is disposed.
    /// </summary>
    internal sealed class FileCertificateStore : ICertificateStore, IDisposable
    {
        private FileStream _file;

        public FileCertificateStore(CertificateStoreSettings settings)
        {
            string directory = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix", "CertificateStores");
            FilePath = Path.Combine(directory, settings.Name + ".p7b");

            bool writable = (settings.OpenFlags & (OpenFlags.ReadWrite | OpenFlags.MaxAllowed)) != 0;
            bool existingOnly = settings.OpenFlags.HasFlag(OpenFlags.OpenExistingOnly);
            if (writable && !existingOnly)
            {
                Directory.CreateDirectory(directory);
            }

            _file = new FileStream(FilePath,
                writable && !existingOnly ? FileMode.OpenOrCreate : FileMode.Open,
                writable ? FileAccess.ReadWrite : FileAccess.Read,
                FileShare.ReadWrite);
        }

        public string FilePath { get; }

        public void Dispose()
        {
            _file?.Dispose();
            _file = null;
        }
    }
}
