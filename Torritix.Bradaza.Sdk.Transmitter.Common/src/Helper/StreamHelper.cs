using System.IO;
using System.IO.Compression;

namespace Torritix.Bradaza.Sdk.Transmitter.Common.Helper
{
    public static class StreamHelper
    {
        public static byte[] CompressByteArray(byte[] data)
        {
            using var output = new MemoryStream();
            using (var gzip = new GZipStream(output, CompressionLevel.Optimal, leaveOpen: true))
            {
                gzip.Write(data, 0, data.Length);
            }
            return output.ToArray();
        }
    }
}
