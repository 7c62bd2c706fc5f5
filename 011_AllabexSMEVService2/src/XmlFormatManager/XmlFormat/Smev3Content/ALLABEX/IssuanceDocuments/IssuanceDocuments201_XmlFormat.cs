/*
 * Turns an incoming FormDataRequest from the IssuanceDocuments v2.0.1 schema into database work or
 * a reply, depending on which item the request carries. For an issuance-documents item, the nested
 * request tree is flattened into six in-memory DataTables. Their rows refer to one another through
 * freshly generated ROW_GUID values, and every row carries the same LINK_IN_REQ. The tables are
 * then pushed to temp tables on one database client, and a stored procedure saves them. Cancel and
 * text items instead call procedures from the base class and send a fixed FormDataResponse.
 * Reserved negative order ids short-circuit all three paths into canned test replies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.IssuanceDocuments;
using Allabex.SMEV.Service2.XmlFormatManager.XmlProcessing;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.IssuanceDocuments.v2_0_1;
using Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v2_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v2_0_1.IssuanceDocuments_v2_0_1;
using static Allabex.SMEV.XML.Data.XML.Smev3.ALLABEX.IssuanceDocuments.v2_0_1.IssuanceDocumentsTypes_v2_0_1;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.IssuanceDocuments
{
	/// <summary>
	/// Binds the generic IssuanceDocuments base to the v2.0.1 request and response types; only the
	/// concrete processing, table layout and test handling live here.
	/// </summary>
	public class IssuanceDocuments201_XmlFormat :
	    IssuanceDocuments_XmlFormat<FormDataRequestType, FormDataResponseType>
	{
		public IssuanceDocuments201_XmlFormat (XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, System.Xml.XmlElement element, Smev3XmlFormatDeps deps)
			: base (documentProcessing, parentFormat, element, deps)
		{
		}

		/// <summary>
		/// Supplies the v2.0.1 schema text held by the generated IssuanceDocuments_v2_0_1 class.
		/// </summary>
		protected override string XSD
		{
			get => IssuanceDocuments_v2_0_1.XSD;
		}

	    /// <summary>
	    /// Returns the same info type for every element; the element argument is not inspected.
	    /// </summary>
	    protected override Smev3InfoType GetInfoType (System.Xml.XmlElement element)
	    {
	        return Smev3InfoType.FGIS06032;
	    }

	    /// <summary>
	    /// Only the element's local name is checked, via EqualsOIC against "FormDataResponse"; the
	    /// namespace plays no part in the decision.
	    /// </summary>
	    protected override bool IsResponse (System.Xml.XmlElement element)
	    {
	        return "FormDataResponse".EqualsOIC (element.LocalName);
	    }

	    /// <summary>
	    /// Dispatches on the runtime type of request.Item, so each of the three item kinds gets its
	    /// own test check, database call and reply.
	    /// </summary>
	    protected override async Task<XmlProcessingResult> ProcessingAsync (ConnectionSettings connectionSettings, int linkInReq, FormDataRequestType request, CancellationToken ct)
	    {
            // обработка для каждого возможного запроса
	        var item = request.Item;

	        switch (item)
	        {
	            case cancelRequestType cancelRequest:
                    return await ProcessingCancelRequestAsync (connectionSettings, linkInReq, request, cancelRequest, ct).ConfigureAwait (false);

	            case textRequestType textRequest:
	                return await ProcessingTextRequestAsync (connectionSettings, linkInReq, request, textRequest, ct).ConfigureAwait (false);

	            case TIssuanceDocumentsRequest idRequest:
	                return await ProcessingRequestAsync (connectionSettings, linkInReq, request, idRequest, ct).ConfigureAwait (false);

	            default:
	                // A null Item matches no type pattern and also lands here, so a request
	                // without an item throws rather than being silently accepted.
	                throw new UnexpectedValueException (request.Item);
	        }
	    }

	    /// <summary>
	    /// Either replies with a canned response for a test order id, or saves the request data; in
	    /// both cases the result is Successful, and no reply is sent on the save path.
	    /// </summary>
	    private async Task<XmlProcessingResult> ProcessingRequestAsync (ConnectionSettings connectionSettings, int linkInReq, FormDataRequestType request, TIssuanceDocumentsRequest idRequest, CancellationToken ct)
	    {
	        // The variable name mentions cancel, but this checks the issuance-request order id
	        // through the private IsTestRequest overload.
	        var isTestCancelRequest = IsTestRequest (idRequest, out var testResponseEmbedded);

	        if (isTestCancelRequest)
	        {
	            await SendTestResponseAsync (connectionSettings, linkInReq, request, testResponseEmbedded, ct).ConfigureAwait (false);
	            return XmlProcessingResult.Successful;
            }

	        await SaveDataAsync (linkInReq, request, idRequest, ct).ConfigureAwait (false);

	        return XmlProcessingResult.Successful;
	    }

	    /// <summary>
	    /// Maps reserved order ids to embedded reference responses. For example, OrderId -2 yields
	    /// Response1 and true, -1 yields Response0 and true, and any other id such as 42 yields
	    /// null and false.
	    /// </summary>
	    private static bool IsTestRequest (TIssuanceDocumentsRequest idRequest, out string testResponseEmbedded)
	    {
	        switch (idRequest.OrderId)
	        {
	            case -2:
	                testResponseEmbedded = IssuanceDocuments_v2_0_1_RefMsg.Response1;
	                return true;

	            case -1:
	                testResponseEmbedded = IssuanceDocuments_v2_0_1_RefMsg.Response0;
	                return true;

	            default:
	                testResponseEmbedded = null;
	                return false;
	        }
	    }

	    /// <summary>
	    /// The order matters: the DataSet is built with its empty tables, filled from the request,
	    /// saved to the database, and only then is FixExtensionOfAttachmentsAsync run for the same
	    /// linkInReq.
	    /// </summary>
	    private async Task SaveDataAsync (int linkInReq, FormDataRequestType request, TIssuanceDocumentsRequest idRequest, CancellationToken ct)
	    {
	        var data = CreateDataSet ();

	        FillData (linkInReq, data, request, idRequest);

	        await SaveDataAsync (data, ct).ConfigureAwait (false);

	        await FixExtensionOfAttachmentsAsync (linkInReq, ct).ConfigureAwait (false);
        }

	    /// <summary>
	    /// Both steps use the one client obtained here, so the temp tables from the DataSet are
	    /// created before dbo.pgu_ids_request_save is executed on that client; the client is
	    /// disposed asynchronously when the method exits.
	    /// </summary>
	    private async Task SaveDataAsync (DataSet data, CancellationToken ct)
	    {
	        await using var client = await GetDbClientAsync (ct).ConfigureAwait (false);

	        await client.CreateTempTableAsync (data).ConfigureAwait (false);
	        await client.ExecuteNonQuerySpAsync ("dbo.pgu_ids_request_save").ConfigureAwait (false);
	    }

	    /// <summary>
	    /// Builds the single ids_head row for the request. Declarant and representative data go
	    /// into columns of that head row, while documents, addresses, attachments and data blocks
	    /// become rows in other tables.
	    /// </summary>
	    private static void FillData (int linkInReq, DataSet data, FormDataRequestType request, TIssuanceDocumentsRequest idRequest)
	    {
	        // headGuid is generated but not referenced again in this method.
	        var head = NewRow (data, IDS_HEAD, linkInReq, out var headGuid);
	        head["ENV"] = request.Env;
	        head["ISC"] = request.Isc;
	        head["OKTMO"] = request.Oktmo;
	        head["ELK_ORDER_NUM"] = idRequest.OrderId;
	        head["STATEMENT_DATE"] = idRequest.StatementDate;
	        head["SERVICE_CODE"] = idRequest.ServiceCode;
	        head["TARGET_CODE"] = idRequest.TargetCode;

	        // DECL_TYPE records which declarant shape was sent: 3 for a natural-person
	        // representative, 2 for a legal-entity representative and 1 for a declarant acting
	        // alone. A null or any other type throws UnexpectedValueException.
	        switch (idRequest.DeclarantFL)
	        {
	            case TRepresentativeFL representativeFL:
	                head["DECL_TYPE"] = 3;
	                // The representative fillers also write the represented declarant into the
	                // DECL_* columns of this same head row.
	                FillRepresentativeFL (linkInReq, data, head, representativeFL);
	                break;

	            case TRepresentativeUL representativeUL:
	                head["DECL_TYPE"] = 2;
	                FillRepresentativeUL (linkInReq, data, head, representativeUL);
	                break;

	            case TDeclarantFL declarantFL:
	                head["DECL_TYPE"] = 1;
	                FillDeclarantFL (linkInReq, data, head, declarantFL);
	                break;

	            default:
	                throw new UnexpectedValueException (idRequest.DeclarantFL);
        }

	        // The requested document's type code and name are stored on the head row; its data
	        // blocks follow as separate ids_db rows.
	        head["REQ_DOC_TYPE_CODE"] = NullToDBNull (idRequest.RequestDocument.DocumentType.Code);
	        head["REQ_DOC_TYPE_NAME"] = NullToDBNull (idRequest.RequestDocument.DocumentType.Name);

	        FillDataBlocks (linkInReq, data, idRequest.RequestDocument.DocumentDataBlocks);
        }

	    /// <summary>
	    /// A null or empty block list adds no rows; otherwise each block is handled independently
	    /// and in list order.
	    /// </summary>
	    private static void FillDataBlocks (int linkInReq, DataSet data, List<TDocumentDataBlock> documentDataBlocks)
	    {
	        if (documentDataBlocks == null || documentDataBlocks.Count == 0) return;

	        foreach (var documentDataBlock in documentDataBlocks)
	        {
	            FillDataBlock (linkInReq, data, documentDataBlock);
	        }
	    }

	    /// <summary>
	    /// Adds one ids_db row per non-null block and records the block type. The block's concrete
	    /// type then decides which extra columns and linked rows are written. A block type with no
	    /// matching case keeps only its type columns.
	    /// </summary>
	    private static void FillDataBlock (int linkInReq, DataSet data, TDocumentDataBlock dataBlock)
	    {
	        if (dataBlock == null) return;

	        var row = NewRow (data, IDS_DB, linkInReq, out var dbGuid);
	        row["DB_TYPE_CODE"] = NullToDBNull (dataBlock.DocumentDataBlockType.Code);
	        row["DB_TYPE_TYPE"] = NullToDBNull ((int)dataBlock.DocumentDataBlockType.Type);
	        row["DB_TYPE_NAME"] = NullToDBNull (dataBlock.DocumentDataBlockType.Name);

	        // Derived types must precede their bases: C# rejects a case that an earlier case
	        // already covers. PersonInfoDocs, PersonInfo and DeathPersonInfo are all passed where
	        // their base types are expected, so TDDB_PersonInfoBase has to stay last.
	        switch (dataBlock.Block)
	        {
	            case TDDB_Land land:
                    FillObjectBase (linkInReq, data, row, ObjType.Land, land);
	                break;

	            case TDDB_Building building:
	                FillObjectBase (linkInReq, data, row, ObjType.Building, building);
	                break;

	            case TDDB_Room room:
	                FillObjectBase (linkInReq, data, row, ObjType.Room, room);
	                break;

	            case TDDB_EstateObject estateObject:
	                FillEstateObject (linkInReq, data, row, estateObject);
	                break;

	            // The address goes to its own ids_adr row, and the block row keeps only that row's
	            // GUID in GUID_ADR.
	            case TDDB_Address address:
	                FillAddress (linkInReq, data, address, out var adrGuid);
	                row["GUID_ADR"] = NullToDBNull (adrGuid);
	                break;

	            case TDDB_Document document:
	                FillDocument (linkInReq, data, document, out var docGuid);
	                row["GUID_DOC"] = NullToDBNull (docGuid);
	                break;

	            // Several documents cannot fit in the single GUID_DOC column, so each one is
	            // linked through an ids_db_docs row that points back to this block via dbGuid.
	            case TDDB_Documents documents:
	                FillDocuments (linkInReq, data, dbGuid, documents.Document);
	                break;

	            // An identity document is stored as an ids_docs row, the same as a plain document,
	            // but it is distinguished by DOC_TYPE.
	            case TDDB_IdentityDocument identityDocument:
	                FillIdentityDocument (linkInReq, data, identityDocument, out var docIdentityGuid);
	                row["GUID_DOC"] = NullToDBNull (docIdentityGuid);
	                break;

	            case TDDB_PersonAddress personAddress:
	                FillPersonAddress (linkInReq, data, row, personAddress);
	                break;

	            case TDDB_DeathPersonInfo deathPersonInfo:
	                FillDeathPersonInfo (linkInReq, data, row, deathPersonInfo);
	                break;

	            case TDDB_PersonInfoDocs personInfoDocs:
	                FillpersonInfoDocs (linkInReq, data, row, dbGuid, personInfoDocs);
	                break;

	            case TDDB_PersonInfo personInfo:
	                FillPersonInfo (linkInReq, data, row, personInfo);
	                break;

	            case TDDB_PersonInfoBase personInfoBase:
	                FillPersonInfoBase (row, personInfoBase);
	                break;
	        }
        }

	    /// <summary>
	    /// Writes the person columns first, then the death date, and then the registration address.
	    /// When RegAddress is null, no ids_adr row is created and GUID_ADR receives
	    /// NullToDBNull(null).
	    /// </summary>
	    private static void FillDeathPersonInfo (int linkInReq, DataSet data, DataRow row, TDDB_DeathPersonInfo deathPersonInfo)
	    {
	        FillPersonInfoBase (row, deathPersonInfo);

	        row["DEATHDATE"] = NullToDBNull (deathPersonInfo.Deathdate);

	        FillAddress (linkInReq, data, deathPersonInfo.RegAddress, out var addressGuid);

	        row["GUID_ADR"] = NullToDBNull (addressGuid);
	    }

	    /// <summary>
	    /// Stores the registration date and links the registration address through GUID_ADR. The
	    /// person's name columns are not touched here.
	    /// </summary>
	    private static void FillPersonAddress (int linkInReq, DataSet data, DataRow row, TDDB_PersonAddress personAddress)
	    {
	        row["REG_DATE"] = NullToDBNull (personAddress.RegDate);

	        FillAddress (linkInReq, data, personAddress.RegAddress, out var addressGuid);

	        row["GUID_ADR"] = NullToDBNull (addressGuid);
	    }

	    /// <summary>
	    /// Combines the PersonInfo handling (name, birth date and linked identity document) with a
	    /// list of documents linked through ids_db_docs rows keyed by the block's dbGuid.
	    /// </summary>
	    private static void FillpersonInfoDocs (int linkInReq, DataSet data, DataRow row, Guid dbGuid, TDDB_PersonInfoDocs personInfoDocs)
	    {
	        FillPersonInfo (linkInReq, data, row, personInfoDocs);

	        FillDocuments (linkInReq, data, dbGuid, personInfoDocs.Documents);
	    }

	    /// <summary>
	    /// Fills the name and birth date, then adds the identity document as an ids_docs row and
	    /// stores its GUID in GUID_DOC on the block row.
	    /// </summary>
	    private static void FillPersonInfo (int linkInReq, DataSet data, DataRow row, TDDB_PersonInfo personInfo)
	    {
	        FillPersonInfoBase (row, personInfo);

	        FillIdentityDocument (linkInReq, data, personInfo.IdentityDocument, out var docGuid);
	        row["GUID_DOC"] = NullToDBNull (docGuid);
	    }

	    /// <summary>
	    /// FIO may be null; the null-conditional reads then pass null for all three name parts
	    /// instead of throwing.
	    /// </summary>
	    private static void FillPersonInfoBase (DataRow row, TDDB_PersonInfoBase personInfoBase)
	    {
	        row["FM"] = NullToDBNull (personInfoBase.FIO?.FM);
	        row["IM"] = NullToDBNull (personInfoBase.FIO?.IM);
	        row["OT"] = NullToDBNull (personInfoBase.FIO?.OT);
	        row["BIRTHDATE"] = NullToDBNull (personInfoBase.Birthdate);
	    }

	    /// <summary>
	    /// A null or empty list adds nothing; each document otherwise yields one ids_db_docs link
	    /// row plus one ids_docs row.
	    /// </summary>
	    private static void FillDocuments (int linkInReq, DataSet data, Guid dbGuid, List<TDDB_Document> documents)
	    {
	        if (documents == null || documents.Count == 0) return;

	        foreach (var document in documents)
	        {
                FillDataBlockDocuments (linkInReq, data, dbGuid, document);
	        }
	    }

	    /// <summary>
	    /// Creates the link row before the document row. GUID_DB ties it to the owning data block,
	    /// and GUID_DOC ties it to the document row added by FillDocument. The link row's own GUID
	    /// (gudDb) is not used.
	    /// </summary>
	    private static void FillDataBlockDocuments (int linkInReq, DataSet data, Guid dbGuid, TDDB_Document document)
	    {
	        if (document == null) return;

	        var row = NewRow (data, IDS_DB_DOCS, linkInReq, out var gudDb);
	        row["GUID_DB"] = dbGuid;
	        FillDocument (linkInReq, data, document, out var docGuid);
	        row["GUID_DOC"] = docGuid;
	    }

	    /// <summary>
	    /// rowGuid is null only when document is null; otherwise it is the ROW_GUID of the new
	    /// ids_docs row, which callers store in GUID_DOC columns.
	    /// </summary>
	    private static void FillDocument (int linkInReq, DataSet data, TDDB_Document document, out Guid? rowGuid)
	    {
	        if (document == null)
	        {
	            rowGuid = null;
	            return;
            }

	        var row = NewRow (data, IDS_DOCS, linkInReq, out var guid);
	        rowGuid = guid;
	        row["DOC_TYPE_NAME"] = NullToDBNull (document.DocumentTypeName);
	        // DOC_TYPE becomes DocType.Document (2). This separates these rows from identity and
	        // representative documents that share the ids_docs table.
	        FillDocumentBase (row, DocType.Document, document);
	        row["COMMENT"] = NullToDBNull (document.Comment);
	        // The attachment, if present, becomes an ids_attach row typed Document, and its GUID
	        // lands in GUID_ATTACH.
	        FillAttachment (linkInReq, data, AttachType.Document, document.Attachment, out var attachGuid);
	        row["GUID_ATTACH"] = NullToDBNull (attachGuid);
        }

	    /// <summary>
	    /// Unwraps the inner object, which must be Land, Building or Room. A null wrapper, a null
	    /// inner object or any other type writes nothing to the block row.
	    /// </summary>
	    private static void FillEstateObject (int linkInReq, DataSet data, DataRow row, TDDB_EstateObject estateObject)
	    {
	        if (estateObject == null || estateObject.Object == null) return;

	        switch (estateObject.Object)
	        {
	            case TDDB_Land land:
	                FillObjectBase (linkInReq, data, row, ObjType.Land, land);
	                break;

	            case TDDB_Building building:
	                FillObjectBase (linkInReq, data, row, ObjType.Building, building);
                    break;

	            case TDDB_Room room:
	                FillObjectBase (linkInReq, data, row, ObjType.Room, room);
                    break;
	        };
	    }

	    /// <summary>
	    /// The object kind goes to OBJ_TYPE as the enum's integer (Land 1, Building 2, Room 3). The
	    /// object's address becomes an ids_adr row referenced by GUID_ADR on the same block row.
	    /// </summary>
	    private static void FillObjectBase (int linkInReq, DataSet data, DataRow row, ObjType objType, IObjectBase objectBase)
	    {
	        row["OBJ_TYPE"] = (int) objType;
	        row["COMMENT"] = NullToDBNull (objectBase.Comment);
	        row["CAD_NUM"] = NullToDBNull (objectBase.CadNum);
	        FillAddress (linkInReq, data, objectBase.Address, out var adrGuid);
	        row["GUID_ADR"] = NullToDBNull (adrGuid);
        }

        /// <summary>
        /// Writes the representative's own personal data into the REPR_FL_* head columns and links
        /// the representative's identity document through GUID_REPR_FL_DOC.
        /// </summary>
        private static void FillRepresentativeFL (int linkInReq, DataSet data, DataRow row, TRepresentativeFL representativeFL)
	    {
	        row["REPR_FL_FM"] = NullToDBNull (representativeFL.FIO?.FM);
	        row["REPR_FL_IM"] = NullToDBNull (representativeFL.FIO?.IM);
	        row["REPR_FL_OT"] = NullToDBNull (representativeFL.FIO?.OT);
	        row["REPR_FL_BIRTHDATE"] = NullToDBNull (representativeFL.Birthdate);
	        row["REPR_FL_SNILS"] = NullToDBNull (representativeFL.Snils);
	        row["REPR_FL_PHONE"] = NullToDBNull (representativeFL.Phone);
	        row["REPR_FL_EMAIL"] = NullToDBNull (representativeFL.EMail);

	        FillIdentityDocument (linkInReq, data, representativeFL.IdentityDocument, out var idDocGuid);
	        row["GUID_REPR_FL_DOC"] = NullToDBNull (idDocGuid);

	        // The represented person is written to the DECL_* columns of the same head row. These
	        // are the columns a lone declarant would use.
	        FillDeclarantFL (linkInReq, data, row, representativeFL.DeclarantFL);
	        FillRepresentativeDocuments (linkInReq, data, row, representativeFL.RepresentativeDocuments);
        }

	    /// <summary>
	    /// Writes the legal entity's details into the REPR_UL_* head columns. The legal and postal
	    /// addresses are stored as plain values, not as ids_adr rows.
	    /// </summary>
	    private static void FillRepresentativeUL (int linkInReq, DataSet data, DataRow row, TRepresentativeUL representativeUL)
	    {
	        row["REPR_UL_NAME"] = NullToDBNull (representativeUL.Name);
	        row["REPR_UL_INN"] = NullToDBNull (representativeUL.INN);
	        row["REPR_UL_OGRN"] = NullToDBNull (representativeUL.OGRN);
	        row["REPR_UL_KPP"] = NullToDBNull (representativeUL.KPP);
	        row["REPR_UL_PHONE"] = NullToDBNull (representativeUL.Phone);
	        row["REPR_UL_EMAIL"] = NullToDBNull (representativeUL.EMail);
	        row["REPR_UL_LEGAL_ADR"] = NullToDBNull (representativeUL.LegalAddress);
	        row["REPR_UL_POSTAL_ADR"] = NullToDBNull (representativeUL.PostalAddress);

	        FillDeclarantFL (linkInReq, data, row, representativeUL.DeclarantFL);
	        FillRepresentativeDocuments (linkInReq, data, row, representativeUL.RepresentativeDocuments);
        }

	    /// <summary>
	    /// Contract and power of attorney each fill their own head columns, and each attachment
	    /// gets its own GUID column. A null container writes nothing.
	    /// </summary>
	    private static void FillRepresentativeDocuments (int linkInReq, DataSet data, DataRow row, TRepresentativeDocuments representativeDocuments)
	    {
	        if (representativeDocuments == null) return;

	        if (representativeDocuments.AgencyContract != null)
	        {
	            row["REPR_AC_NUM"] = NullToDBNull (representativeDocuments.AgencyContract.Number);
	            row["REPR_AC_DATE"] = NullToDBNull (representativeDocuments.AgencyContract.Date);

	            FillAttachment (linkInReq, data, AttachType.AgencyContract, representativeDocuments.AgencyContract.Attachment, out var attachGuid);
	            row["GUID_REPR_AC_ATTACH"] = NullToDBNull (attachGuid);
	        }

	        if (representativeDocuments.PowerOfAttorney != null)
	        {
	            row["REPR_PA_NUM"] = NullToDBNull (representativeDocuments.PowerOfAttorney.Number);
	            row["REPR_PA_DATE"] = NullToDBNull (representativeDocuments.PowerOfAttorney.Date);

	            FillAttachment (linkInReq, data, AttachType.PowerOfAttorney, representativeDocuments.PowerOfAttorney.Attachment, out var attachGuid);
	            row["GUID_REPR_PA_ATTACH"] = NullToDBNull (attachGuid);
	        }

	        // These documents become standalone ids_docs rows. No GUID is kept on the head row, so
	        // they are tied to the request only through LINK_IN_REQ.
	        if (representativeDocuments.RepresentativeDocument != null && representativeDocuments.RepresentativeDocument.Count != 0)
	        {
	            foreach (var repDoc in representativeDocuments.RepresentativeDocument)
	            {
	                FillRepresentativeDocument (linkInReq, data, repDoc);
	            }
	        }
	    }

	    /// <summary>
	    /// The representative document kind goes to REPR_DOC_TYPE, and DOC_TYPE is set to
	    /// RepresentativeDocument (3). Its attachment is typed RepresentativeDocument.
	    /// </summary>
	    private static void FillRepresentativeDocument (int linkInReq, DataSet data, TRepresentativeDocument representativeDocument)
	    {
	        if (representativeDocument == null) return;

	        var row = NewRow (data, IDS_DOCS, linkInReq, out var guid);
	        row["REPR_DOC_TYPE"] = NullToDBNull ((int) representativeDocument.DocumentType);
	        FillDocumentBase (row, DocType.RepresentativeDocument, representativeDocument);
	        row["COMMENT"] = NullToDBNull (representativeDocument.Comment);
	        FillAttachment (linkInReq, data, AttachType.RepresentativeDocument, representativeDocument.Attachment, out var attachGuid);
	        row["GUID_ATTACH"] = NullToDBNull (attachGuid);
        }

	    /// <summary>
	    /// Returns without writing anything when the declarant is null, so the DECL_* columns on
	    /// the head row stay unset in that case.
	    /// </summary>
	    private static void FillDeclarantFL (int linkInReq, DataSet data, DataRow row, TDeclarantFL declarantFL)
	    {
	        if (declarantFL == null) return;

	        row["DECL_FM"] = NullToDBNull (declarantFL.FIO?.FM);
	        row["DECL_IM"] = NullToDBNull (declarantFL.FIO?.IM);
	        row["DECL_OT"] = NullToDBNull (declarantFL.FIO?.OT);
	        row["DECL_BIRTHDATE"] = NullToDBNull (declarantFL.Birthdate);
	        row["DECL_SNILS"] = NullToDBNull (declarantFL.Snils);
	        row["DECL_PHONE"] = NullToDBNull (declarantFL.Phone);
	        row["DECL_EMAIL"] = NullToDBNull (declarantFL.EMail);
	        FillIdentityDocument (linkInReq, data, declarantFL.IdentityDocument, out var docGuid);
	        row["GUID_DECL_DOC"] = NullToDBNull (docGuid);
	    }

	    // только для вложений указанных типов(разделы 11.1.17, 11.1.31, 11.1.37, 11.1.44)
	    private static void FillAttachment (int linkInReq, DataSet data, AttachType attachType, TFile file, out Guid? rowGuid)
	    {
	        // A TFile carries no signature, so it delegates with a null signature name. A null
	        // file produces no row and a null GUID.
	        if (file == null)
	        {
	            rowGuid = null;
	            return;
            }

	        FillAttachment (linkInReq, data, attachType, file.FileName, null, out rowGuid);
        }

	    // только для вложений указанного типа(раздел 11.1.18)
	    private static void FillAttachment (int linkInReq, DataSet data, AttachType attachType, TFileSign fileSign, out Guid? rowGuid)
	    {
	        // The file and the signature are each optional. No row is created when the wrapper is
	        // null or when both names are null or whitespace. For example, File "a.pdf" with no
	        // Sign gives a row with FILE_NAME "a.pdf".
	        var file = fileSign?.File;
	        var sign = fileSign?.Sign;

	        if (fileSign == null || (string.IsNullOrWhiteSpace(file?.FileName) && string.IsNullOrWhiteSpace(sign?.FileName)))
	        {
	            rowGuid = null;
	            return;
            }

	        FillAttachment (linkInReq, data, attachType, file?.FileName, sign?.FileName, out rowGuid);
        }

	    /// <summary>
	    /// This is the single place where ids_attach rows are created. Whitespace-only names count
	    /// as absent, so ("  ", null) yields no row and a null rowGuid. TYPE records which
	    /// AttachType the attachment belongs to.
	    /// </summary>
	    private static void FillAttachment (int linkInReq, DataSet data, AttachType attachType, string fileName, string fileNameSign, out Guid? rowGuid)
	    {
	        if (string.IsNullOrWhiteSpace(fileName) && string.IsNullOrWhiteSpace(fileNameSign))
	        {
	            rowGuid = null;
	            return;
            }

	        var row = NewRow (data, IDS_ATTACH, linkInReq, out var guid);
	        rowGuid = guid;
	        row["TYPE"] = (int) attachType;
	        row["FILE_NAME"] = NullToDBNull (fileName);
	        row["FILE_NAME_SIGN"] = NullToDBNull (fileNameSign);
	    }

	    /// <summary>
	    /// Adds an ids_docs row with DOC_TYPE IdentityDocument (1) and the identity type code and
	    /// name. A null document yields no row and a null GUID for the caller's GUID column.
	    /// </summary>
	    private static void FillIdentityDocument (int linkInReq, DataSet data, TIdentityDocument identityDocument, out Guid? rowGuid)
	    {
	        if (identityDocument == null)
	        {
	            rowGuid = null;
	            return;
            }

	        var row = NewRow (data, IDS_DOCS, linkInReq, out var guid);
	        rowGuid = guid;
	        row["ID_DOC_TYPE_CODE"] = NullToDBNull (identityDocument.DocumentType.Code);
	        row["ID_DOC_TYPE_NAME"] = NullToDBNull (identityDocument.DocumentType.Name);
	        FillDocumentBase (row, DocType.IdentityDocument, identityDocument);
	    }

	    /// <summary>
	    /// Writes the columns shared by all three document kinds in ids_docs. The DocType integer
	    /// is what separates them afterwards.
	    /// </summary>
	    private static void FillDocumentBase (DataRow row, DocType docType, IDocumentBase documentBase)
	    {
	        row["DOC_TYPE"] = (int) docType;
	        row["SERIES"] = NullToDBNull (documentBase.Series);
	        row["NUMBER"] = NullToDBNull (documentBase.Number);
	        row["ISSUE_DATE"] = NullToDBNull (documentBase.IssueDate);
	        row["ISSUER"] = NullToDBNull (documentBase.Issuer);
	        row["ISSUER_CODE"] = NullToDBNull (documentBase.IssuerCode);
        }

	    /// <summary>
	    /// Adds one ids_adr row per non-null address. The column APARTAMENT is spelled as in
	    /// CreateAdrTable, and the two names must match exactly for the indexer to find the column.
	    /// </summary>
	    private static void FillAddress (int linkInReq, DataSet data, TAddress address, out Guid? rowGuid)
	    {
	        if (address == null)
	        {
	            rowGuid = null;
	            return;
            }

	        var row = NewRow (data, IDS_ADR, linkInReq, out var guid);
	        rowGuid = guid;
	        row["FULL_ADR"] = NullToDBNull (address.FullAddress);
	        row["INDEX"] = NullToDBNull (address.Index);
	        row["HOUSE"] = NullToDBNull (address.House);
	        row["BUILDING1"] = NullToDBNull (address.Building1);
	        row["BUILDING2"] = NullToDBNull (address.Building2);
	        row["APARTAMENT"] = NullToDBNull (address.Apartment);

	        // Each prefix expands to three columns. For example, "REGION" writes REGION_AOGUID,
	        // REGION_TYPE and REGION_NAME, all of which must exist in CreateAdrTable.
	        FillAdrElement (row, "REGION", address.Region);
	        FillAdrElement (row, "AREA", address.Area);
	        FillAdrElement (row, "CITY", address.City);
	        FillAdrElement (row, "PLACE", address.Place);
	        FillAdrElement (row, "STREET", address.Street);
	        FillAdrElement (row, "ADD_AREA", address.AdditionalArea);
	        FillAdrElement (row, "ADD_STREET", address.AdditionalStreet);
	    }

	    /// <summary>
	    /// A null element leaves its three prefixed columns unset. The DataRow indexer throws
	    /// ArgumentException if the composed column name does not exist in the table.
	    /// </summary>
	    private static void FillAdrElement (DataRow row, string prefix, TAddressElement addressElement)
	    {
	        if (addressElement == null) return;

	        row[prefix + "_AOGUID"] = NullToDBNull (addressElement.AOGuid);
	        row[prefix + "_TYPE"] = NullToDBNull (addressElement.Type);
	        row[prefix + "_NAME"] = NullToDBNull (addressElement.Name);
        }

	    /// <summary>
	    /// Looks up the table by name. The constant passed in must therefore match the name given
	    /// to that table in its Create*Table method.
	    /// </summary>
	    private static DataRow NewRow (DataSet data, string tableName, int linkInReq, out Guid rowGuid)
	    {
	        var table = data.Tables[tableName];

	        return NewRow (table, linkInReq, out rowGuid);
        }

	    /// <summary>
	    /// Each row gets a fresh ROW_GUID, returned to the caller so that other rows can reference
	    /// it, and the request link LINK_IN_REQ. The remaining columns are filled by the caller.
	    /// </summary>
	    private static DataRow NewRow (DataTable table, int linkInReq, out Guid rowGuid)
	    {
	        var row = NewRow (table);
	        rowGuid = Guid.NewGuid ();
	        row["ROW_GUID"] = rowGuid;
	        row["LINK_IN_REQ"] = linkInReq;

            return row;
	    }

	    /// <summary>
	    /// Defines the one-row-per-request head table. Column names and types here must match what
	    /// the Fill* methods write.
	    /// </summary>
	    private static DataTable CreateHeadTable ()
	    {
	        var dataTable = new DataTable (IDS_HEAD);

	        // ROW_GUID and LINK_IN_REQ appear in every table because NewRow writes both for every
	        // row it creates.
	        dataTable.Columns.Add ("ROW_GUID", typeof (Guid));
	        dataTable.Columns.Add ("LINK_IN_REQ", typeof (int));
	        dataTable.Columns.Add ("ENV", typeof (string));
	        dataTable.Columns.Add ("ISC", typeof (string));
	        dataTable.Columns.Add ("OKTMO", typeof (string));
	        // ELK_ORDER_NUM is typed long, the same width as the long order id used by the cancel
	        // and text replies.
	        dataTable.Columns.Add ("ELK_ORDER_NUM", typeof (long));
	        dataTable.Columns.Add ("STATEMENT_DATE", typeof (DateTime));
	        dataTable.Columns.Add ("SERVICE_CODE", typeof (string));
	        dataTable.Columns.Add ("TARGET_CODE", typeof (string));
	        dataTable.Columns.Add ("DECL_TYPE", typeof (int));
	        dataTable.Columns.Add ("REPR_UL_NAME", typeof (string));
	        dataTable.Columns.Add ("REPR_UL_INN", typeof (string));
	        dataTable.Columns.Add ("REPR_UL_OGRN", typeof (string));
	        dataTable.Columns.Add ("REPR_UL_KPP", typeof (string));
	        dataTable.Columns.Add ("REPR_UL_PHONE", typeof (string));
	        dataTable.Columns.Add ("REPR_UL_EMAIL", typeof (string));
	        dataTable.Columns.Add ("REPR_UL_LEGAL_ADR", typeof (string));
	        dataTable.Columns.Add ("REPR_UL_POSTAL_ADR", typeof (string));
	        dataTable.Columns.Add ("REPR_FL_FM", typeof (string));
	        dataTable.Columns.Add ("REPR_FL_IM", typeof (string));
	        dataTable.Columns.Add ("REPR_FL_OT", typeof (string));
	        dataTable.Columns.Add ("REPR_FL_BIRTHDATE", typeof (DateTime));
	        dataTable.Columns.Add ("REPR_FL_SNILS", typeof (string));
	        dataTable.Columns.Add ("REPR_FL_PHONE", typeof (string));
	        dataTable.Columns.Add ("REPR_FL_EMAIL", typeof (string));
	        dataTable.Columns.Add ("GUID_REPR_FL_DOC", typeof (Guid));
	        dataTable.Columns.Add ("LINK_REPR_FL_DOC", typeof (int));
	        dataTable.Columns.Add ("REPR_AC_NUM", typeof (string));
	        dataTable.Columns.Add ("REPR_AC_DATE", typeof (DateTime));
	        dataTable.Columns.Add ("GUID_REPR_AC_ATTACH", typeof (Guid));
	        dataTable.Columns.Add ("LINK_REPR_AC_ATTACH", typeof (int));
	        dataTable.Columns.Add ("REPR_PA_NUM", typeof (string));
	        dataTable.Columns.Add ("REPR_PA_DATE", typeof (DateTime));
	        dataTable.Columns.Add ("GUID_REPR_PA_ATTACH", typeof (Guid));
	        dataTable.Columns.Add ("LINK_REPR_PA_ATTACH", typeof (int));
	        dataTable.Columns.Add ("DECL_FM", typeof (string));
	        dataTable.Columns.Add ("DECL_IM", typeof (string));
	        dataTable.Columns.Add ("DECL_OT", typeof (string));
	        dataTable.Columns.Add ("DECL_BIRTHDATE", typeof (DateTime));
	        dataTable.Columns.Add ("DECL_SNILS", typeof (string));
	        dataTable.Columns.Add ("DECL_PHONE", typeof (string));
	        dataTable.Columns.Add ("DECL_EMAIL", typeof (string));
	        dataTable.Columns.Add ("GUID_DECL_DOC", typeof (Guid));
	        dataTable.Columns.Add ("LINK_DECL_DOC", typeof (int));
	        dataTable.Columns.Add ("REQ_DOC_TYPE_CODE", typeof (string));
	        dataTable.Columns.Add ("REQ_DOC_TYPE_NAME", typeof (string));

            return dataTable;
	    }

	    /// <summary>
	    /// Each address element contributes an _AOGUID, _TYPE and _NAME triple, matching the
	    /// prefixes FillAddress passes to FillAdrElement.
	    /// </summary>
	    private static DataTable CreateAdrTable ()
	    {
	        var dataTable = new DataTable (IDS_ADR);

	        dataTable.Columns.Add ("ROW_GUID", typeof (Guid));
	        dataTable.Columns.Add ("LINK", typeof (int));
	        dataTable.Columns.Add ("LINK_IN_REQ", typeof (int));
	        dataTable.Columns.Add ("FULL_ADR", typeof (string));
	        dataTable.Columns.Add ("INDEX", typeof (string));
	        dataTable.Columns.Add ("REGION_AOGUID", typeof (string));
	        dataTable.Columns.Add ("REGION_TYPE", typeof (string));
	        dataTable.Columns.Add ("REGION_NAME", typeof (string));
	        dataTable.Columns.Add ("AREA_AOGUID", typeof (string));
	        dataTable.Columns.Add ("AREA_TYPE", typeof (string));
	        dataTable.Columns.Add ("AREA_NAME", typeof (string));
	        dataTable.Columns.Add ("CITY_AOGUID", typeof (string));
	        dataTable.Columns.Add ("CITY_TYPE", typeof (string));
	        dataTable.Columns.Add ("CITY_NAME", typeof (string));
	        dataTable.Columns.Add ("PLACE_AOGUID", typeof (string));
	        dataTable.Columns.Add ("PLACE_TYPE", typeof (string));
	        dataTable.Columns.Add ("PLACE_NAME", typeof (string));
	        dataTable.Columns.Add ("STREET_AOGUID", typeof (string));
	        dataTable.Columns.Add ("STREET_TYPE", typeof (string));
	        dataTable.Columns.Add ("STREET_NAME", typeof (string));
	        dataTable.Columns.Add ("ADD_AREA_AOGUID", typeof (string));
	        dataTable.Columns.Add ("ADD_AREA_TYPE", typeof (string));
	        dataTable.Columns.Add ("ADD_AREA_NAME", typeof (string));
	        dataTable.Columns.Add ("ADD_STREET_AOGUID", typeof (string));
	        dataTable.Columns.Add ("ADD_STREET_TYPE", typeof (string));
	        dataTable.Columns.Add ("ADD_STREET_NAME", typeof (string));
	        dataTable.Columns.Add ("HOUSE", typeof (string));
	        dataTable.Columns.Add ("BUILDING1", typeof (string));
	        dataTable.Columns.Add ("BUILDING2", typeof (string));
	        dataTable.Columns.Add ("APARTAMENT", typeof (string));

            return dataTable;
	    }

	    /// <summary>
	    /// TYPE holds the AttachType integer. FILE_NAME and FILE_NAME_SIGN hold the file name and
	    /// signature file name, either of which may be empty.
	    /// </summary>
	    private static DataTable CreateAttachTable ()
	    {
	        var dataTable = new DataTable (IDS_ATTACH);

	        dataTable.Columns.Add ("ROW_GUID", typeof (Guid));
	        dataTable.Columns.Add ("LINK", typeof (int));
	        dataTable.Columns.Add ("LINK_IN_REQ", typeof (int));
	        dataTable.Columns.Add ("TYPE", typeof (int));
	        dataTable.Columns.Add ("FILE_NAME", typeof (string));
	        dataTable.Columns.Add ("FILE_NAME_SIGN", typeof (string));

            return dataTable;
	    }

	    /// <summary>
	    /// One table serves identity, plain and representative documents. Each kind fills only its
	    /// own type columns, and DOC_TYPE tells the kinds apart.
	    /// </summary>
	    private static DataTable CreateDocsTable ()
	    {
	        var dataTable = new DataTable (IDS_DOCS);

	        dataTable.Columns.Add ("ROW_GUID", typeof (Guid));
	        dataTable.Columns.Add ("LINK", typeof (int));
	        dataTable.Columns.Add ("LINK_IN_REQ", typeof (int));
	        dataTable.Columns.Add ("DOC_TYPE", typeof (int));
	        dataTable.Columns.Add ("ID_DOC_TYPE_CODE", typeof (string));
	        dataTable.Columns.Add ("ID_DOC_TYPE_NAME", typeof (string));
	        dataTable.Columns.Add ("DOC_TYPE_NAME", typeof (string));
	        dataTable.Columns.Add ("REPR_DOC_TYPE", typeof (int));
	        dataTable.Columns.Add ("SERIES", typeof (string));
	        dataTable.Columns.Add ("NUMBER", typeof (string));
	        dataTable.Columns.Add ("ISSUE_DATE", typeof (DateTime));
	        dataTable.Columns.Add ("ISSUER", typeof (string));
	        dataTable.Columns.Add ("ISSUER_CODE", typeof (string));
	        dataTable.Columns.Add ("COMMENT", typeof (string));
	        dataTable.Columns.Add ("GUID_ATTACH", typeof (Guid));
	        dataTable.Columns.Add ("LINK_ATTACH", typeof (int));

	        return dataTable;
	    }

	    /// <summary>
	    /// Holds one row per data block. It combines object, person, address-link and document-link
	    /// columns, and each block type fills only the subset it uses.
	    /// </summary>
	    private static DataTable CreateDbTable ()
	    {
	        var dataTable = new DataTable (IDS_DB);

	        dataTable.Columns.Add ("ROW_GUID", typeof (Guid));
	        dataTable.Columns.Add ("LINK", typeof (int));
	        dataTable.Columns.Add ("LINK_IN_REQ", typeof (int));
	        dataTable.Columns.Add ("DB_TYPE_CODE", typeof (string));
	        dataTable.Columns.Add ("DB_TYPE_TYPE", typeof (int));
	        dataTable.Columns.Add ("DB_TYPE_NAME", typeof (string));
	        dataTable.Columns.Add ("COMMENT", typeof (string));
	        dataTable.Columns.Add ("OBJ_TYPE", typeof (int));
	        dataTable.Columns.Add ("CAD_NUM", typeof (string));
	        dataTable.Columns.Add ("GUID_ADR", typeof (Guid));
	        dataTable.Columns.Add ("LINK_ADR", typeof (int));
	        dataTable.Columns.Add ("GUID_DOC", typeof (Guid));
	        dataTable.Columns.Add ("LINK_DOC", typeof (int));
	        dataTable.Columns.Add ("FM", typeof (string));
	        dataTable.Columns.Add ("IM", typeof (string));
	        dataTable.Columns.Add ("OT", typeof (string));
	        dataTable.Columns.Add ("BIRTHDATE", typeof (DateTime));
	        dataTable.Columns.Add ("DEATHDATE", typeof (DateTime));
	        dataTable.Columns.Add ("REG_DATE", typeof (DateTime));

	        return dataTable;
	    }

	    /// <summary>
	    /// Pure link table: each row pairs a data block's GUID with a document's GUID, so that one
	    /// block can own many documents.
	    /// </summary>
	    private static DataTable CreateDbDocsTable ()
	    {
	        var dataTable = new DataTable (IDS_DB_DOCS);

	        dataTable.Columns.Add ("ROW_GUID", typeof (Guid));
	        dataTable.Columns.Add ("LINK", typeof (int));
	        dataTable.Columns.Add ("LINK_IN_REQ", typeof (int));
	        dataTable.Columns.Add ("GUID_DB", typeof (Guid));
	        dataTable.Columns.Add ("LINK_DB", typeof (int));
	        dataTable.Columns.Add ("GUID_DOC", typeof (Guid));
	        dataTable.Columns.Add ("LINK_DOC", typeof (int));

	        return dataTable;
	    }

	    /// <summary>
	    /// Builds the six empty tables that SaveDataAsync later sends to the database.
	    /// </summary>
	    private static DataSet CreateDataSet ()
	    {
	        var data = new DataSet ();

	        data.Tables.Add (CreateHeadTable ());
	        data.Tables.Add (CreateAdrTable ());
	        data.Tables.Add (CreateAttachTable ());
	        data.Tables.Add (CreateDocsTable ());
	        data.Tables.Add (CreateDbTable ());
	        data.Tables.Add (CreateDbDocsTable ());

	        return data;
	    }

	    /// <summary>
	    /// A test cancel gets the canned Response2. Otherwise the cancel procedure runs, and only
	    /// on success is an in-progress cancel reply sent; on failure the result is Fail and
	    /// nothing is sent.
	    /// </summary>
	    private async Task<XmlProcessingResult> ProcessingCancelRequestAsync (ConnectionSettings connectionSettings, int linkInReq, FormDataRequestType request, cancelRequestType cancelRequest, CancellationToken ct)
	    {
	        var isTestCancelRequest = IsTestCancelRequest (cancelRequest);

	        if (isTestCancelRequest)
	        {
	            await SendTestResponseAsync (connectionSettings, linkInReq, request, IssuanceDocuments_v2_0_1_RefMsg.Response2, ct).ConfigureAwait (false);
	            return XmlProcessingResult.Successful;
	        }

	        var ok = await ExecCancelRequestProcAsync (linkInReq, cancelRequest.OrderId, cancelRequest.Reason, ct).ConfigureAwait (false);

	        if (!ok) return XmlProcessingResult.Fail;

	        await SendCancelResponseAsync (connectionSettings, linkInReq, request, cancelRequest.OrderId, ct).ConfigureAwait (false);

	        return XmlProcessingResult.Successful;
        }

	    /// <summary>
	    /// Only OrderId -1 marks a test cancel; -2 has no special meaning here, unlike for the
	    /// issuance request.
	    /// </summary>
	    private static bool IsTestCancelRequest (cancelRequestType cancelRequest)
	    {
	        return cancelRequest.OrderId == -1;
        }

	    /// <summary>
	    /// The reply copies Env, Isc and Oktmo from the request and always reports the cancel as in
	    /// progress with a fixed comment.
	    /// </summary>
	    private async Task SendCancelResponseAsync (ConnectionSettings connectionSettings, int linkInReq, FormDataRequestType request, long orderId, CancellationToken ct)
	    {
	        var cancelResponse = new FormDataResponseType
	        {
	            Env = request.Env,
	            Isc = request.Isc,
	            Oktmo = request.Oktmo,
	            Item = new cancelResponseType
	            {
	                OrderId = orderId,
	                Comment = "В процессе отмены",
	                Result = CancelResponseResultType.inprogress,
	            }
	        };

	        await SendResponseAsync (connectionSettings, linkInReq, cancelResponse, ct).ConfigureAwait (false);
	    }

	    /// <summary>
	    /// Both the test path and the successful path send the same OK text reply. The test path
	    /// skips ExecTextRequestProcAsync, and a failed procedure call returns Fail without
	    /// replying.
	    /// </summary>
	    private async Task<XmlProcessingResult> ProcessingTextRequestAsync (ConnectionSettings connectionSettings, int linkInReq, FormDataRequestType request, textRequestType textRequest, CancellationToken ct)
	    {
	        var isTestsTextRequest = IsTestTextRequest (textRequest);

	        if (isTestsTextRequest)
	        {
	            await SendTextResponseAsync (connectionSettings, linkInReq, request, textRequest.OrderId, ct).ConfigureAwait (false);
	            return XmlProcessingResult.Successful;
	        }

	        var ok = await ExecTextRequestProcAsync (linkInReq, textRequest.OrderId, textRequest.Text, ct).ConfigureAwait (false);

	        if (!ok) return XmlProcessingResult.Fail;

	        await SendTextResponseAsync (connectionSettings, linkInReq, request, textRequest.OrderId, ct).ConfigureAwait(false);

	        return XmlProcessingResult.Successful;
	    }

	    /// <summary>
	    /// As with cancels, only OrderId -1 is treated as a test text request.
	    /// </summary>
	    private static bool IsTestTextRequest (textRequestType textRequest)
	    {
	        return textRequest.OrderId == -1;
	    }

	    /// <summary>
	    /// Builds an OK text reply for the given order id, with the header fields copied from the
	    /// request.
	    /// </summary>
	    private async Task SendTextResponseAsync (ConnectionSettings connectionSettings, int linkInReq, FormDataRequestType request, long orderId, CancellationToken ct)
	    {
	        var textResponse = new FormDataResponseType()
	        {
                Env = request.Env,
	            Isc = request.Isc,
	            Oktmo = request.Oktmo,
	            Item = new textResponseType
	            {
	                OrderId = orderId,
	                Result = TextResponseResultType.OK
	            }
	        };

	        await SendResponseAsync (connectionSettings, linkInReq, textResponse, ct).ConfigureAwait (false);
	    }

	    /// <summary>
	    /// Reports no request as a test. Test order ids are detected instead per item type by the
	    /// private IsTestRequest, IsTestCancelRequest and IsTestTextRequest.
	    /// </summary>
	    protected override bool IsTestRequest (FormDataRequestType request, out string responseResourceUri)
	    {
	        responseResourceUri = null;
	        return false;
	    }

	    /// <summary>
	    /// Left empty; canned test replies are completed in SendTestResponseAsync instead.
	    /// </summary>
	    protected override void FillTestResponse (FormDataResponseType response, FormDataRequestType request)
	    {
	    }

	    /// <summary>
	    /// Loads a stored reference response by resource name and overwrites Env, Isc and Oktmo so
	    /// that the reply echoes the request's header before it is sent.
	    /// </summary>
	    private async Task SendTestResponseAsync (ConnectionSettings connectionSettings, int linkInReq, FormDataRequestType request, string testResponseEmbedded, CancellationToken ct)
	    {
	        var cancelResponse = DeserializeFromEmbeddedResource<FormDataResponseType> (testResponseEmbedded);
	        cancelResponse.Env = request.Env;
	        cancelResponse.Isc = request.Isc;
	        cancelResponse.Oktmo = request.Oktmo;

	        await SendResponseAsync (connectionSettings, linkInReq, cancelResponse, ct).ConfigureAwait (false);
	    }

	    /// <summary>
	    /// The numeric values are written to ids_attach.TYPE, so reordering members would change
	    /// the stored codes.
	    /// </summary>
	    private enum AttachType
	    {
            AgencyContract = 1, // 1 присутствует атрибут GUID_REPR_AC_ATTACH, 2 – присутствует в таблице ATTACH0
	        PowerOfAttorney,    // 1 присутствует атрибут GUID_REPR_PA_ATTACH, 2 – присутствует в таблице ATTACH0
	        RepresentativeDocument, // 1 присутствует атрибут GUID_ATTACH, 2 – присутствует в таблице ATTACH0
	        Document,               // 1 присутствует атрибут GUID_ATTACH, 2 – присутствует в таблице ATTACH0
        }

	    /// <summary>
	    /// Written to ids_docs.DOC_TYPE; the explicit start at 1 and the member order fix the
	    /// stored codes 1, 2 and 3.
	    /// </summary>
	    private enum DocType
	    {
	        IdentityDocument = 1,   // присутствует атрибут GUID_DOC таблицы DB0
	        Document,               // 1 присутствует соответствующая запись в таблице DOCS, 2 присутствует атрибут GUID_DOC в таблице DB_DOCS 
	        RepresentativeDocument, // присутствует в таблице DOCS
        }

	    /// <summary>
	    /// Written to ids_db.OBJ_TYPE as 1, 2 or 3 by FillObjectBase.
	    /// </summary>
	    private enum ObjType
	    {
	        Land = 1,
	        Building,
	        Room
	    }

	    /// <summary>
	    /// These names are used both to create the tables and to look them up in NewRow, so each
	    /// name must stay the same in both places.
	    /// </summary>
	    private const string IDS_HEAD = "ids_head";
	    private const string IDS_ADR = "ids_adr";
	    private const string IDS_ATTACH = "ids_attach";
	    private const string IDS_DOCS = "ids_docs";
	    private const string IDS_DB = "ids_db";
	    private const string IDS_DB_DOCS = "ids_db_docs";
    }
}
