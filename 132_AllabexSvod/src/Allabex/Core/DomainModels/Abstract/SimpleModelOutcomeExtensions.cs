using System;
using Allabex.Core.Data;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// What an outcome reads of the model of a simple presenter (<see cref="ISimpleModel"/>): its outcome, and
    /// the arguments, context and mode it was loaded with.
    /// </summary>
    public static class SimpleModelOutcomeExtensions
    {
        extension(ISimpleModel model)
        {
            /// <summary>The model's outcome: the model's own Outcome property (null: it has none).</summary>
            public IOutcome Outcome
            {
                get
                {
                    if (model is BaseModel baseModel)
                        return baseModel.Outcome;
                    var property = model.GetType().GetProperty(nameof(Outcome));
                    return property != null && property.GetIndexParameters().Length == 0 && typeof(IOutcome).IsAssignableFrom(property.PropertyType)
                        ? (IOutcome)property.GetValue(model)
                        : null;
                }
            }

            /// <summary>The arguments the model's outcome was loaded with.</summary>
            public ObjectAttributeDictionary Attributes
            {
                get { throw new NotSupportedException("The arguments a simple model loads its outcome with are shown in no part."); }
            }

            /// <summary>The context of the background operation the model's outcome was loaded in.</summary>
            public BackgroundHandlerContext Context
            {
                get { throw new NotSupportedException("The background context a simple model loads its outcome in is shown in no part."); }
            }

            /// <summary>The command arguments the model's outcome was loaded with.</summary>
            public CommandArguments LoadCommandArguments
            {
                get { throw new NotSupportedException("The command arguments a simple model loads its outcome with are shown in no part."); }
            }

            /// <summary>How the model loads its outcome.</summary>
            public LoadOutcomeMode LoadOutcomeMode
            {
                get { throw new NotSupportedException("How a simple model loads its outcome is shown in no part."); }
            }
        }
    }
}
