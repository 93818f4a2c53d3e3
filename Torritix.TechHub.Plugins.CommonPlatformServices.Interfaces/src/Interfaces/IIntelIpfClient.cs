/*
 * Reads, queries and commands nodes addressed by path, and every call returns a string. GetSchema
 * picks the schema kind through SchemaType, whose default value 0 is NONE.
 */
namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public enum SchemaType { NONE, DATA, EVENT, COMMAND, RESULT, INIT }

    public interface IIntelIpfClient
    {
        string GetNode(string path);
        string QueryNode(string path);
        string GetSchema(string path, SchemaType schemaType);
        string ExecuteCommand(string path, object command);
    }
}
