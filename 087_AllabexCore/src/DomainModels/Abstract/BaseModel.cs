using Allabex.Core.Data;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// Base of the models. A model is made by the container and given its data source (and the
    /// name and identifier of what it works on) by <see cref="ModelProvider{TModel}"/>.
    /// </summary>
    public abstract class BaseModel : IBaseModel
    {
        protected BaseModel(BaseModelDeps baseModelDeps)
        {
            BaseModelDeps = baseModelDeps;
        }

        protected BaseModelDeps BaseModelDeps { get; }

        public DataSource DataSource { get; private set; }

        /// <summary>
        /// What the model has loaded; null before it loads anything.
        /// </summary>
        public IOutcome Outcome { get; protected set; }

        /// <summary>
        /// Name of what the model was resolved for (for example "EDIT"); null when not given.
        /// </summary>
        public string OutcomeName { get; private set; }

        /// <summary>
        /// Identifier of the object the model works on; null when not given.
        /// </summary>
        public object Identifier { get; private set; }

        internal void Initialize(DataSource dataSource, string outcomeName, object identifier)
        {
            DataSource = dataSource;
            OutcomeName = outcomeName;
            Identifier = identifier;
        }
    }
}
