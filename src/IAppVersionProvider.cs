/*
 * Contract that returns the installed app's version as a string.
 */
namespace ZalmeDex
{
    public interface IAppVersionProvider
    {
        string GetVersion();
    }
}
