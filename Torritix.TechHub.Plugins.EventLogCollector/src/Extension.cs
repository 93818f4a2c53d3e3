/*
 * Adds StreamReader helpers for reading line by line and repositioning, and both throw IOException
 * when given a null reader.
 */
using System.IO;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins
{
    public static class Extension
    {
        public static string ReadOneLine(this StreamReader streamReader)
        {
            if (streamReader == null)
            {
                throw new IOException("ReadOneLine null stream");
            }
            // Peek returns -1 at the end of the stream, so callers get null there instead of a
            // read.
            if (streamReader.Peek() <= -1)
            {
                return null;
            }
            return streamReader.ReadLine();
        }

        public static long Seek(this StreamReader streamReader, long offset, SeekOrigin origin = SeekOrigin.Begin)
        {
            if (streamReader == null)
                throw new IOException("Seek null stream");
            // Drops the reader's buffered characters so the next read starts at the new position
            // and not from stale buffer contents.
            streamReader.DiscardBufferedData();
            return streamReader.BaseStream.Seek(offset, origin);

        }
    }
}
