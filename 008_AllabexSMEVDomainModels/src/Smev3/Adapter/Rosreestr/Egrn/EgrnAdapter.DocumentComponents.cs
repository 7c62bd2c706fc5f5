/*
 * Maps each EGRN XML document type to the set of document fields that type carries, and loads
 * typed EGRN documents through a get-edit-outcome object built from the SMEV 3 outbound data.
 * GetDocComponents is a static lookup that takes no instance state. Both GetEgrnDocAsync overloads
 * follow the same path. CreateGetEditOutcomeDoc builds a GetEditOutcome for the "EGRN_DOC" kind
 * from the out data. Its GetObjectAsync then receives the parent protocol, the link or links, and
 * a factory callback. That callback forwards each protocol and data item to
 * CreateDocObjectAsync<T>, together with the same out data the caller passed in.
 */
using Allabex.Core.Data;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn.V400_03_11_2018.EditInput;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn.V400_03_11_2018.EditOutcome;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn.V400_03_11_2018.GetEditOutcome.Egrn2EbapstWrapper;
using Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn.V400_03_11_2018.GetEditOutcome.Egrn2EbapstWrapper.Messages;
using Allabex.SMEV.DomainModels.Smev3.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.AbstractTypes;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.AbstractTypes.TDocumentIdentifier_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TWithError_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.DocumentTypes.BasicStrictDocument_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.DocumentTypes.BasicStrictDocumentDataDoc_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.DocumentTypes.StrictDocumentDataDoc_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.CadastralWorksSignKPT_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.ContourType_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_2_5.ObjectTypes.KadastrCostroiktsType_v0_3;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.PublicQuarterlyCadastralServiceType_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.PublicQuarterlyControlMeasuresType_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.PublicQuarterlyControlMeasuresType_v0_2.Document;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.PublicQuarterlyControlMeasuresType_v0_2.Document.Notification;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.RealEstateContractType_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.ConstructionProjectDocumentType_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.SelectiveControlMeasuresType_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.StateFixationCadastralService_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.ObjectTypes.TContractType_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.RequestDoc.DocumentStrictInfo_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.RequestDoc.DocumentType_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.RequestDoc.DocumentTypes.DocType_v0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.RequestDoc.DocumentTypes.LegalActAuthor_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.TComplaintProtocol_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.TComplaintProtocol_v0_2.QuarterlyControlMeasuresHardware;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.TComplaintProtocol_v0_2.SelectiveControlMeasures;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.TEgrnProtocol_v0_2;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.TEgrnProtocol_v0_2.PublicQuarterlyCadastralService;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.TEgrnProtocol_v0_2.StateFixationCadastralService;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn;

