/*
 * Opens the form settings editor for a form list entry, either editing it or starting from a copy.
 */
using Allabex.Svod.DomainModels.CalculateOptions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CalculateOptions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.CalculateOptions;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.CalculateOptions
{
    /// <summary>
    /// Презентер списка настроек форм в плане расчета
    /// </summary>
    public class CalculateFormOptListPresenter : BaseDictionaryPresenterTemplate<ICalculateFormOptListView, CalculateFormOptListModel>
    {
        public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
        {
            // When CopyLink is set, it becomes FormLink and EditMode is false. Otherwise Link is
            // used, and EditMode is true only when Link is above 0, so a Link of 0 gives EditMode
            // false.
            this.ResolveSimplePresenter<CalculateFormOptSettingsPresenter>(new CalculateFormOptSettingsIdentifier
            {
                FormLink = args.CopyLink ?? args.Link,
                EditMode = args.CopyLink == null && args.Link > 0
            }).BeginOpen();
        }
    }
}
