/*
 * Holds a WebBrowserInfo with its ItemId and collection time. Unlike UpdateInfoEx, its properties
 * stay settable after construction.
 */
using System;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    public class WebBrowserInfoEx
    {
        public ItemId ItemId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public WebBrowserInfo Data { get; set; }
    }
}
