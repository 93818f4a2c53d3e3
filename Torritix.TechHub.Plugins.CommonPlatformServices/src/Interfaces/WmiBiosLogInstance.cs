using System.Linq;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    /// <summary>
    /// WMI BIOS Log Instance interface
    /// </summary>
    public class WmiBiosLogInstance : IBiosLogInstance
    {
        /// <summary>
        /// BIOS Log Type
        /// </summary>
        public BiosLogType Type { get; }

        /// <summary>
        /// Index of BIOS Log
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Gets the raw buffer of BIOS Log
        /// </summary>
        public byte[] RawBuffer { get; }

        /// <summary>
        /// Status stored
        /// </summary>
        public ushort Status { get; }

        /// <summary>
        /// WMIBIOSLogInstance constructor
        /// </summary>
        /// <param name="status">status of the WMIBIOS log</param>
        /// <param name="index">index</param>
        /// <param name="type">type of bios</param>
        /// <param name="buffer">buffer</param>
        public WmiBiosLogInstance(ushort status, int index, BiosLogType type, byte[] buffer)
        {
            // The buffer is kept as given, not copied, so a null buffer makes EndOfLog throw
            // unless Status is 0xFFFF.
            Status = status;
            Index = index;
            Type = type;
            RawBuffer = buffer;
        }

        /// <summary>
        /// Determines if the log has reached the end
        /// </summary>
        /// <returns>end of log</returns>
        public bool EndOfLog()
        {
            // A status of 0xFFFF marks end of log whatever the buffer holds, so the buffer is not
            // checked in that case.
            if (Status == 0xFFFF) return true;
            
            // return true when all the bytes in buffer are zero
            return RawBuffer.Any(b => b != 0) == false;
        }
    }
}
