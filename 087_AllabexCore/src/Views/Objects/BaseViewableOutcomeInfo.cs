using Allabex.Core.Data;
using Allabex.Core.Identifiers;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.Objects
{
    /// <summary>
    /// An outcome info that knows the view showing it.
    /// </summary>
    public class BaseViewableOutcomeInfo : IOutcomeInfo
    {
        public object Outcome { get; set; }

        public IOutcomeIdentifier OutcomeIdentifier { get; set; }

        public DataSource DataSource { get; set; }

        /// <summary>
        /// The view that shows the outcome.
        /// </summary>
        public IBaseView View { get; set; }

        /// <summary>
        /// The context of the view that shows the outcome.
        /// </summary>
        public Allabex.Core.Views.Abstract.ViewContext.ViewContext ViewContext { get; set; }
    }
}
