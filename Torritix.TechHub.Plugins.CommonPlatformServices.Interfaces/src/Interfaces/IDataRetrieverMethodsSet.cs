/*
 * Bundles one settable accessor per retrieval path. WmiCaller, SwSmiCaller and BiosIntfCaller
 * share the IA3Caller type, so the type alone does not tell which path an instance serves.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IDataRetrieverMethodsSet
    {
        IA3Caller WmiCaller { get; set; }
        IA3Caller SwSmiCaller { get; set; }
        IEcRamAccess EcRamAccessor { get; set; }
        IOsApiCaller OsApiCaller { get; set; }
        IMmioCaller EcMmioCaller { get; set; }
        IA3Caller BiosIntfCaller { get; set; }

        IIntelIpfClient IpfCaller { get; set; }

        IMsrTapp MsrTappCaller { get; set; }
        ICpuMmioTapp CpuMmioTappCaller { get; set; }
    }
}
