using Allabex.Core.DomainObjects.Adapters;
using Microsoft.Extensions.Logging;

namespace Allabex.WebNext.Core.Controllers
{
    /// <summary>
    /// The files of the user's uploads and the rows of the files attached to documents
    /// (<c>ImagesList/...</c>): the attached files' own adapter, their save, the edit of their rows and the
    /// user's settings, as the base controller takes them.
    /// </summary>
    public class ImagesListController : ImagesListController<ImagesListController, ImagesListAdapter>
    {
        public ImagesListController(
            ImagesListAdapter outcomeAdapter,
            ImagesListSaveAdapter imagesListSaveAdapter,
            DocumentEditAdapter documentEditAdapter,
            SettingsAdapter settingsAdapter,
            ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor)
            : base(outcomeAdapter, imagesListSaveAdapter, documentEditAdapter, settingsAdapter, loggerFactory, userSessionAccessor)
        {
        }
    }
}
