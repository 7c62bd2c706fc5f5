using System;
using Allabex.Core.Data;

namespace Allabex.Core.DomainModels.Abstract
{
    /// <summary>
    /// The outcome of a document screen a process (the document's route) works with: its outcome is the
    /// document's (<see cref="IOutcome"/>) and its data source is the screen's, which the process does not change.
    /// </summary>
    public interface IDocumentOutcomeInfo : IOutcomeInfo
    {
        new IOutcome Outcome { get; set; }

        new DataSource DataSource { get; }

        object IOutcomeInfo.Outcome
        {
            get { return Outcome; }
            set { Outcome = (IOutcome)value; }
        }

        DataSource IOutcomeInfo.DataSource
        {
            get { return DataSource; }
            set { throw new NotSupportedException("The data source of a document's outcome is the one of its screen."); }
        }
    }
}
