using System;
using Allabex.Core.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// The key a model is kept under while its screen is open: the type of the model, its data source,
    /// the entity it stands for, what it was opened for (its outcome identifier) and an additional part
    /// (e.g. the view context of the screen) that tells apart models opened for the same thing.
    /// </summary>
    public class ModelKey : IModelKey
    {
        public ModelKey(Type modelType, DataSource dataSource, EntityIdentifier entityID, IOutcomeIdentifier outcomeID, object additionalKeyPart = null)
        {
            ModelType = modelType;
            DataSource = dataSource;
            EntityID = entityID;
            OutcomeID = outcomeID;
            AdditionalKeyPart = additionalKeyPart;
        }

        public Type ModelType { get; private set; }

        public DataSource DataSource { get; private set; }

        public EntityIdentifier EntityID { get; private set; }

        public IOutcomeIdentifier OutcomeID { get; private set; }

        public object AdditionalKeyPart { get; private set; }

        /// <summary>The key was made for the outcome identifier <paramref name="outcomeID"/>.</summary>
        public bool OutcomeIDEquals(IOutcomeIdentifier outcomeID)
        {
            return Equals(OutcomeID, outcomeID);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ModelKey;
            return other != null
                && other.ModelType == ModelType
                && Equals(other.DataSource, DataSource)
                && Equals(other.EntityID, EntityID)
                && Equals(other.OutcomeID, OutcomeID)
                && Equals(other.AdditionalKeyPart, AdditionalKeyPart);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ModelType == null ? 0 : ModelType.GetHashCode();
                hash = hash * 31 + (DataSource == null ? 0 : DataSource.GetHashCode());
                hash = hash * 31 + (EntityID == null ? 0 : EntityID.GetHashCode());
                hash = hash * 31 + (OutcomeID == null ? 0 : OutcomeID.GetHashCode());
                return hash * 31 + (AdditionalKeyPart == null ? 0 : AdditionalKeyPart.GetHashCode());
            }
        }
    }
}
