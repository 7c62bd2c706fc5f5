/*
 * Adds to the partial EgrnStatement a transfer-mode enum and generic contracts for a statement
 * request with attachments. Each schema version passes its own region, sender, action-code and
 * attachment types as type arguments, as the v1_1_2 and v1_2_2 requestType classes do. Shared code
 * can then handle either version through IRequestType.
 */
using System.Collections.Generic;
using Allabex.SMEV.XML.XML;

namespace Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN
{
    public partial class EgrnStatement
    {
        /// <summary>
        /// Способ передачи вложений заявления (значения совпадают с AttachmentTransferType версий схемы)
        /// </summary>
        public enum AttachmentTransferType
        {
            /// <summary>
            /// Ссылка на файл в хранилище СМЭВ (AttachmentFSLink)
            /// </summary>
            SMEVFTP = 1,

            /// <summary>
            /// Вложения в сообщении (IsMTOMAttachmentContent)
            /// </summary>
            Attachments = 2,
        }

        #region Интерфейсы

        /// <summary>
        /// Заявление (запрос) с вложениями, общее для версий схемы
        /// </summary>
        public interface IRequestType<TDRegionsRF, TSenderTypes, TDActionCode, TAttachmentRequestType,
            TValidatedStructuredAttachmentFormat, TStructuredAttachmentFormat, TAttachmentTransferType>
            : IRequestType, IXml
            where TDRegionsRF : struct
            where TSenderTypes : struct
            where TDActionCode : struct
            where TAttachmentTransferType : struct
        {
            /// <summary>
            /// Region, SenderType and ActionCode are nullable because their type parameters are
            /// constrained to structs, so an unset value is null rather than the enum's first
            /// member.
            /// </summary>
            TDRegionsRF? Region { get; set; }
            TSenderTypes? SenderType { get; set; }
            TDActionCode? ActionCode { get; set; }
            TAttachmentRequestType Attachment { get; set; }
        }

        /// <summary>
        /// The two format parameters are unconstrained, so this contract does not require them to
        /// implement the format interfaces below. The classes that v1_1_2 and v1_2_2 pass do
        /// implement them.
        /// </summary>
        public interface IAttachmentRequestType<TValidatedStructuredAttachmentFormat, TStructuredAttachmentFormat,
            TAttachmentTransferType>
            where TAttachmentTransferType : struct
        {
            bool Item { get; set; }
            TAttachmentTransferType AttachmentTransferType { get; set; }
            TValidatedStructuredAttachmentFormat RequestDescription { get; set; }
            /// <summary>
            /// RequestDescription holds one file of the validated format while Statement holds a
            /// list of them; File lists attachments of the other format type.
            /// </summary>
            List<TValidatedStructuredAttachmentFormat> Statement { get; set; }
            List<TStructuredAttachmentFormat> File { get; set; }
        }

        public interface ITValidatedStructuredAttachmentFormat
        {
            bool IsUnstructuredFormat { get; set; }
            bool IsZippedPacket { get; set; }
            string FileName { get; set; }
        }

        /// <summary>
        /// Declares the same three members as ITValidatedStructuredAttachmentFormat, but as a
        /// separate interface, so the two formats stay distinct types.
        /// </summary>
        public interface ITStructuredAttachmentFormat
        {
            bool IsUnstructuredFormat { get; set; }
            bool IsZippedPacket { get; set; }
            string FileName { get; set; }
        }

        #endregion //Интерфейсы
    }
}
