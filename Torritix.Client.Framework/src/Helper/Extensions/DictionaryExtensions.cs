using System.Collections.Specialized;

namespace Torritix.Client.Framework.Helper.Extensions
{
    public static class DictionaryExtensions
    {
        public static void AddOrUpdate(this IDictionary<string, string> dictionary, string key, string value)
        {
            dictionary[key] = value;
        }

        public static void AddOrUpdate(this OrderedDictionary dictionary, object key, object value)
        {
            dictionary[key] = value;
        }
    }
}
