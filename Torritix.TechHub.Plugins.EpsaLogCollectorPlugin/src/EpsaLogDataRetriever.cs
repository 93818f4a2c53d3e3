/*
 * Reads the reserved SEEPROM block page by page through the common platform services into one
 * buffer, and checks the log header once the first page is in. A buffer is returned only when the
 * sizes and the header pass; every failure is logged and yields null.
 */
using System;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.GalveVex.Plugins
{
    public interface IEpsaLogDataRetriever
    {
        /// <summary>
        /// Read all reserved SEEPROM pages through <see cref="ICommonPlatformServices"/>
        /// </summary>
        /// <returns>buffer of all ePSA data</returns>
        byte[] ReadAllSEepromPages();
    }

    public class EpsaLogDataRetriever : DebugExProperty, IEpsaLogDataRetriever
    {
        /// <summary>
        /// Bit 15 of the 16-bit header must be set; the low 15 bits give the log size in bytes,
        /// counting the 4-byte header.
        /// </summary>
        private const int CompatibilityBitMask = 0x8000;
        private const int SizeInfoMask = 0x7FFF;
        private const int SizeOfHeader = 4;
        private readonly ICommonPlatformServices _cps;
        private readonly IDtpLog _log;

        public EpsaLogDataRetriever(IDtpLog log, ICommonPlatformServices cps): base(log)
        {
            _log = log;
            // A null services object is only logged, and the field then stays unset.
            if (cps == null)
            {
                _log.Error(EpsaLogCollectorPlugin.ErrorMessage)
                    .Debug("EpsaLogDataRetriever: Can not reach CommonPlatformServices.");
            }
            else
            {
                _cps = cps;
            }
        }

        public byte[] ReadAllSEepromPages()
        {
            var blockSize = _cps.SEepromInstance.GetSEepromReservedBlockSize();
            var pageSize = _cps.SEepromInstance.GetSEepromPageSize();
            // A block size of 0xFFFF is treated as invalid, as is a page size of zero or less or a
            // page larger than the block.
            if (blockSize == 0xFFFF || pageSize is <= 0 || pageSize > blockSize)
            {
                _log.Error(EpsaLogCollectorPlugin.ErrorMessage)
                    .Debug($"The {nameof(blockSize)}: {blockSize} or {nameof(pageSize)}: {pageSize} is invalid");
                return null;
            }

            // Integer division: a 1000-byte block with 64-byte pages gives 15 pages, so bytes 960
            // to 999 of the buffer stay zero.
            var numOfPage = blockSize / pageSize;
            _log.Trace($"Num of Page: {numOfPage} \n BlockSize: {blockSize} \n PageSize: {pageSize}");

            var allPagesValue = new byte[blockSize];
            for (ushort page = 0; page < numOfPage; page++)
            {
                _cps.SEepromInstance.ReadSEepromPage(page).CopyTo(allPagesValue, page * pageSize);

                // if it is the first page
                if (page == 0)
                {
                    // Read in the machine's byte order; for example, 0x8064 passes the bit 15
                    // check and leaves a log size of 0x64 (100 bytes), while 0x0064 fails.
                    var headerValue = BitConverter.ToUInt16(allPagesValue, 0);

                    var compatibilityCheck = headerValue & CompatibilityBitMask;
                    if (compatibilityCheck != CompatibilityBitMask)
                    {
                        _log.Error(EpsaLogCollectorPlugin.ErrorMessage)
                            .Debug($"Compatibility check failed. Log Size is {headerValue.ToString("X4")} ");
                        return null;
                    }

                    headerValue &= SizeInfoMask;
                    // The record walk in EpsaLogInfoRetriever is bounded by this size, so every
                    // record it starts lies inside the buffer.
                    if (headerValue > blockSize || headerValue < SizeOfHeader)
                    {
                        _log.Error(EpsaLogCollectorPlugin.ErrorMessage)
                            .Debug($"The log size {headerValue} is invalid ");
                        return null;
                    }
                }
            }

            return allPagesValue;
        }
    }
}
