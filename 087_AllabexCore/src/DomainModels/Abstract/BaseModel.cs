using Allabex.Core.Data;
using Allabex.Core.Identifiers;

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

        /// <summary>
        /// The outcome the model holds when <paramref name="outcomeIdentifier"/> is the identifier it works on; null otherwise.
        /// </summary>
        public virtual IOutcomeInfo this[IOutcomeIdentifier outcomeIdentifier]
        {
            get
            {
                return Outcome != null && Equals(Identifier, outcomeIdentifier)
                    ? new Allabex.Core.Views.Objects.BaseViewableOutcomeInfo { Outcome = Outcome, OutcomeIdentifier = outcomeIdentifier, DataSource = DataSource }
                    : null;
            }
        }

        private EntityIdentifier m_entityID;

        /// <summary>
        /// The entity (kind of object) the model works on: the one set, else the one named by the
        /// model class's <see cref="Allabex.Core.DomainControllers.Abstract.KnownEntityIDAttribute"/> (when it names one); null when neither.
        /// </summary>
        public EntityIdentifier EntityID
        {
            get
            {
                if (m_entityID == null)
                {
                    // a class of several entities names none of them: its entity is the one set
                    var attributes = System.Attribute.GetCustomAttributes(GetType(), typeof(Allabex.Core.DomainControllers.Abstract.KnownEntityIDAttribute));
                    if (attributes.Length == 1)
                        m_entityID = new EntityIdentifier(((Allabex.Core.DomainControllers.Abstract.KnownEntityIDAttribute)attributes[0]).EntityID);
                }
                return m_entityID;
            }
            protected set { m_entityID = value; }
        }

        internal void Initialize(DataSource dataSource, string outcomeName, object identifier)
        {
            DataSource = dataSource;
            OutcomeName = outcomeName;
            Identifier = identifier;
        }
    }
}
