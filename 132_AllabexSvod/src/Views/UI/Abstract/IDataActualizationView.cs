using System.Threading;
using System.Threading.Tasks;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.Views.UI.Abstract
{
    using Task = System.Threading.Tasks.Task;
    /// <summary>
    /// A view that brings its data up to date with what was saved.
    /// </summary>
    public interface IDataActualizationView
    {
        Task OnOutcomeSavedAsync(SvodSaveResult saveResult, CancellationToken cancellationToken);

        void OnOutcomeSaved(SvodSaveResult saveResult);
    }
}
