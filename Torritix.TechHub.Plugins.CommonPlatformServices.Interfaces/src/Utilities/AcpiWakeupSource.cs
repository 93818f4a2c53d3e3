/*
 * Decodes the first byte of an EC ACPI wakeup-source bitfield into five flags and wraps them in an
 * EC scenario. AcpiWakeupSource's constructor passes the MmioData bytes to EcAcpiWakeupSourceData,
 * which reads one byte and maps single bits to properties. Any read failure is rethrown as a
 * DtpException out of the scenario constructor. The scenario metadata passed to BaseEcScenario is
 * fixed.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcAcpiWakeupSourceData class inherits from ScenarioData. Parses the first byte of EC ACPI wakeup source data.
    /// </summary>
    public sealed class EcAcpiWakeupSourceData : ScenarioData
    {
        public bool PWRB { get; }

        public bool LID { get; }

        public bool USB { get; }

        public bool PME { get; }

        public bool RTC { get; }

        public EcAcpiWakeupSourceData(byte[] data) : base(data, 1)
        {
            try
            {
                using MemoryStream ms = new MemoryStream(data);
                using BinaryReader br = new BinaryReader(ms);
                // BitArray counts bits from the least significant bit of the byte. For 0x15
                // (binary 00010101), PWRB, USB and PME are true, while LID and RTC are false. Bits
                // 3, 6 and 7 are not read. If data is empty, ReadBytes returns an empty array, so
                // indexing the BitArray throws and the catch wraps that exception.
                BitArray response = new BitArray(br.ReadBytes(1));
                PWRB = response[0];
                LID = response[1];
                USB = response[2];
                PME = response[4];
                RTC = response[5];
            }
            catch (Exception e)
            {
                throw new Sdk.Exceptions.DtpException("EcAcpiWakeupSourceData: Failed to parse EC ACPI Wakeup Source data", e);
            }
        }
    }

    /// <summary>
    /// AcpiWakeupSource class inherits from BaseEcScenario.
    /// Holds the EcAcpiWakeupSourceData parsed from the given mmio data.
    /// </summary>
    public class AcpiWakeupSource : BaseEcScenario
    {
        private readonly EcAcpiWakeupSourceData _data;
        public override EcAcpiWakeupSourceData Data
        {
            get
            {
                return _data;
            }
        }

        public AcpiWakeupSource(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcAcpiWakeupSource", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            _data = new EcAcpiWakeupSourceData(mmioData.Data);
        }
    }
}
