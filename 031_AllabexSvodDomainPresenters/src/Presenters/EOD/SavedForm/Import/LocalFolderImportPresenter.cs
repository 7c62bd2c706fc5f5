using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Svod.DomainModels.EOD.SavedForm.Import;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import
{
  /// <summary>
  /// Представление
  /// </summary>
  [KnownViewType(typeof(ILocalFolderImportView))]
  public class LocalFolderImportPresenter : BaseSvodSimplePresenter<ILocalFolderImportView, LocalFolderImportModel>
  {
  }
}
