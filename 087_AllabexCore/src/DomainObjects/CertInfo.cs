using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A signature of a document as its stamp shows it: the signer, the certificate and its period,
    /// the level of the signature and how the stamp is put.
    /// </summary>
    [Serializable]
    public class CertInfo
    {
        /// <summary>
        /// How the stamp of the electronic signature is put on a printed document.
        /// </summary>
        public enum InsertEPStampMode
        {
            None,
            Never,
            AfterSign,
            AlwaysAtRight,
            Always,
            OnlyNewSignature
        }

        /// <summary>
        /// Link of the signature.
        /// </summary>
        public int EdsLink { get; set; }

        public string Fio { get; set; }

        public string Login { get; set; }

        /// <summary>
        /// Post of the signer.
        /// </summary>
        public string UserState { get; set; }

        /// <summary>
        /// Post of the certificate's subject.
        /// </summary>
        public string State { get; set; }

        public int Level { get; set; }

        public string LevelName { get; set; }

        /// <summary>
        /// Serial number of the certificate.
        /// </summary>
        public string Cert { get; set; }

        /// <summary>
        /// Period of the certificate as the stamp shows it ("с dd.MM.yyyy по dd.MM.yyyy ").
        /// </summary>
        public string Period { get; set; }

        public string DateBegin { get; set; }

        public string DateEnd { get; set; }

        /// <summary>
        /// Date of the signature.
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// Emblem the stamp shows.
        /// </summary>
        public byte[] GerbImage { get; set; }

        public bool ShowDateInStamp { get; set; }

        public string Note { get; set; }

        public InsertEPStampMode InsertEPStamp { get; set; }
    }
}
