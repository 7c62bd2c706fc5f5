/*
 * Defines contracts for documents and their attachments that do not depend on the schema version.
 * IDocument is widened step by step: IBasicStrictDocument adds the series and a validity period,
 * IBasicRequestDocument adds nothing, and IRequestDocument adds a document-type enum chosen by
 * each version. IAttachment links four type parameters through constraints, so each version plugs
 * in its own file, signature and paper-copy classes while callers still reach them through these
 * interfaces.
 */
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    /// <summary>
    /// Version-neutral contracts of the document types that the statement schema versions share.
    /// </summary>
    public class EgrnDocument
    {
        #region Интерфейсы

        public interface IDocumentRefer
        {
            string DocumentID { get; set; }
            bool DocumentIDSpecified { get; }
        }

        public interface IIssuerInfo
        {
            string Code { get; set; }
            bool CodeSpecified { get; }
            string Name { get; set; }
            bool NameSpecified { get; }
        }

        public interface IDocument
        {
            string Name { get; set; }
            bool NameSpecified { get; }
            string Number { get; set; }
            bool NumberSpecified { get; }
            /// <summary>
            /// Dates are nullable, so an absent date can be null instead of DateTime.MinValue.
            /// </summary>
            DateTime? IssueDate { get; set; }
            bool IssueDateSpecified { get; }
            string ID { get; set; }
            bool IDSpecified { get; }
        }

        public interface IBasicStrictDocument : IDocument
        {
            string Series { get; set; }
            bool SeriesSpecified { get; }
            DateTime? DurationStart { get; set; }
            bool DurationStartSpecified { get; }
            DateTime? DurationStop { get; set; }
            bool DurationStopSpecified { get; }
        }

        /// <summary>
        /// Adds no members; it only gives request documents a separate type over the
        /// strict-document contract.
        /// </summary>
        public interface IBasicRequestDocument : IBasicStrictDocument
        {
        }

        public interface IRequestDocument<TDRequestDocument> : IBasicRequestDocument
            where TDRequestDocument : struct
        {
            /// <summary>
            /// Unlike the other members, RequestDocumentType is neither nullable nor paired with a
            /// Specified flag, so it holds a value even when unset: the enum's zero value.
            /// </summary>
            TDRequestDocument RequestDocumentType { get; set; }
        }

        public interface IAttachment<TFileDesc, TAttachmentFile, TReceivedInPaper, TQuantity>
            where TFileDesc : IFileDesc<TAttachmentFile>
            where TAttachmentFile : IAttachmentFile
            where TReceivedInPaper : IReceivedInPaper<TQuantity>
            where TQuantity : IQuantity
        {
            string Desc { get; set; }
            bool DescSpecified { get; }
            TFileDesc FileDesc { get; set; }
            TReceivedInPaper ReceivedInPaper { get; set; }
        }

        public interface IFileDesc<TAttachmentFile> where TAttachmentFile : IAttachmentFile
        {
            TAttachmentFile File { get; set; }
            /// <summary>
            /// Signature reuses the attachment-file type, so each signature is described like the
            /// file itself, by URI, checksum, size and creation date.
            /// </summary>
            List<TAttachmentFile> Signature { get; set; }
        }

        public interface IAttachmentFile
        {
            string FileURI { get; set; }
            bool FileURISpecified { get; }
            string MD5Sum { get; set; }
            bool MD5SumSpecified { get; }
            string FileSize { get; set; }
            bool FileSizeSpecified { get; }
            DateTime? FileCreationDate { get; set; }
            bool FileCreationDateSpecified { get; }
        }

        public interface IReceivedInPaper<TQuantity> where TQuantity : IQuantity
        {
            /// <summary>
            /// Original and Copy share one quantity type, and each gives its own page and document
            /// counts.
            /// </summary>
            TQuantity Original { get; set; }
            TQuantity Copy { get; set; }
        }

        public interface IQuantity
        {
            /// <summary>
            /// These counts are plain ints with no Specified flag, so zero cannot be told apart
            /// from an unset value.
            /// </summary>
            int PageCount { get; set; }
            int DocCount { get; set; }
        }

        #endregion //Интерфейсы
    }
}
