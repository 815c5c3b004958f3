/*
 * Contract for starting and stopping a background service on demand.
 */
namespace ZalmeDex
{
    public interface IServiceStartStop
    {
        void StartBackgroundService();
        void StopBackgroundService();
    }
}
