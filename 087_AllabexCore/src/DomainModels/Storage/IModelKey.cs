using System;
using Allabex.Core.Data;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainModels.Storage
{
    /// <summary>
    /// The key a model of an open screen is kept under (<see cref="ModelKey"/>).
    /// </summary>
    public interface IModelKey
    {
        Type ModelType { get; }

        DataSource DataSource { get; }

        EntityIdentifier EntityID { get; }

        IOutcomeIdentifier OutcomeID { get; }

        object AdditionalKeyPart { get; }
    }
}
