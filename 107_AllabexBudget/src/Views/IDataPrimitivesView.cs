using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The analyser of string expressions: the tree of the parser's templates and an expression parsed
    /// with them.
    /// </summary>
    public interface IDataPrimitivesView : IBaseView
    {
    }
}
