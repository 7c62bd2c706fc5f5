using System;
using Allabex.Core.Data;
using Allabex.Core.Multithreading;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainModels.EOD.P243
{
    /// <summary>
    /// The exchange of a saved form with the data of order 243n: what the form's data are taken for,
    /// the data fetched and saved into the form. The exchange and where its data are kept are shown
    /// in no part, so each step refuses.
    /// </summary>
    public class P243Model
    {
        public P243Model()
        {
        }

        public P243Model(DataSource dataSource)
        {
            DataSource = dataSource;
        }

        public DataSource DataSource { get; set; }

        /// <summary>What the data of the saved form <paramref name="savedFormLink"/> are fetched for (a non-zero result: they are there already).</summary>
        public P243Parameters GetParameters(IBackgroundHandler bgHandler, DataSource dataSource, int link, int savedFormLink)
        {
            throw new NotSupportedException("Which data of order 243n a saved form takes, and where they are kept, is shown in no part.");
        }

        /// <summary>Fetches the data of order 243n for <paramref name="parameters"/>.</summary>
        public P243Parameters GetData243Sync(IBackgroundHandler bgHandler, P243Parameters parameters, DataSource dataSource)
        {
            throw new NotSupportedException("The exchange of the data of order 243n is shown in no part.");
        }

        /// <summary>Saves the fetched data of order 243n into the saved form <paramref name="savedForm"/>.</summary>
        public SvodSaveResult SaveData243(IBackgroundHandler bgHandler, P243Parameters parameters, SavedFormOpenInfo savedForm)
        {
            throw new NotSupportedException("How the data of order 243n are saved into a form is shown in no part.");
        }
    }
}
