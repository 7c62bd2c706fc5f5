/*
 * Builds the complex EGRN request by following chains of links from the current outgoing data,
 * through its parent protocol, to stored file content, and deserializing that XML into the parts
 * of the request. FormatComplexXmlRequestAsync fills the header, declarant, details and
 * delivery-details sections one at a time; each is set only when its whole link chain resolves. It
 * then collects one owner subject per matching subject link and builds the additions section from
 * them. Each subject comes from GetEGRNRequestOwnerParamsAsync, which uses a subject-type enum to
 * pick a type for the generic GetEgrnSubjectAsync; that method finds the file through the
 * signature link and the parent's subject links. Every stored XML is accepted either as a bare
 * element that declares the ns3 prefix or as a serialized message from which SoapTools extracts
 * the payload element.
 */
using Allabex.DbClient.Utilities;
using Allabex.Images.FileLoader;
using Allabex.SMEV.Common.Exceptions.Messages;
using Allabex.SMEV.Common.Tools.Initialize;
using Allabex.SMEV.Common.Tools.XML;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainModels.Tools.Executors;
using Allabex.SMEV.DomainModels.Tools.PureXml;
using Allabex.SMEV.XML.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.ResponseEGRN_v3_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TStatementCommons_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using TSubject_v0_1 = Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TSubject_v0_1;
using System.Xml.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Enums;
using Allabex.Core.DomainModels.Tools;
using Allabex.SMEV.DomainModels.Common.Exceptions.Data;
using Allabex.SMEV.DomainModels.Tools.Serializer;
using Allabex.SMEV.Utils.Tools.Serializer;
using Allabex.SMEV.XML.Data.XML.Smev3.SMEV.v_1_3.Message.Utils;
using Microsoft.Extensions.Logging;
using static Allabex.SMEV.DomainModels.Tools.PureXml.MapXmlPureStatement;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
    public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
        where TEgrnStatementXml : IEgrnStatementXml, new()
        where TEgrnRequestXml : IEgrnRequestXml, new()
    {
        /// <summary>
        /// Wraps the resolved subject as the Item of a new owner-params object; whatever
        /// GetEGRNRequestOwnerParamsSubjectAsync returns is stored unchanged, including an empty
        /// default subject.
        /// </summary>
        private async Task<TEGRNRequestOwnerParams> GetEGRNRequestOwnerParamsAsync(Protocol parentProtocol,
            Smev3OutData outData,
            EGRNRequestOwnerParamsSubjectType subjectType,
            int linkSubject,
            CancellationToken cancellationToken = default)
        {
            var result = new TEGRNRequestOwnerParams();
            result.Item = await GetEGRNRequestOwnerParamsSubjectAsync(parentProtocol, outData,
                subjectType, linkSubject, cancellationToken).ConfigureAwait(false);

            return result;
        }

        private async Task<TSubject_v0_1.TSubject> GetEGRNRequestOwnerParamsSubjectAsync(Protocol parentProtocol,
            Smev3OutData outData,
            EGRNRequestOwnerParamsSubjectType subjectType,
            int linkSubject,
            CancellationToken cancellationToken = default)
        {
            // Maps each enum value to the concrete XML type that the stored content is
            // deserialized into, so the enum chosen by the caller decides the runtime type of the
            // returned subject. A value outside the five listed cases throws a bare Exception.
            switch (subjectType)
            {
                case EGRNRequestOwnerParamsSubjectType.TEGRNRequestOrganization:
                    return await GetEgrnSubjectAsync<TEGRNRequestOrganization>(parentProtocol, outData,
                        linkSubject, cancellationToken).ConfigureAwait(false);
                case EGRNRequestOwnerParamsSubjectType.TCountry:
                    return await GetEgrnSubjectAsync<TCountry>(parentProtocol, outData,
                        linkSubject, cancellationToken).ConfigureAwait(false);
                case EGRNRequestOwnerParamsSubjectType.TRFSubject:
                    return await GetEgrnSubjectAsync<TRFSubject>(parentProtocol, outData,
                        linkSubject, cancellationToken).ConfigureAwait(false);
                case EGRNRequestOwnerParamsSubjectType.TCity:
                    return await GetEgrnSubjectAsync<TCity>(parentProtocol, outData,
                        linkSubject, cancellationToken).ConfigureAwait(false);
                case EGRNRequestOwnerParamsSubjectType.TEGRNRequestOwner:
                    return await GetEgrnSubjectAsync<TEGRNRequestOwner>(parentProtocol, outData,
                        linkSubject, cancellationToken).ConfigureAwait(false);
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Resolves the stored XML for one subject and deserializes it as TSubject. Every step of
        /// the match chain must succeed; if any step fails, a new, empty TSubject is returned
        /// instead of an error.
        /// </summary>
        private async Task<TSubject> GetEgrnSubjectAsync<TSubject>(Protocol? parentProtocol, Smev3OutData outData, int linkSubject,
            CancellationToken cancellationToken) where TSubject : new()
        {
            // The chain takes this data's signature link (LinkId Sign) and parses operation info
            // from its Value. In the parent's Smev3OutData it then finds the subject link whose
            // LinkId is linkSubject as text and whose Content begins with the operation's
            // ParentCode, compared ordinally. Last, it picks the file set whose Data equals that
            // link's Value. For linkSubject 3 the parent link needs LinkId "3". A null
            // parentProtocol, or a parent without that executor, ends the chain through the
            // null-conditional calls.
            if (outData.Link.FirstOrDefault(_ =>
                    _.LinkType == LinkType.Signature && _.LinkId == LinkId.Sign.ToString()) is
                { } linkOperationInfo && new SignatureInfoParser().TryParseOperationInfo(linkOperationInfo.Value,
                    out var operationInfo) &&
                parentProtocol?
                    .FindEntityProtocol<SmevMessageExecutor, Smev3OutData>()?
                    .OutData.Link.FirstOrDefault(_ => _.LinkType == LinkType.Subject && _.LinkId == linkSubject.ToString()
                                                                                     && _.Content.StartsWith(
                                                                                         operationInfo.ParentCode,
                                                                                         StringComparison.Ordinal)) is
                { } linkEgrnStatement &&
                outData.FilesDataSets.FirstOrDefault(_ => _.Data.Equals(linkEgrnStatement.Value)) is
                    { } fileDataOperationInfo)
            {
                string content;
                // Files not marked as uploaded are fetched through ContentProvider, and the Value
                // of the first returned entry is used. Uploaded files are read from disk, with
                // Data used as the path.
                if (!fileDataOperationInfo.IsUpload)
                {
                    var contents = await ContentProvider.GetContentAsync(
                        fileDataOperationInfo,
                        cancellationToken).ConfigureAwait(false);

                    content = contents.FirstOrDefault().Value;
                }
                else
                    content = File.ReadAllText(fileDataOperationInfo.Data);

                // A root that declares the ns3 prefix is taken as the payload itself. Otherwise
                // the text is treated as a serialized message and SoapTools extracts the inner
                // element. The content is parsed again for the chosen branch, so each branch works
                // on its own tree.
                var xElement = XElement.Parse(content).GetNamespaceOfPrefix("ns3") != null
                    ? XElement.Parse(content)
                    : SoapTools.GetMessageElementFromSerializedMessage(XElement.Parse(content));

                return new ConfigurationXmlSerializer(new XmlSerializer(null, XMLCodePage.Utf8),
                    true)
                    .Deserialize<TSubject>(xElement);
            }

            return new TSubject();
        }

        /// <summary>
        /// Assembles the TEGRNRequest section by section. Header, declarant, details and delivery
        /// details are optional: a section whose link chain does not resolve is left as the new
        /// request object holds it. The additions section is required and throws when no owner
        /// subject link is found.
        /// </summary>
        private async Task<TEGRNRequest> FormatComplexXmlRequestAsync(Protocol parentProtocol, Smev3OutData outData,
            CancellationToken cancellationToken = default)
        {
            var requestXml = new TEGRNRequest();
            {
                // The header chain has four steps. First a Simple link named TEGRNRequestHeader in
                // this data. Then the parent Smev3OutData's link of the same name whose Value
                // equals this link's LinkId. Then the parent OutputData's Subject link whose
                // LinkId equals that parent link's IdLink. Last, the file set whose Data equals
                // that subject link's Value. The three later sections repeat this chain with their
                // own link names.
                if (outData.Link.FirstOrDefault(_ => _.LinkType == LinkType.Simple
                                                     && _.LinkId == LinkId.TEGRNRequestHeader.ToString()) is { } link &&
                    parentProtocol.FindEntityProtocol<SmevMessageExecutor, Smev3OutData>()?.OutData.Link.FirstOrDefault(
                        _ =>
                            _.LinkType == LinkType.Simple && _.LinkId == LinkId.TEGRNRequestHeader.ToString() &&
                            _.Value == link.LinkId) is { } parentLink &&
                    parentProtocol.FindEntityProtocol<SmevMessageExecutor, OutputData>()?.OutData.Link.FirstOrDefault(_ =>
                            _.LinkType == LinkType.Subject
                            && _.LinkId == parentLink.IdLink) is
                        { } parentLinkSubject &&
                    outData.FilesDataSets.FirstOrDefault(_ => _.Data.Equals(parentLinkSubject.Value)) is
                        { } fileDataOperationInfo)
                {
                    // First() is used on the fetched contents, so an empty result throws here
                    // instead of leaving the header unset.
                    var contents = await ContentProvider.GetContentAsync(fileDataOperationInfo,
                        cancellationToken).ConfigureAwait(false);

                    requestXml.TEGRNRequestHeader =
                        new ConfigurationXmlSerializer(new XmlSerializer(null, XMLCodePage.Utf8),
                                true)
                            .Deserialize<TEGRNRequestHeader>(XElement.Parse(contents.First().Value).GetNamespaceOfPrefix("ns3") != null
                            ? XElement.Parse(contents.First().Value)
                            : SoapTools.GetMessageElementFromSerializedMessage(XElement.Parse(contents.First().Value)));
                }
            }

            {
                if (outData.Link.FirstOrDefault(_ => _.LinkType == LinkType.Simple
                                                     && _.LinkId == LinkId.TEGRNRequestDeclarant.ToString()) is { } linkDeclarant &&
                    parentProtocol.FindEntityProtocol<SmevMessageExecutor, Smev3OutData>()?.OutData.Link.FirstOrDefault(
                        _ =>
                            _.LinkType == LinkType.Simple && _.LinkId == LinkId.TEGRNRequestDeclarant.ToString() &&
                            _.Value == linkDeclarant.LinkId) is { } parentLink &&
                    parentProtocol.FindEntityProtocol<SmevMessageExecutor, OutputData>()?.OutData.Link.FirstOrDefault(_ =>
                            _.LinkType == LinkType.Subject
                            && _.LinkId == parentLink.IdLink) is
                        { } parentLinkSubject &&
                    outData.FilesDataSets.FirstOrDefault(_ => _.Data.Equals(parentLinkSubject.Value)) is
                        { } fileDataOperationInfo)
                {
                    var contents = await ContentProvider.GetContentAsync(fileDataOperationInfo,
                        cancellationToken).ConfigureAwait(false);

                    var contentKeys = contents.First().Key;
                    // The first content key's OptionalData names the declarant kind. When the key
                    // is absent or the text is blank, Org is assumed. Enum.Parse throws on a name
                    // that is not a TEGRNRequestDeclarantType member.
                    var typeDeclarant = TEGRNRequestDeclarantType.Org;
                    if (contentKeys is { } && !string.IsNullOrWhiteSpace(contentKeys.OptionalData))
                        typeDeclarant =
                            Enum.Parse<TEGRNRequestDeclarantType>(contentKeys.OptionalData);

                    var xElement = XElement.Parse(contents.First().Value).GetNamespaceOfPrefix("ns3") != null
                        ? XElement.Parse(contents.First().Value)
                        : SoapTools.GetMessageElementFromSerializedMessage(XElement.Parse(contents.First().Value));

                    // TypeDeclarentToType chooses the declarant's runtime type from the kind, and
                    // that type is passed to the non-generic Deserialize. Item therefore holds
                    // whichever concrete declarant class matches the kind.
                    requestXml.TEGRNRequestDeclarant = new TEGRNRequestDeclarant
                    {
                        Item = new ConfigurationXmlSerializer(new XmlSerializer(null, XMLCodePage.Utf8),
                                true)
                            .Deserialize(TEGRNRequestDeclarant.TypeDeclarentToType(typeDeclarant), xElement)
                    };
                }
            }

            {
                if (outData.Link.FirstOrDefault(_ => _.LinkType == LinkType.Simple
                                                     && _.LinkId == LinkId.TEGRNRequestDetails.ToString()) is { } linkDetails &&
                    parentProtocol.FindEntityProtocol<SmevMessageExecutor, Smev3OutData>()?.OutData.Link.FirstOrDefault(
                        _ =>
                            _.LinkType == LinkType.Simple && _.LinkId == LinkId.TEGRNRequestDetails.ToString() &&
                            _.Value == linkDetails.LinkId) is { } parentLink &&
                    parentProtocol.FindEntityProtocol<SmevMessageExecutor, OutputData>()?.OutData.Link.FirstOrDefault(_ =>
                            _.LinkType == LinkType.Subject
                            && _.LinkId == parentLink.IdLink) is
                        { } parentLinkSubject &&
                    outData.FilesDataSets.FirstOrDefault(_ => _.Data.Equals(parentLinkSubject.Value)) is
                        { } fileDataOperationInfo)
                {
                    var contents = await ContentProvider.GetContentAsync(fileDataOperationInfo,
                        cancellationToken).ConfigureAwait(false);

                    requestXml.TEGRNRequestDetails =
                        new ConfigurationXmlSerializer(new XmlSerializer(null, XMLCodePage.Utf8),
                                true)
                            .Deserialize<TEGRNRequestDetails>(XElement.Parse(contents.First().Value).GetNamespaceOfPrefix("ns3") != null
                            ? XElement.Parse(contents.First().Value)
                            : SoapTools.GetMessageElementFromSerializedMessage(XElement.Parse(contents.First().Value)));
                }
            }

            {
                if (outData.Link.FirstOrDefault(_ => _.LinkType == LinkType.Simple
                                                     && _.LinkId == LinkId.TEGRNRequestDeliveryDetails.ToString()) is { } linkDeliveryDetails &&
                    parentProtocol.FindEntityProtocol<SmevMessageExecutor, Smev3OutData>()?.OutData.Link.FirstOrDefault(
                        _ =>
                            _.LinkType == LinkType.Simple && _.LinkId == LinkId.TEGRNRequestDeliveryDetails.ToString() &&
                            _.Value == linkDeliveryDetails.LinkId) is { } parentLink &&
                    parentProtocol.FindEntityProtocol<SmevMessageExecutor, OutputData>()?.OutData.Link.FirstOrDefault(_ =>
                            _.LinkType == LinkType.Subject
                            && _.LinkId == parentLink.IdLink) is
                        { } parentLinkSubject &&
                    outData.FilesDataSets.FirstOrDefault(_ => _.Data.Equals(parentLinkSubject.Value)) is
                        { } fileDataOperationInfo)
                {
                    var contents = await ContentProvider.GetContentAsync(fileDataOperationInfo,
                        cancellationToken).ConfigureAwait(false);

                    requestXml.TEGRNRequestDeliveryDetails =
                        new ConfigurationXmlSerializer(new XmlSerializer(null, XMLCodePage.Utf8),
                                true)
                            .Deserialize<TEGRNRequestDeliveryDetails>(XElement.Parse(contents.First().Value).GetNamespaceOfPrefix("ns3") != null
                            ? XElement.Parse(contents.First().Value)
                            : SoapTools.GetMessageElementFromSerializedMessage(XElement.Parse(contents.First().Value)));
                }
            }

            // Collects one entry per visited owner subject link, in link order; this list becomes
            // the Params of the additions section.
            var mainSubject = new List<TSubject_v0_1.TSubject>();
            {
                // The owner section needs a Simple EGRNRequestOwnerParams link in this data and a
                // parent link of the same name whose Value equals its LinkId. parentLink.Value is
                // then used as the prefix for the parent's subject links.
                if (outData.Link.FirstOrDefault(_ => _.LinkType == LinkType.Simple
                                                     && _.LinkId == LinkId.EGRNRequestOwnerParams.ToString()) is { } link1 &&
                    parentProtocol.FindEntityProtocol<SmevMessageExecutor, Smev3OutData>()?.OutData.Link.FirstOrDefault(
                        _ =>
                            _.LinkType == LinkType.Simple && _.LinkId == LinkId.EGRNRequestOwnerParams.ToString() &&
                            _.Value == link1.LinkId) is { } parentLink)
                {
                    // Subject links whose Content starts with link1.LinkId are visited in numeric
                    // order of the suffix after the last underscore. For Content "x_10" the slice
                    // is "_10" and removing the underscore gives 10, so it sorts after "x_2"
                    // instead of before it as text would. A suffix that is not an integer makes
                    // int.Parse throw.
                    foreach (var qLink in outData.Link
                        .Where(_ => _.LinkType == LinkType.Subject && _.Content.StartsWith(link1.LinkId, StringComparison.Ordinal))
                        .OrderBy(_ => int.Parse(_.Content[_.Content.LastIndexOf('_')..].Replace("_", string.Empty))))
                    {
                        // A fresh owner-params object is added even when the lookups below fail.
                        // The list length therefore equals the number of visited links, not the
                        // number that resolved.
                        var ownerParams = new TEGRNRequestOwnerParams();
                        // Matches the parent OutputData subject link that starts with
                        // parentLink.Value and ends with the same "_N" suffix as qLink. It then
                        // finds the Smev3Data entry holding a Simple subject-type link whose
                        // Content is link1.LinkId and whose Value is qLink.Content, where
                        // parentLinkSubject.IdLink starts with that link's LinkId. The same
                        // predicate is applied again to fetch that link itself.
                        if (parentProtocol.FindEntityProtocol<SmevMessageExecutor, OutputData>()?.OutData.Link
                                .FirstOrDefault(_ =>
                                    _.LinkType == LinkType.Subject
                                    && _.Content.StartsWith(parentLink.Value, StringComparison.Ordinal)
                                    && _.Content.EndsWith(qLink.Content[qLink.Content.LastIndexOf('_')..])
                                ) is
                            { } parentLinkSubject &&
                            outData.Smev3Data.FirstOrDefault(_ => _.Link.Any(t => t.LinkType == LinkType.Simple
                                                                                  && t.LinkId == LinkId.EGRNRequestOwnerParamsSubjectType.ToString()
                                                                                  && t.Content == link1.LinkId
                                                                                  && t.Value == qLink.Content
                                                                                  && parentLinkSubject.IdLink.StartsWith(t.LinkId, StringComparison.Ordinal)
                                                                                  )) is { } smevRequest &&
                            smevRequest.Link.FirstOrDefault(_ => _.LinkType == LinkType.Simple
                                                                 && _.LinkId == LinkId.EGRNRequestOwnerParamsSubjectType.ToString()
                                                                 && _.Content == link1.LinkId
                                                                 && _.Value == qLink.Content
                                                                 && parentLinkSubject.IdLink.StartsWith(_.LinkId, StringComparison.Ordinal)) is { } linkMainSubject
                            )
                        {
                            if (outData.FilesDataSets.FirstOrDefault(_ => _.Data.Equals(parentLinkSubject.Value)) is
                                    { } fileDataOperationInfo)
                            {
                                var contents = await ContentProvider.GetContentAsync(
                                    fileDataOperationInfo,
                                    cancellationToken).ConfigureAwait(false);

                                // The first key's OptionalData selects the subject type, which
                                // defaults to organization when the key or its text is empty. An
                                // unknown name makes Enum.Parse throw.
                                var contentKeys = contents.FirstOrDefault().Key;
                                var typeDeclarant = EGRNRequestOwnerParamsSubjectType.TEGRNRequestOrganization;
                                if (contentKeys is { } && !string.IsNullOrWhiteSpace(contentKeys.OptionalData))
                                    typeDeclarant =
                                        Enum.Parse<EGRNRequestOwnerParamsSubjectType>(contentKeys.OptionalData);

                                // Only uploaded files are accepted for owner subjects; a file not
                                // marked as uploaded throws NotSupportedException.
                                if (!fileDataOperationInfo.IsUpload)
                                    throw new NotSupportedException();

                                // The subject number is the text after the first underscore of
                                // linkMainSubject.Content, which the filter above made equal to
                                // link1.LinkId; for "p_4" it is 4. GetEgrnSubjectAsync then looks
                                // for a parent subject link with that number as its LinkId.
                                ownerParams = await GetEGRNRequestOwnerParamsAsync(parentProtocol,
                                    outData,
                                    typeDeclarant,
                                    int.Parse(linkMainSubject.Content[(linkMainSubject.Content.IndexOf('_', StringComparison.Ordinal) + 1)..]),
                                    cancellationToken).ConfigureAwait(false);

                            }
                        }

                        mainSubject.Add(ownerParams.Item);
                    }
                }

                // This check sits outside the owner-link branch, so it is also reached when the
                // owner link pair is missing. The message names the parent protocol and this
                // data's entity id.
                if (mainSubject.Any() == false)
                {
                    throw new InvalidSxemDataException(
                        $"Отсутствуют данные запроса EGRNRequestOwnerParams на основании ParentProtocol {parentProtocol.IdProtocol}, " +
                        $"OutData {outData.IdEntity}.");
                }

                // Params keeps the list order, so the numeric suffix order above becomes the order
                // of the request parameters. The two boolean settings from outData are mapped to
                // Permitted/Prohibited and Get/NotGet.
                requestXml.TEGRNRequestAdditions = new TEGRNRequestAdditions
                {
                    RequestKind = outData.GetKindProviding(),
                    Params = mainSubject.Select(TEGRNRequestParams.Create).ToArray(),
                    RSWriteAccess = outData.GetRecordSess()
                        ? RSWriteAccess.Permitted
                        : RSWriteAccess.Prohibited,
                    GetSuspensionCondition = outData.GetInfoForPausedTransactions()
                        ? GetSuspensionCondition.Get
                        : GetSuspensionCondition.NotGet
                };
            }

            // Sections whose chains did not resolve are returned unset; only the additions section
            // is always filled once this point is reached.
            return requestXml;
        }
    }
}
