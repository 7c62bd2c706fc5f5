/*
 * Contract for dictionary presenters that handle a value-selection request from their view.
 */
using Allabex.Core.Views.Events;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract
{
    public interface IBaseDictionaryPresenter
    {
        void OnValuesSelecting(SelectingViewEventBaseArgs args);
    }
}
