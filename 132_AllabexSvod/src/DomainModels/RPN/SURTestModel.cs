using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.RPN
{
    /// <summary>
    /// The model of the test of the exchange with the SUR (its run, shown as a chart, and its cancelling).
    /// </summary>
    public class SURTestModel : ISimpleModel
    {
        public DataSource DataSource { get; set; }

        public EntityIdentifier EntityID { get; set; }

        /// <summary>Whether the test run was cancelled.</summary>
        public bool IsCancelled { get; private set; }

        /// <summary>Runs the test of the exchange with the SUR; the SUR's protocol and what the test measures are shown in no file.</summary>
        public void StartTest(IBackgroundHandler bgHandler)
        {
            IsCancelled = false;
            throw new NotSupportedException("The exchange protocol of the SUR and what its test measures are not known.");
        }

        /// <summary>Cancels the test run.</summary>
        public void CancelTest()
        {
            IsCancelled = true;
        }

        public ISaveResult Save(object saveParameters)
        {
            return new SvodSaveResult();
        }
    }
}
