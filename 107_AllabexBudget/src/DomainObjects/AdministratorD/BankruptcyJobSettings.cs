using System;
using Allabex.DbClient;

namespace Allabex.Budget.DomainObjects.AdministratorD
{
    /// <summary>
    /// Settings of the job "daily check of the terms of bankruptcy procedures": the command it runs and
    /// the database it runs it on (null: the database of the job's owner).
    /// </summary>
    [Serializable]
    public class BankruptcyJobSettings
    {
        public string Command { get; set; }

        public ConnectionSettings ConnectionSettings { get; set; }
    }
}
