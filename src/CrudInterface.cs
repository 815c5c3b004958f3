/*
 * Platform contract for a message with ok and cancel labels, and for hiding a loader.
 */
namespace ZalmeDex
{
    public interface CrudInterface
    {
        void show_custom_message(string title, string message, string okText, string cancelText);
        void HideLoader();
    }
}
