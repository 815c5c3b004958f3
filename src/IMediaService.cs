/*
 * Opens the gallery asynchronously, and the task returns no chosen item.
 */
using System.Threading.Tasks;

namespace ZalmeDex
{
    public interface IMediaService
    {
        Task OpenGallery();
    }
}
