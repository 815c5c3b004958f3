/*
 * Contract that returns the store version as a string.
 */
namespace ZalmeDex
{
    public interface IAppVersion
    {
        string GetAppStoreAppVersion();
    }
}
