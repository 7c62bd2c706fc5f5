namespace Allabex.Budget.Views
{
    /// <summary>
    /// The analysis settings of an automat: the tree of the fields it analyses.
    /// </summary>
    public interface IAutomatAnalyzeView : IAutomatTreeView
    {
    }
}
