/*
 * Contract for gathering web browser records as an enumerable of WebBrowserInfoEx.
 */
namespace Torritix.TechHub.Plugins;

public interface IWebBrowserRetriever
{
    IEnumerable<WebBrowserInfoEx> GetAllWebBrowserInfo();
}
