/*
 * Hides the soft keyboard. The report page calls it through DependencyService and ignores any
 * failure.
 */
namespace ZalmeDex
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
