// Stand-in for the interop types of the Windows Task Scheduler's COM type library, which this machine
// lacks: the service object, a task folder and a registered task, with only the members that the
// project calls. Their COM class is created by its CLSID, which fails here as on any machine without it.
namespace TaskScheduler
{
    public interface TaskScheduler
    {
        bool Connected { get; }

        void Connect();

        ITaskFolder GetFolder(string path);
    }

    public interface ITaskFolder
    {
        IRegisteredTask GetTask(string path);
    }

    public interface IRegisteredTask
    {
        _TASK_STATE State { get; }

        bool Enabled { get; }

        DateTime LastRunTime { get; }

        int LastTaskResult { get; }

        DateTime NextRunTime { get; }
    }

    public enum _TASK_STATE
    {
        TASK_STATE_UNKNOWN,
        TASK_STATE_DISABLED,
        TASK_STATE_QUEUED,
        TASK_STATE_READY,
        TASK_STATE_RUNNING,
    }
}
