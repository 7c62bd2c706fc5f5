namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// What a simple model was opened for, as the presenters ask a model they know only as <see cref="Allabex.Core.DomainModels.Abstract.ISimpleModel"/>.
    /// </summary>
    public static class SimpleModelOutcomeIdentifierExtensions
    {
        extension(Allabex.Core.DomainModels.Abstract.ISimpleModel model)
        {
            /// <summary>
            /// The model's outcome identifier as an outcome (<see cref="IOutcomeInfo"/>) holds it, else the model's own
            /// OutcomeIdentifier property (null: it has none).
            /// </summary>
            public Allabex.Core.Identifiers.IOutcomeIdentifier OutcomeIdentifier
            {
                get
                {
                    if (model is IOutcomeInfo outcomeInfo)
                        return outcomeInfo.OutcomeIdentifier;
                    foreach (var property in model.GetType().GetProperties())
                    {
                        if (property.Name == "OutcomeIdentifier" && property.GetIndexParameters().Length == 0
                            && typeof(Allabex.Core.Identifiers.IOutcomeIdentifier).IsAssignableFrom(property.PropertyType))
                            return (Allabex.Core.Identifiers.IOutcomeIdentifier)property.GetValue(model);
                    }
                    return null;
                }
            }
        }
    }
}
