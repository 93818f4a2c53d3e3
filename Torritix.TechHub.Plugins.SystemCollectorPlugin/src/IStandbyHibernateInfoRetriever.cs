/*
 * Declares one method that returns standby and hibernate settings as a StandbyHibernateInfoEx.
 */
namespace Torritix.TechHub.Plugins
{
    using TaskScheduler;

    /// <summary>
    /// IStandbyHibernateInfoRetriever.
    /// </summary>
    public interface IStandbyHibernateInfoRetriever
    {
        StandbyHibernateInfoEx GetStandbyHibernateInfo();
    }
}
