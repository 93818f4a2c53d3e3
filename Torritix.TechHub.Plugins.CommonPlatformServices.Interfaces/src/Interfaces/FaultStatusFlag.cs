/*
 * Carries one fault reading as three integer fault values and an InverterLampStatus, all set
 * together through the constructor or one at a time through the properties.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public struct FaultStatusFlag
    {
        public int SomeFault { get; set; }
        public int ThermalFault { get; set; }
        public int OverCurrentFailure { get; set; }
        public InverterLampStatus LampStatus { get; set; }

        public FaultStatusFlag(int someFault, int thermalFault, int overCurrentFailure, InverterLampStatus lampStatus)
        {
            SomeFault = someFault;
            ThermalFault = thermalFault;
            OverCurrentFailure = overCurrentFailure;
            LampStatus = lampStatus;
        }
    }
}
