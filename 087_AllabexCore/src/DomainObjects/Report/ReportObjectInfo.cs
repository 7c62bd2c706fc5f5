using System;

namespace Allabex.Core.DomainObjects.Report
{
    /// <summary>
    /// Where a user's report variant is made: the database, its server and the login of the session.
    /// </summary>
    [Serializable]
    public class ReportObjectInfo
    {
        public string DBName { get; set; }

        public string ServerName { get; set; }

        public string LoginName { get; set; }
    }
}
