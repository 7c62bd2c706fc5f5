namespace Allabex.Budget.Views
{
    /// <summary>
    /// The payer settings of an automat (INN, KPP and the requisites of the payment): the tree of the
    /// requisites with their prefixes, postfixes and options.
    /// </summary>
    public interface IAutomatFPOView : IAutomatTreeView
    {
    }
}
