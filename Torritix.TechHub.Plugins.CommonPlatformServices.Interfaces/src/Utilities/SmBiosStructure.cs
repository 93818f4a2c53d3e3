using System.Text;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Common;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// One SMBIOS structure: a formatted section of Length bytes that begins with type, length and
    /// handle, followed by a string set that ends with a double NUL.
    /// </summary>
    public class SmBiosStructure
    {
        public virtual byte Type { get; }

        public virtual byte Length { get; }

        public virtual UInt16 Handle { get; }

        /// <summary>
        /// 255 bytes is the largest length a byte can hold, so any formatted section fits in this
        /// buffer.
        /// </summary>
        private readonly byte[] _header = new byte[255];
        public virtual byte[] Header
        {
            get => _header;
        }

        private readonly List<string> _strings;
        public virtual List<string> Strings
        {
            get => _strings;
        }

        public SmBiosStructure(BinaryReader reader)
        {
            // The caller has already consumed one byte of this structure, so the stream is stepped
            // back to its first byte.
            reader.BaseStream.Seek(-1, SeekOrigin.Current);

            // Read header
            int read = reader.BaseStream.Read(_header, 0, 4);
            if (read < 4)
            {
                throw new DtpException($"{nameof(SmBiosStructure)}: SMBIOS data is truncated");
            }

            // Parse header
            Type    = _header[0];
            Length  = _header[1];
            // BitConverter uses host byte order; the handle is read correctly only on
            // little-endian hosts.
            Handle  = BitConverter.ToUInt16(_header, 2);

            // Read formatted section
            if (read + reader.BaseStream.Read(_header, 4, Length - 4) != Length)
            {
                throw new DtpException($"{nameof(SmBiosStructure)}: SMBIOS data is truncated");
            }

            // Read unformatted section.
            // Strings are optional so may return an empty list.
            _strings = StringsFromStream(reader, 0, out _, false);
        }

        protected SmBiosStructure()
        {
        }

        /// <summary>
        /// Gets strings from SmBios from an openreader read positioned at the specified offset.
        /// </summary>
        /// <param name="reader">A Binary reader</param>
        /// <param name="lengthOffset">An offset position in the stream to jump to.</param>
        /// <param name="stringsLength">The length of the STRINGS found at the offset.</param>
        /// <param name="rewindAtReturn">Move reader position pointer back to the starting point on return if true.  Otherwise, remain at the end of the stream.</param>
        /// <returns>List of the strings found.</returns>
        private static List<string> StringsFromStream(BinaryReader reader, int lengthOffset, out int stringsLength, bool rewindAtReturn = true)
        {
            long origin = reader.BaseStream.Position;

            List<string> strings = new List<string>();
            stringsLength = 0;

            if (lengthOffset < 0)
            {
                throw new ArgumentException("Invalid value for lengthOffset");
            }

            try
            {
                if (reader.BaseStream.CanSeek)
                {
                    reader.BaseStream.Seek(lengthOffset, SeekOrigin.Current);
                }
                else
                {
                    reader.ReadBytes(lengthOffset);
                }

                StringBuilder currentString          = new StringBuilder();
                bool isLastCharacterNull = false;

                byte currentByte;
                // The loop stops only at a NUL that follows another NUL; an empty string set,
                // which is just two NULs, ends with no strings.
                while ((currentByte = reader.ReadByte()) != 0 || !isLastCharacterNull)
                {
                    if (currentByte == 0)
                    {
                        isLastCharacterNull = true;
                        // Empty segments are skipped, so two NULs in a row never add an empty
                        // string.
                        if (currentString.Length > 0)
                        {
                            strings.Add(currentString.ToString());
                        }
                        currentString.Clear();
                    }
                    else
                    {
                        isLastCharacterNull = false;
                        // Each byte is turned into one char as-is, with no text decoding.
                        currentString.Append(Convert.ToChar(currentByte));
                    }
                }

                // Current Position - Initial Position - length of header = length of strings
                stringsLength = (int)(reader.BaseStream.Position - (origin + lengthOffset));
                
                return strings;
            }
            catch (EndOfStreamException)
            {
                //Nothing to do here.  The strings read so far are returned.
                //This is only about single strings exceeding the remaining length of the SmBios structure.
            }
            finally
            {
                if (rewindAtReturn)
                {
                    reader.BaseStream.Position = origin;
                }
            }

            return strings;
        }

        /// <summary>
        /// Returns the string referred to by Chapter 3 Section 8.3 for the particular SmBios type and type-specific structure method.
        /// Index is 1-based.
        /// </summary>
        /// <param name="index">1-based index of the string in the string section of the SmBios structure.</param>
        /// <returns>The string in the string section of the structure referenced by index.</returns>
        public string GetStringByIndex(int index)
        {
            if (index <= 0 && index > _strings.Count)
            {
                return null;
            }

            // The index is 1-based, so index 1 returns the first string; ElementAtOrDefault gives
            // null for a position that does not exist.
            return _strings.ElementAtOrDefault(index - 1);
        }

    }
}
