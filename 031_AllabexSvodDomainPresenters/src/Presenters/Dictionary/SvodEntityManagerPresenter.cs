/*
 * Declares a presenter with no members of its own, binding the entity manager view to its model.
 */
using System.Collections.Generic;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class SvodEntityManagerPresenter : BaseSvodSimplePresenter<ISvodEntityManagerView, SvodEntityManagerModel>
    {
    }
}
