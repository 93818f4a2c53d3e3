/*
 * String constants for HTTP content-type and accept header values; RestServiceProvider uses them
 * to label JSON and gzip request bodies.
 */
namespace Torritix.Client.Framework.Plugin.Communication
{
    public static class HttpConstants
    {
        public const string DataType_Json = "application/json";
        public const string DataType_Version_Json = "application/vnd.ddsp.decl.v1+json";
        public const string DataType_Version_Json_Vender_Torritix = "application/vnd.torritix.api+json;v=3";
        public const string DataType_Version_Gzip = "application/vnd.torritix.api+gzip;v1";
    }
}