/// <summary>
/// Адаптер запросов/ответов/видов сведений для ППСК Роскадастр.
/// </summary>
public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter
  where TEgrnStatementXml : IEgrnStatementXml, new()
  where TEgrnRequestXml : IEgrnRequestXml, new()
{

  /// <summary>
  /// Получает значения компонентов документа для заданного типа XML.
  /// </summary>
  /// <param name="docType">The type of the doc.</param>
  /// <returns></returns>
  private static DocComponent GetDocComponents(XmlDocType docType)
  {
    // Each value ORs DocComponent members into one combined mask, so callers can test for a single
    // component with a bitwise check. The masks grow in layers. TDocument has 7 components.
    // TBasicStrictDocument adds Series, Issuer, DurationStart, DurationStop and NotaryInfo, giving
    // 12. TLegalAct adds OfficialPublicationSource for 13, and TInterdepDocument adds
    // AccountNumber for 14. The request types are the exception: they have no DocumentType or
    // RepresentativeDocType, and TRequestDocument is the only one with RequestDocumentType. The
    // collection initializer calls Add, so listing the same XmlDocType twice throws
    // ArgumentException on the first call.
    Dictionary<XmlDocType, DocComponent> docsCache = new()
    {
      { XmlDocType.TDocument, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes },
      { XmlDocType.TBasicStrictDocument, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
      { XmlDocType.TBasicRequestDocument, DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series },
      { XmlDocType.TRequestDocument, DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.RequestDocumentType },
      { XmlDocType.TStrictDocument, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
      { XmlDocType.TConfirmPrivilege, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
      { XmlDocType.TDocumentSeries, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series },
      { XmlDocType.TDocumentWithNumber, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
      { XmlDocType.TIdDocumentRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
      { XmlDocType.TLegalAct, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.OfficialPublicationSource },
      { XmlDocType.TInterdepDocument, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.OfficialPublicationSource | DocComponent.AccountNumber },
      { XmlDocType.TLegalActRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.OfficialPublicationSource },
      { XmlDocType.TMapPlanDocumentRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.OfficialPublicationSource },
      { XmlDocType.TOtherDocumentRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
      { XmlDocType.TPaymentDocument, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.PaymentInfo },
      { XmlDocType.TPaymentDocumentRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo | DocComponent.PaymentInfo },
      { XmlDocType.TPowerOfAttorneyRestr, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer | DocComponent.DurationStart | DocComponent.DurationStop | DocComponent.NotaryInfo },
      { XmlDocType.TDecisionAuthority, DocComponent.DocumentType | DocComponent.RepresentativeDocType | DocComponent.Name | DocComponent.Number | DocComponent.IssueDate | DocComponent.Attachment | DocComponent.Notes | DocComponent.Series | DocComponent.Issuer }
    };

    // An XmlDocType without an entry in the table is not given a default mask. Instead, the
    // exception built by GetUnknownDocTypeException is thrown, so every new document type must be
    // added above before it can be used. For example, TDecisionAuthority resolves to its 9
    // components: the 7 base ones plus Series and Issuer. TDocumentSeries resolves to the 7 base
    // ones plus Series, giving 8.
    return docsCache.TryGetValue(docType, out DocComponent components)
      ? components
      : throw GetUnknownDocTypeException(docType);
  }

  /// <summary>
  /// Gets the egrn docs asynchronous.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="parentProtocol">The parent protocol.</param>
  /// <param name="outData">The out data.</param>
  /// <param name="links">The links.</param>
  /// <param name="cancellationToken">The cancellation token.</param>
  /// <returns></returns>
  private async Task<Dictionary<string, T>> GetEgrnDocAsync<T>(Protocol parentProtocol, Smev3OutData outData, List<int> links, CancellationToken cancellationToken)
    where T : TDocument
  {
    // The result is a dictionary with string keys and one T per object that GetObjectAsync
    // produces for the given links. The discarded second lambda parameter is not used in building
    // a document. The lambda captures outData, so every document in the batch is built against the
    // same outbound data that created the GetEditOutcome. ConfigureAwait(false) means the
    // continuation does not need to resume on the caller's synchronization context. The
    // cancellation token is passed both to GetObjectAsync and to each CreateDocObjectAsync call,
    // so cancellation can stop the lookup as well as the construction of each document.
    return await CreateGetEditOutcomeDoc(outData)
      .GetObjectAsync<T>(parentProtocol, links, (protocol, _, data, ct) => CreateDocObjectAsync<T>(protocol, outData, data, ct), cancellationToken)
      .ConfigureAwait(false);
  }

  /// <summary>
  /// Gets the egrn doc asynchronous.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="parentProtocol">The parent protocol.</param>
  /// <param name="outData">The out data.</param>
  /// <param name="link">The link.</param>
  /// <param name="cancellationToken">The cancellation token.</param>
  /// <returns></returns>
  private async Task<T> GetEgrnDocAsync<T>(Protocol parentProtocol, Smev3OutData outData, int link, CancellationToken cancellationToken)
    where T : TDocument
  {
    // This single-link overload mirrors the list overload. It builds a fresh GetEditOutcome for
    // "EGRN_DOC" and uses the same factory lambda, but it passes one link and returns a single T
    // rather than a keyed dictionary. Because both overloads route through CreateGetEditOutcomeDoc
    // and CreateDocObjectAsync<T>, a change to how EGRN documents are built or typed affects them
    // in the same way. The constraint that T derives from TDocument lets either overload request
    // any document subtype from the same source.
    return await CreateGetEditOutcomeDoc(outData)
      .GetObjectAsync<T>(parentProtocol, link, (protocol, _, data, ct) => CreateDocObjectAsync<T>(protocol, outData, data, ct), cancellationToken)
      .ConfigureAwait(false);
  }

  /// <summary>
  /// Creates the get edit outcome egrn DOC.
  /// </summary>
  /// <param name="outData">The out data.</param>
  /// <returns></returns>
  private GetEditOutcome CreateGetEditOutcomeDoc(Smev3OutData outData) => CreateGetEditOutcomeAsync(outData, "EGRN_DOC");
}
