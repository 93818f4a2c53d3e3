/*
 * Holds the base web address for each of four server environments as compile-time string
 * constants, each ending in a slash.
 */
namespace Torritix.Bradaza.Sdk.Transmitter.Interfaces
{
    public static class BradazaServers
    {
        public const string Test = "https://agent.api.service-test.example/";
        public const string PreProd = "https://agent.api.service-stage.example/";
        public const string Production = "https://agent.api.service.example/";
        public const string Dev = "https://agent.api.service-dev.example/";
    }
}
