/*
 * Pairs IDictionaryEdsView with DictionaryEdsModel, adding nothing to the base presenter.
 */
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class DictionaryEdsPresenter : BaseSvodSimplePresenter<IDictionaryEdsView, Allabex.Svod.DomainModels.Dictionary.DictionaryEdsModel>
    {
    }
}
