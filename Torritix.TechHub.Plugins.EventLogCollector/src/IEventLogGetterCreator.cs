/*
 * Factory contract whose Create method supplies an EventLogGetter instance.
 */
namespace Torritix.TechHub.Plugins
{
    public interface IEventLogGetterCreator
    {
        EventLogGetter Create();
    }
}
