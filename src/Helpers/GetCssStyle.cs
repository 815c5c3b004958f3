/*
 * Platform contract that returns a CSS string.
 */
namespace ZalmeDex.Helpers
{
    public interface GetCssStyle
    {
        string GetCSS();
    }
}
