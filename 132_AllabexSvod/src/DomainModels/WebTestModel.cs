using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The model of the test screen of the long operations: the operations run for the delay the view gives and
    /// the data the last one gave; the screen has nothing of its own to save.
    /// </summary>
    public class WebTestModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>The data the last long operation gave (null: none, or not a data set).</summary>
        public DataSet LongCommandData { get; set; }

        /// <summary>The first long test operation, lasting <paramref name="delay"/>.</summary>
        public object LongCommand(object delay)
        {
            throw new NotSupportedException("The first long test operation (what it runs, the unit of its delay, what it gives) is shown in no part.");
        }

        /// <summary>The second long test operation, lasting <paramref name="delay"/>.</summary>
        public object LongCommand2(object delay)
        {
            throw new NotSupportedException("The second long test operation (what it runs, the unit of its delay, what it gives) is shown in no part.");
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
