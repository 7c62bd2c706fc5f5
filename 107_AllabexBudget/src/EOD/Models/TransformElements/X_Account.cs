using Allabex.Core.EOD.Models.DocumentTransformer.TransformTemplate;

namespace Allabex.Budget.EOD.Models.TransformElements
{
    /// <summary>
    /// The transform template element that takes its value from a budget account.
    /// </summary>
    public class X_Account : TransformElement
    {
    }
}
