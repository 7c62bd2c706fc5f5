/*
 * Pairs the update scripts log view with its model; all behaviour comes from the dictionary
 * presenter base.
 */
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.Views.UI.AppUpdate;
using Allabex.Svod.DomainModels.AppUpdate;

namespace Allabex.Svod.DomainPresenters.Presenters.AppUpdate
{
    internal class UpdateScriptsLogPresenter : BaseDictionaryPresenterTemplate<IUpdateScriptsLogView, UpdateScriptsLogModel>
    {
    }
}
