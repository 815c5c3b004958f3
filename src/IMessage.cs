/*
 * Shows a brief alert with the given message text.
 */
namespace ZalmeDex
{
    public interface IMessage
    {
        void ShortAlert(string message);
    }
}
