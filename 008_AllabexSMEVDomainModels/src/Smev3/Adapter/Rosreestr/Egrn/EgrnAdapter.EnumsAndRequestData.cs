/*
 * Builds parts of an EGRN request XML and declares private enums that classify XML document,
 * object and subject types and their optional components. Each async builder reads request values
 * from the supplied DataSet by cell position and column name, and returns one XML container.
 * GetRequiredDataAsync wraps the base class's RequiredData in an access act.
 * GetRequestDataActionAsync pairs a signature flag with an item from
 * GetRequestDataActionItemAsync. GetDocumentAsync loads, downloads, checks and signs one document
 * image, returns its file descriptor and appends the file and its signature to the shared
 * Attachments list.
 */
using Allabex.Archiver;
using Allabex.DbClient;
using Allabex.SMEV.DomainModels.Resources.Types;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainModels.Tools.Helpers;
using Allabex.SMEV.DomainObjects.Images;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.RequestEGRN_v0_18;
using Allabex.SMEV.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.Commons.TDocument_v0_1;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.Rosreestr.Egrn
{
  /// <summary>
  /// Представляет базовый класс для реализации адаптеров операций получения сведений из ЕГРН.
  /// </summary>
  /// <typeparam name="TEgrnStatementXml">Параметр, описывающий тип XML сведений и заполнения его данными.</typeparam>
  /// <typeparam name="TEgrnRequestXml">Параметр, описывающий тип XML запроса и заполнения его данными.</typeparam>
  public abstract partial class EgrnAdapter<TEgrnStatementXml, TEgrnRequestXml> : EgrnAdapter where TEgrnStatementXml : IEgrnStatementXml, new() where TEgrnRequestXml : IEgrnRequestXml, new()
  {
    /// <summary>
    /// Типы XML-документов.
    /// </summary>
    private enum XmlDocType
    {
      /// <summary>
      /// Numbering starts at 1, so the default value 0 matches no document type.
      /// </summary>
      TDocument = 1,
      TBasicStrictDocument = 2,
      TBasicRequestDocument = 3,
      TRequestDocument = 4,
      TStrictDocument = 5,
      TConfirmPrivilege = 6,
      TDocumentSeries = 7,
      TDocumentWithNumber = 8,
      TIdDocumentRestr = 9,
      TLegalAct = 10,
      TInterdepDocument = 11,
      TLegalActRestr = 12,
      TMapPlanDocumentRestr = 13,
      TOtherDocumentRestr = 14,
      TPaymentDocument = 15,
      TPaymentDocumentRestr = 16,
      TPowerOfAttorneyRestr = 17,
      TDecisionAuthority = 18,
    }

    /// <summary>
    /// Типы XML-объектов недвижимости.
    /// </summary>
    private enum XmlObjectType
    {
      /// <summary>
      /// Starts at 1 like the other type enums, so 0 matches no object type.
      /// </summary>
      TBasicObject = 1,
      TEGRNRequestObject = 2,
      TInterdepObject = 3,
      TObject = 4,
      TPikObject = 5,
    }

    /// <summary>
    /// Типы XML-сущностей.
    /// </summary>
    private enum XmlSubjectType
    {
      /// <summary>
      /// Starts at 1, so these values differ from the zero-based EGRNRequestOwnerParamsSubjectType
      /// even where member names match.
      /// </summary>
      TBasicOrganization = 1,
      TEGRNRequestOrganization = 2,
      TInterdepOrganization = 3,
      TOrganization = 4,
      TBasicOtherSubject = 5,
      TEGRNRequestOtherSubject = 6,
      TOtherSubject = 7,
      TBasicPerson = 8,
      TBasicRegistrar = 9,
      TStructRegistrar = 10,
      TRegistrar = 11,
      TEGRNRequestOwner = 12,
      TEGRNRequestPerson = 13,
      TEGRNRequestPreviligedPerson = 14,
      TInterdepPreviligedPerson = 15,
      TPerson = 16,
      TStrictPerson = 17,
      TPersonForm2 = 18,
      TPreviligedPerson = 19,
      TPreviligedPersonForm2 = 20,
      TCity = 21,
      TCountry = 22,
      TRFSubject = 23,
    }

    /// <summary>
    /// Each member is a distinct single bit, so components combine with bitwise OR and are tested
    /// individually; for example Name | Number equals 0b1100, which is 12.
    /// </summary>
    [Flags]
    private enum DocComponent
    {
      /// <summary>
      /// The sixteen bits run from 1 up to 1 &lt;&lt; 15, so every combination fits in the default
      /// int underlying type.
      /// </summary>
      DocumentType = 0b1,
      RepresentativeDocType = 0b10,
      Name = 0b100,
      Number = 0b1000,
      IssueDate = 0b10000,
      Attachment = 0b100000,
      Notes = 0b1000000,
      Series = 0b10000000,
      Issuer = 0b100000000,
      DurationStart = 0b1000000000,
      DurationStop = 0b10000000000,
      NotaryInfo = 0b100000000000,
      RequestDocumentType = 0b1000000000000,
      OfficialPublicationSource = 0b10000000000000,
      AccountNumber = 0b100000000000000,
      PaymentInfo = 0b1000000000000000,
    }

    [Flags]
    private enum SubjectComponent
    {
      /// <summary>
      /// The highest bit is 1 &lt;&lt; 21, which is still within int range.
      /// </summary>
      Name = 0b1,
      Kpp = 0b10,
      OrgParams = 0b100,
      OrgRegDoc = 0b1000,
      OrgAdr = 0b10000,
      OrgPreviousData = 0b100000,
      Ogrn = 0b1000000,
      OrgInn = 0b10000000,
      RegDate = 0b100000000,
      Fio = 0b1000000000,
      Sex = 0b10000000000,
      BirthDate = 0b100000000000,
      BirthPlace = 0b1000000000000,
      PersonDoc = 0b10000000000000,
      PersonAdr = 0b100000000000000,
      Citizenship = 0b1000000000000000,
      Snils = 0b10000000000000000,
      PersonInn = 0b100000000000000000,
      PersonPreviousData = 0b1000000000000000000,
      Registrator = 0b10000000000000000000,
      Country = 0b100000000000000000000,
      Subject = 0b1000000000000000000000,
    }

    [Flags]
    private enum ObjectComponent
    {
      /// <summary>
      /// Three single-bit components, so any combination lies between 0 and 7.
      /// </summary>
      CustomTypeDesc = 0b1,
      Address = 0b10,
      PhysicalProperties = 0b100,
    }

    /// <summary>
    /// Типы XML-сущности владельца из запроса ЕГРН.
    /// </summary>
    private enum EGRNRequestOwnerParamsSubjectType
    {
      /// <summary>
      /// Values are implicit and zero-based, 0 to 4, so casting to or from XmlSubjectType by number
      /// would pick the wrong member.
      /// </summary>
      TEGRNRequestOwner,
      TEGRNRequestOrganization,
      TCountry,
      TRFSubject,
      TCity,
    }

    /// <summary>
    /// Возвращает XML-контейнер, содержащий данные об обязательных параметрах, обеспечивающих доступ к запрашиваемым сведениям.
    /// </summary>
    protected new async Task<TRequestEGRNAccessAct> GetRequiredDataAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
      // The keyword new hides the base method of the same name, so callers see the wrapped
      // container; the base call supplies the single RequiredData item.
      var item = await base.GetRequiredDataAsync(parentProtocol, outData, data, cancellationToken)
        .ConfigureAwait(false);

      // The access act holds a list, here with exactly one element.
      return new TRequestEGRNAccessAct() { Any = new List<RequiredData>() { item } };
    }

    /// <summary>
    /// Возвращает XML-контейнер, содержащий данные о запросе сведений с подписанием запроса.
    /// </summary>
    protected async Task<TRequestDataAction> GetRequestDataActionAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
      // The signature flag is read as a nullable bool from the "signature" column at cell (0, 0)
      // before the item is awaited.
      return new TRequestDataAction
      {
        Signature = data.GetCellValue(0, 0, "signature").To<bool?>(),
        Item = await GetRequestDataActionItemAsync(parentProtocol, outData, data, cancellationToken)
          .ConfigureAwait(false)
      };
    }

    /// <summary>
    /// Возвращает XML-контейнер, содержащий информацию для извещения о готовности.
    /// </summary>
    protected async Task<TFileDesc> GetDocumentAsync(Protocol parentProtocol, Smev3OutData outData, DataSet data, CancellationToken cancellationToken)
    {
      // Every early exit below returns this default value and adds nothing to Attachments.
      var result = default(TFileDesc);

      var imagesId = data.GetCellValue(0, 0, "images").To<int?>();
      // A missing "images" value means there is no document to attach, so no child protocol is
      // created.
      if (imagesId == null)
      {
        return result;
      }

      var link = data.GetCellValue(0, 0, "link").To<string>();


      // A child protocol gathers the check errors for this document, and its HasErrors flag
      // decides whether to stop.
      var tProtocol = new Tools.Protocol($"Файлы документа (ИД = {link})");
      parentProtocol.InnerProtocols.Add(tProtocol);

      var imagesDataMap = await GetImagesDataAsync(outData.DataSource, new List<int> { imagesId.Value }, cancellationToken)
        .ConfigureAwait(false);
      // A null or empty map ends the method without recording an error in the protocol.
      if (imagesDataMap == null || 0 == imagesDataMap.Count)
        return result;

      var imageData = CheckDocImagesData(tProtocol, imagesDataMap);
      if (tProtocol.HasErrors)
        return result;

      // The download and file check take lists; because the same ImageData instance is placed
      // here, imageDatas[0] later sees its LocalFile.
      var imageDatas = new List<ImageData> { imageData };
      await m_imagesTools.DownloadFilesAsync(outData.DataSource, imageDatas, cancellationToken)
        .ConfigureAwait(false);
      CheckImagesFiles(tProtocol, imageDatas);
      if (tProtocol.HasErrors)
        return result;

      var file = imageDatas[0].LocalFile;
      // The downloaded file is signed with the personal certificate from outData, giving a
      // separate signature file.
      var sigFile = SignFile(file, outData.PersonalCertificate);
      result = GetTFileDesc(file, sigFile);
      // The file is added before its signature, so both travel with the outgoing message as
      // attachments.
      Attachments.AddRange(new[] { file, sigFile });

      return result;
    }
  }
}
