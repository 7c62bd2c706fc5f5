using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// What a host adds to the import run by script: which selector opens for a lookup list of the
    /// import (<paramref name="relationID"/>), and where the chosen values go.
    /// </summary>
    public interface IImportPresenterExtender
    {
        SelectablePresenterKey GetSelectablePresenterKey(IOutcomeInfo outcomeInfo, string relationID);

        void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, IOutcomeInfo outcomeInfo);
    }
}
