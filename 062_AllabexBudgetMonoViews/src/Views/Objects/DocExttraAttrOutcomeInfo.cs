using Allabex.Meta.Views.Objects;

namespace Allabex.Budget.Views.Objects
{
    /// <summary>
    /// The extra attributes of a document (the outcome's first table): whether the name of the extra
    /// classification (add_bk_n) is shown for the active row, and whether the remainder of the
    /// document's sum (Summa) is counted.
    /// </summary>
    public class DocExttraAttrOutcomeInfo : DocumentEditOutcomeInfo
    {
        public bool ShowAddBK { get; set; }

        public bool ShowSum { get; set; }

        /// <summary>Sum of the document the attributes' sums are spread from.</summary>
        public decimal Summa { get; set; }
    }
}
