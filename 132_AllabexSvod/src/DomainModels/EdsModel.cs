using System;
using System.Data;
using Allabex.Core.Data;
using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels
{
    /// <summary>
    /// The electronic signature of the reports on a data source.
    /// </summary>
    public class EdsModel
    {
        public EdsModel()
        {
        }

        public EdsModel(DataSource dataSource)
        {
            DataSource = dataSource;
        }

        public DataSource DataSource { get; set; }

        /// <summary>
        /// Signs the reports of <paramref name="signData"/> (LINK_SAVED_FORM, LINK_LEVEL: the level of the signature, SERT_NAME:
        /// the certificate); the protocol of the signing, or its errors (table Errors of the output).
        /// </summary>
        public SvodSaveResult SignData(DataTable signData)
        {
            throw new NotSupportedException("How the reports are signed by a certificate named on the server is shown in no part.");
        }
    }
}
