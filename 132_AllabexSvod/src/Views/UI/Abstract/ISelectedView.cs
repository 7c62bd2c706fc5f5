/*
 * Lets a view receive values picked in a selection. All three members take the sender, the picked
 * DictionaryList and a BaseSelectModifyingContext.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Svod.Views.UI.Abstract
{
    using Task = System.Threading.Tasks.Task;
    /// <summary>
    /// A view that takes the values picked in a selection screen it opened.
    /// </summary>
    public interface ISelectedView
    {
        void Selected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, ISimpleModel model);

        /// <summary>
        /// Has the same parameters as Selected.
        /// </summary>
        void Select(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, ISimpleModel model);

        /// <summary>
        /// Unlike the synchronous pair, it takes no model and instead takes a cancellation token.
        /// </summary>
        Task SelectAsync(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext, CancellationToken cancellationToken);
    }
}
