using Allabex.Core.Data;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// A model: the business logic of one kind of object, working on a data source.
    /// </summary>
    public interface IBaseModel
    {
        DataSource DataSource { get; }

        /// <summary>
        /// What the model has loaded; null before it loads anything.
        /// </summary>
        IOutcome Outcome { get; }
    }
}
