/*
 * Builds the request object sent with an EGRN statement from values read at position 0, 0 of a
 * DataSet and from a list of attachment paths. GetStatementRequestXml first builds the attachment
 * description through GetAttachmentRequest. It then sets the region, external number and sender
 * type, and sets an action code for test messages only. The attachment description lists fixed
 * request and statement entries plus one entry per supplied path, and chooses the transfer type
 * from the archive size. Two private helpers carry numeric values into the version-specific enums.
 */
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using static Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.EgrnStatement;
using Allabex.SMEV.XML.Extensions;
using Allabex.SMEV.XML.XML;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Генерация запроса по статусам ЕГРН
/// </summary>
public abstract class EgrnStatementXml<TRequestType,
    TDRegionsRF,
    TSenderTypes,
    TDActionCode,
    TAttachmentRequestType,
    TValidatedStructuredAttachmentFormat,
    TStructuredAttachmentFormat,
    TAttachmentTransferType> : IEgrnStatementXml
    where TRequestType : IRequestType<
        TDRegionsRF,
        TSenderTypes,
        TDActionCode,
        TAttachmentRequestType,
        TValidatedStructuredAttachmentFormat,
        TStructuredAttachmentFormat,
        TAttachmentTransferType>, new()
    where TDRegionsRF : struct
    where TSenderTypes : struct
    where TDActionCode : struct
    where TAttachmentRequestType : IAttachmentRequestType<
        TValidatedStructuredAttachmentFormat,
        TStructuredAttachmentFormat,
        TAttachmentTransferType>, new()
    where TValidatedStructuredAttachmentFormat : ITValidatedStructuredAttachmentFormat, new()
    where TStructuredAttachmentFormat : ITStructuredAttachmentFormat, new()
    where TAttachmentTransferType : struct, System.Enum
{
    /// <inheritdoc />
    public abstract string XSD { get; }

    /// <inheritdoc />
    public IXml GetStatementRequestXml(List<string> attachments, DataSet data, long zipSize)
    {
        // zipSize affects nothing except the transfer type chosen inside this attachment
        // description.
        var attachment = this.GetAttachmentRequest(attachments, zipSize);

        // Region is matched by the enum's XML enum value rather than its member name, and a
        // region_code cell that converts to null leaves Region null through the ?. chain.
        // sender_type is read as an int and carried into TSenderTypes by number.
        var request = new TRequestType()
        {
            Region = data.GetCellValue(0, 0, "region_code").To<string>()?.GetEnumValueByXmlEnumValue<TDRegionsRF?>(),
            ExternalNumber = data.GetCellValue(0, 0, "external_num").To<System.Guid?>().To<string>(),
            SenderType =
                EgrnStatementXml<TRequestType, TDRegionsRF, TSenderTypes, TDActionCode, TAttachmentRequestType,
                        TValidatedStructuredAttachmentFormat, TStructuredAttachmentFormat, TAttachmentTransferType>
                    .GetSenderType(
                        data.GetCellValue(0, 0, "sender_type")
                            .To<int>())
                .To<TSenderTypes?>(),
            Attachment = attachment,
        };

        // ActionCode is set only when is_test_message converts to exactly 1. A null, 0 or any
        // other number leaves it as the new request had it.
        var isTestMessage = data.GetCellValue(0, 0, "is_test_message").To<int?>();
        if (isTestMessage == 1)
        {
            request.ActionCode =
                data.GetCellValue(0, 0, "action_code").To<string>()?.GetEnumValueByXmlEnumValue<TDActionCode?>();
        }

        return request;
    }

    private TAttachmentRequestType GetAttachmentRequest(
        List<string> attachments,
        long zipSize)
    {
        // request.xml is described as a structured, zipped file and becomes RequestDescription.
        // statement.xml goes into the one-element Statement list.
        var requestAttachment = new TValidatedStructuredAttachmentFormat()
        {
            FileName = "request.xml",
            IsUnstructuredFormat = false,
            IsZippedPacket = true,
        };

        var statementAttachment = new TValidatedStructuredAttachmentFormat()
        {
            FileName = "statement.xml",
            IsUnstructuredFormat = false,
            IsZippedPacket = true,
        };

        var statementFile = new List<TValidatedStructuredAttachmentFormat>()
        {
            statementAttachment,
        };

        // The signature files for both XML documents always come first in File and are marked
        // unstructured, ahead of any caller-supplied attachments.
        var requestSigAttachment = new TStructuredAttachmentFormat()
        {
            FileName = "request.xml.sig",
            IsUnstructuredFormat = true,
            IsZippedPacket = true,
        };

        var statementXmlAttachment = new TStructuredAttachmentFormat()
        {
            FileName = "statement.xml.sig",
            IsUnstructuredFormat = true,
            IsZippedPacket = true,
        };

        var fileList = new List<TStructuredAttachmentFormat>()
        {
            requestSigAttachment,
            statementXmlAttachment,
        };

        // Only the file-name part of each path is kept. Two paths in different folders with the
        // same name therefore give two entries with equal names, and a null path gives an empty
        // name. An empty list still leaves the two signature entries in File.
        foreach (var attachmentPath in attachments)
        {
            var fileName = Path.GetFileName(attachmentPath) ?? string.Empty;
            var attachment = new TStructuredAttachmentFormat()
            {
                FileName = fileName,
                IsUnstructuredFormat = true,
                IsZippedPacket = true,
            };

            fileList.Add(attachment);
        }

        // An archive below 5242880 bytes goes as ordinary attachments, and one at or above that
        // size goes by SMEVFTP. For example, a zipSize of 5242879 gives Attachments and 5242880
        // gives SMEVFTP. The chosen value is then passed by number into TAttachmentTransferType,
        // so both enums must number their members the same way.
        var attachmentTransferType = zipSize < 5242880 ? AttachmentTransferType.Attachments : AttachmentTransferType.SMEVFTP;
        var result = new TAttachmentRequestType()
        {
            Item = true,
            AttachmentTransferType = GetAttachmentTransferType((int)attachmentTransferType),
            Statement = statementFile,
            File = fileList,
            RequestDescription = requestAttachment,
        };

        return result;
    }

    private static TAttachmentTransferType GetAttachmentTransferType(int value)
    {
        // Boxing to object lets the generic cast compile. Unboxing requires
        // TAttachmentTransferType to have int as its underlying type, otherwise it throws
        // InvalidCastException.
        return (TAttachmentTransferType)(object)value;
    }
    private static TSenderTypes GetSenderType(int value)
    {
        // The same numeric mapping applies to TSenderTypes, which must be int or an int-based enum
        // for the unboxing to succeed.
        return (TSenderTypes)(object)value;
    }
}
