using System;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD
{
    /// <summary>
    /// The class of the electronic document (EOD) the application exchanges; each product sets
    /// its own at start-up.
    /// </summary>
    public static class EODDocumentResolver
    {
        private static Type s_eodDocumentType;

        public static void SetEODDocumentType(Type eodDocumentType)
        {
            s_eodDocumentType = eodDocumentType;
        }

        /// <summary>
        /// A new, empty electronic document of the class the application set.
        /// </summary>
        public static Allabex.Core.EOD.DomainObjects.EODDocument GetEODDocumentInstance()
        {
            return (Allabex.Core.EOD.DomainObjects.EODDocument)Activator.CreateInstance(s_eodDocumentType);
        }
    }
}
