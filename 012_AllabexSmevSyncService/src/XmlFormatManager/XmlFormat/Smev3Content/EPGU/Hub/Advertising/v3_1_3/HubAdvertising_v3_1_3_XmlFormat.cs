/*
 * Receives a FormData element for the hub advertising format and answers or imports it depending
 * on which item it carries. Processing deserializes the element, and ProcessingFormData sends
 * cancel, text, object-list and object-parameter requests to their own handlers. Each handler may
 * call a stored procedure and then builds a FormDataResponseType, which goes out through
 * SendFormDataResponse. A FormData holding only an order id and a date starts the import path
 * instead. That path fills eight '#'-named DataTables from the request link and from the attached
 * statement and agreement XML files, then hands them to dbo.pgu_order_adv_import. In every branch,
 * order id 12345678 skips the database and sends a canned reply.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.DomainObjects.WS;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.WS.Activity;
using Allabex.SMU.XML.Data.Resources.SMEV_3_REF_MSG.EPGU.Hub.Advertising.v3_1_3;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Hub.Advertising.v3_1_3;
using Allabex.SMU.XML.Serialization;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using static Allabex.SMU.XML.Data.XML.Smev3.EPGU.Hub.Advertising.v3_1_3.HubAdvertising_v3_1_3;
using AgreementXml = Allabex.SMU.XML.Data.XML.Smev3.EPGU.Hub.Advertising.v3_1_3.Agreement.HubAdvertising_v3_1_3_Agreement;
using StatementXml = Allabex.SMU.XML.Data.XML.Smev3.EPGU.Hub.Advertising.v3_1_3.Statement.HubAdvertising_v3_1_3_Statement;
using DbType = System.Data.DbType;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Advertising.v3_1_3 {
    /// <summary>
    /// Keeps no per-instance state beyond what PguXmlFormat holds: every field here is static and
    /// either constant or read-only. Instances differ only by the element, processing context and
    /// parent format passed to the base constructor.
    /// </summary>
    public class HubAdvertising_v3_1_3_XmlFormat : PguXmlFormat {
        /// <summary>
        /// Each value is stored as a byte in the 'type' column of the statement address table, so
        /// an address row records which role it plays. Renumbering these values changes the data
        /// the import procedure receives.
        /// </summary>
        private enum StatementAddressType {
            /// <summary>
            /// Assigned to an AddressType found among the statement's application items, which also
            /// marks the statement as a new structure.
            /// </summary>
            NewObjAddress = 1,
            /// <summary>
            /// Assigned to an individual applicant's RegistrationAddress.
            /// </summary>
            FlAdrOfic = 2,
            /// <summary>
            /// Assigned to a legal applicant's LegalAddress.
            /// </summary>
            UlAdrLegal = 3,
            /// <summary>
            /// Assigned to a legal applicant's PostalAddress.
            /// </summary>
            UlAdrPostal = 4
        }

        /// <summary>
        /// Picks out agreement attachments in FillAttachments; group 1 becomes the agreement
        /// number. The pattern is not anchored and matching ignores case. For example "REQ_A15.xml"
        /// yields "A15", "old_req_7.xml" yields "7", and "req_1-2.xml" does not match because '-'
        /// is outside \w. The regex is static and compiled, so every instance shares it.
        /// </summary>
        private static readonly Regex AgreementFileNameRegex =
            new Regex(@"req_(\w+)\.xml", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Holds exactly one row per import, written by FillAdv, with the request link, OKTMO,
        /// order id and statement date.
        /// </summary>
        private const string TABLE_ADV = "#adv";

        /// <summary>
        /// The agreement tables. Person and organisation rows point back to their agreement row
        /// through the agreement's generated Guid in agreement_id, because several agreement files
        /// can arrive with one request.
        /// </summary>
        private const string TABLE_ADV_AGREEMENT = "#adv_agreement";
        private const string TABLE_ADV_AGREEMENT_FL = "#adv_agreement_fl";
        private const string TABLE_ADV_AGREEMENT_UL = "#adv_agreement_ul";

        /// <summary>
        /// The statement tables. FL, UL and address rows carry the request link rather than a
        /// generated key, so everything from one req_statement.xml is tied together only by that
        /// link value.
        /// </summary>
        private const string TABLE_ADV_STATEMENT = "#adv_statement";
        private const string TABLE_ADV_STATEMENT_FL = "#adv_statement_fl";
        private const string TABLE_ADV_STATEMENT_UL = "#adv_statement_ul";
        /// <summary>
        /// Receives one row for each address met while reading the statement; the 'type' column
        /// holds a StatementAddressType value.
        /// </summary>
        private const string TABLE_ADV_STATEMENT_ADR = "#adv_statement_adr";


        /// <summary>
        /// Passes all arguments straight to the base and adds nothing of its own.
        /// </summary>
        public HubAdvertising_v3_1_3_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element) {}

        /// <summary>
        /// Must run with a context whose Link parses as an int, because the request link is taken
        /// from it as the key for every later response and database row. Smev3InfoTypeSave is
        /// called before deserialization, so it runs even when no FormData item is handled.
        /// </summary>
        public override XmlProcessingResult Processing() {
            Smev3InfoTypeSave(Smev3InfoType.Request);

            // Binds the whole incoming element to the generated FormDataType; its Items choice
            // array holds either one request object or the order-id/date pair.
            var formDataType = Element.DeserializeFromXmlElement<FormDataType>();

            // int.Parse throws FormatException when Link is not a decimal integer, and that
            // exception escapes Processing rather than becoming a Fail result.
            return ProcessingFormData(DocumentProcessing.ProcessingContext.СonnectionSettings,
                                      int.Parse(DocumentProcessing.ProcessingContext.Link),
                                      formDataType,
                                      Logger);
        }

        /// <summary>
        /// Walks Items once. The first cancel, text, get-objects or get-object-param item found is
        /// handled, and its result is returned at once, so any items after it are ignored. A long
        /// or DateTime item is only remembered, and the import path runs after the loop only when
        /// both were seen. For example, Items [12, date] imports order 12, while [12,
        /// CancelRequest] returns the cancel result and never imports.
        /// </summary>
        private XmlProcessingResult ProcessingFormData(ConnectionSettings connectionSettings, int linkIn, FormDataType formData, SessionLogger logger) {
            long? orderId = null;
            DateTime? statementDate = null;

            // A null Items array makes foreach throw NullReferenceException; an empty one falls
            // through to Fail.
            foreach (object item in formData.Items) {
                // A repeated long or DateTime item overwrites the earlier one, so the last of each
                // wins.
                if (item is long) {
                    orderId = (long) item;
                    continue;
                }

                if (item is DateTime) {
                    statementDate = (DateTime) item;
                    continue;
                }

                // Every request handler gets formData.OKTMO so the reply carries the same OKTMO as
                // the request.
                if (item is CancelRequestType) {
                    return ProcessingCancelRequest(logger, connectionSettings, linkIn, formData.OKTMO, (CancelRequestType) item);
                }

                if (item is TextRequestType) {
                    return ProcessingTextRequest(logger, connectionSettings, linkIn, formData.OKTMO, (TextRequestType) item);
                }

                if (item is GetObjectsRequestType) {
                    return ProcessingGetObjectsRequest(connectionSettings, linkIn, formData.OKTMO, (GetObjectsRequestType) item);
                }

                if (item is GetObjectParamRequestType) {
                    return ProcessingGetObjectParamRequest(connectionSettings, linkIn, formData.OKTMO, (GetObjectParamRequestType) item);
                }
            }

            // Both values are required: an order id without a statement date, or the reverse, ends
            // in Fail with nothing written.
            if (orderId.HasValue && statementDate.HasValue) {
                return Processing(connectionSettings, linkIn, formData.OKTMO, orderId.Value, statementDate.Value, logger);
            }

            // Reached for empty Items, for items of any type not listed above, or when only one of
            // the order id and the date was present.
            return XmlProcessingResult.Fail;
        }

        /// <summary>
        /// Loads a complete response from an embedded resource and replaces only its OKTMO with the
        /// request's, so the canned reply still names the requesting OKTMO. Everything else, order
        /// id included, comes from the resource unchanged.
        /// </summary>
        private void SendTestResponse(ConnectionSettings connectionSettings, int linkInReq, string oktmo, string responseEmbedded) {
            // The resource is deserialized again on every call, so changes to the returned object
            // never leak into later replies.
            var response = DeserializeFromEmbeddedResource<FormDataResponseType>(responseEmbedded);
            response.OKTMO = oktmo;
            SendFormDataResponse(connectionSettings, linkInReq, response);
        }

        /// <summary>
        /// Returns Fail without sending anything when ExecCancelRequestProc reports failure.
        /// Otherwise it sends an in-process cancel reply for the same order id and returns
        /// Successful.
        /// </summary>
        private XmlProcessingResult ProcessingCancelRequest(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq,
                                                            string oktmo, CancelRequestType cancelRequest) {
            // The fixed order id 12345678 gets the Response1Cancel resource and skips
            // ExecCancelRequestProc entirely.
            if (IsTestCancelRequest(cancelRequest)) {
                SendTestResponse(connectionSettings, linkInReq, oktmo, HubAdvertising_v3_1_3_RefMsg.Response1Cancel);
                return XmlProcessingResult.Successful;
            }

            // The order id and reason from the request are passed on unchanged; only the boolean
            // result decides whether a reply is sent.
            if (!ExecCancelRequestProc(logger, connectionSettings, linkInReq, cancelRequest.OrderId, cancelRequest.Reason)) {
                return XmlProcessingResult.Fail;
            }

            // Sent only after the procedure call succeeds, so a reply is never sent for a cancel
            // that was not recorded.
            SendCancelResponse(connectionSettings, linkInReq, oktmo, cancelRequest.OrderId);
            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Equality on the long order id only; no other field of the request is looked at.
        /// </summary>
        private static bool IsTestCancelRequest(CancelRequestType cancelRequest) {
            return cancelRequest.OrderId == 12345678L;
        }

        /// <summary>
        /// Always reports the result as InProcess with the fixed comment. The reply therefore only
        /// acknowledges the cancel and does not say whether it completed.
        /// </summary>
        private void SendCancelResponse(ConnectionSettings connectionSettings, int linkInReq, string oktmo, long orderId) {
            var getObjectsResponseType = new FormDataResponseType {
                OKTMO = oktmo,
                Item = new CancelResponseType {
                    OrderId = orderId,
                    Comment = "В процессе отмены",
                    Result = CancelResponseResultType.InProcess,
                }
            };

            SendFormDataResponse(connectionSettings, linkInReq, getObjectsResponseType);
        }

        /// <summary>
        /// Unlike the other handlers, the fixed order id does not use an embedded resource. It gets
        /// the same Successful text reply as a real request, only without calling
        /// ExecTextRequestProc.
        /// </summary>
        private XmlProcessingResult ProcessingTextRequest(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq,
                                                          string oktmo, TextRequestType textRequest) {
            // With order id 12345678 the reply goes out and nothing is recorded.
            if (IsTestTextRequest(textRequest)) {
                SendTextResponse(connectionSettings, linkInReq, oktmo, textRequest.OrderId);
                return XmlProcessingResult.Successful;
            }

            // A false result from the procedure yields Fail and no reply at all.
            if (!ExecTextRequestProc(logger, connectionSettings, linkInReq, textRequest.OrderId, textRequest.Text)) {
                return XmlProcessingResult.Fail;
            }

            SendTextResponse(connectionSettings, linkInReq, oktmo, textRequest.OrderId);
            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Equality on the long order id only.
        /// </summary>
        private static bool IsTestTextRequest(TextRequestType textRequest) {
            return textRequest.OrderId == 12345678L;
        }

        /// <summary>
        /// Result is always Successful. Failures never reach this method, because the caller
        /// returns before sending.
        /// </summary>
        private void SendTextResponse(ConnectionSettings connectionSettings, int linkInReq, string oktmo, long orderId) {
            var getObjectsResponseType = new FormDataResponseType {
                OKTMO = oktmo,
                Item = new TextResponseType {
                    OrderId = orderId,
                    Result = TextResponseResultType.Successful,
                }
            };

            SendFormDataResponse(connectionSettings, linkInReq, getObjectsResponseType);
        }

        /// <summary>
        /// Reads the structure list for the organisation and object group through a stored
        /// procedure, converts it, and sends it. The fixed order id is answered from the
        /// Response2GetObjects resource instead.
        /// </summary>
        private XmlProcessingResult ProcessingGetObjectsRequest(ConnectionSettings connectionSettings, int linkInReq,
                                                                string oktmo, GetObjectsRequestType getObjectsRequest) {
            if (IsTestGetObjectsRequest(getObjectsRequest)) {
                SendTestResponse(connectionSettings, linkInReq, oktmo, HubAdvertising_v3_1_3_RefMsg.Response2GetObjects);
                return XmlProcessingResult.Successful;
            }

            // Only the calendar day of the local clock is passed on. A call at 14:35 on some day
            // passes 00:00 of that same day.
            var date = DateTime.Now;
            // The DataSet must hold at least two tables: the url is read through
            // GetCellValueString00 and the object rows from table index 1.
            DataSet ds = ExecGetObjectsProc(connectionSettings, getObjectsRequest.OrganizationCode, getObjectsRequest.ObjectGroupCode, date);
            // The request's order id is echoed back in the response.
            FormDataResponseType getObjectsResponseType = GetObjectsResponse(getObjectsRequest.OrderId, oktmo, ds);
            SendFormDataResponse(connectionSettings, linkInReq, getObjectsResponseType);
            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Equality on the long order id only.
        /// </summary>
        private static bool IsTestGetObjectsRequest(GetObjectsRequestType getObjectsRequest) {
            return getObjectsRequest.OrderId == 12345678L;
        }

        /// <summary>
        /// The client is disposed by the using block even when execution throws. Any exception
        /// propagates to Processing's caller.
        /// </summary>
        private static DataSet ExecGetObjectsProc(ConnectionSettings connectionSettings,
                                                  string organizationCode, string objectGroupCode, DateTime date) {
            const string proc = "dbo.pgu_adv_get_objects";

            using (var client = new KsDbClient(connectionSettings)) {
                client.AddParameter("OrganizationCode", organizationCode);
                client.AddParameter("ObjectGroupCode", objectGroupCode);
                // Date is sent without its time part, as described in the caller.
                client.AddParameter("Date", date.Date);
                return client.ExecuteDataSetSp(proc);
            }
        }

        /// <summary>
        /// Builds the GetObjectsResponseType from the DataSet. Url falls back to an empty string
        /// when the cell converts to null. Object starts as an empty list, so a second table with
        /// no rows gives a response with zero objects rather than a null list.
        /// </summary>
        private static FormDataResponseType GetObjectsResponse(long orderId, string oktmo, DataSet dataSet) {
            var response = new GetObjectsResponseType {
                OrderId = orderId,
                Url = GetCellValueString00(dataSet, "url"),
                Object = new System.Collections.Generic.List<ObjectType>()
            };

            // Each row must hold non-null strings in 'code' and 'name'. A DBNull there makes the
            // direct cast throw InvalidCastException, and the whole reply is then not sent.
            foreach (DataRow row in dataSet.Tables[1].Rows.Cast<DataRow>()) {
                var objectType = new ObjectType {
                    ObjectCode = (string) row["code"],
                    ObjectName = (string) row["name"]
                };

                response.Object.Add(objectType);
            }

            // Wraps the inner response together with the request's OKTMO, the shape
            // SendFormDataResponse expects.
            return new FormDataResponseType {
                Item = response,
                OKTMO = oktmo
            };
        }

        /// <summary>
        /// Same pattern as the object-list request, keyed by ObjectCode. The fixed order id uses
        /// the Response3GetObjectParam resource.
        /// </summary>
        private XmlProcessingResult ProcessingGetObjectParamRequest(ConnectionSettings connectionSettings,
                                                                    int linkInReq, string oktmo,
                                                                    GetObjectParamRequestType getObjectParamRequest) {
            if (IsTestGetObjectParamRequest(getObjectParamRequest)) {
                SendTestResponse(connectionSettings, linkInReq, oktmo, HubAdvertising_v3_1_3_RefMsg.Response3GetObjectParam);
                return XmlProcessingResult.Successful;
            }

            // The result's first table is read as a single record of named columns in
            // GetObjectParamResponse.
            DataSet ds = ExecGetObjectParamProc(connectionSettings, getObjectParamRequest.ObjectCode);
            FormDataResponseType getObjectsResponseType = GetObjectParamResponse(getObjectParamRequest.OrderId, oktmo, ds);
            SendFormDataResponse(connectionSettings, linkInReq, getObjectsResponseType);
            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Equality on the long order id only.
        /// </summary>
        private static bool IsTestGetObjectParamRequest(GetObjectParamRequestType getObjectParamRequest) {
            return getObjectParamRequest.OrderId == 12345678L;
        }

        /// <summary>
        /// Only ObjectCode is sent; the client is disposed by the using block whatever the outcome.
        /// </summary>
        private static DataSet ExecGetObjectParamProc(ConnectionSettings connectionSettings, string objectCode) {
            const string proc = "dbo.pgu_adv_get_object_param";

            using (var client = new KsDbClient(connectionSettings)) {
                client.AddParameter("ObjectCode", objectCode);
                return client.ExecuteDataSetSp(proc);
            }
        }

        /// <summary>
        /// Every value comes through GetCellValueString00, so a missing or null cell becomes an
        /// empty string and never a null. Each address part is always a DataElementType, even when
        /// both its code and value are empty. The procedure's column names are the single source
        /// for this mapping; renaming one of them silently produces empty strings.
        /// </summary>
        private static FormDataResponseType GetObjectParamResponse(long orderId, string oktmo, DataSet dataSet) {
            var response = new GetObjectParamResponseType {
                OrderId = orderId,
                ObjectType = GetCellValueString00(dataSet, "object_type"),
                ObjectCharacteristics = GetCellValueString00(dataSet, "object_characteristics"),
                ObjectAddress = new AddressType {
                    FullAddress = GetCellValueString00(dataSet, "full_address"),
                    Index = GetCellValueString00(dataSet, "index"),
                    Region = GetDataElementType(dataSet, "region_code", "region"),
                    Area = GetDataElementType(dataSet, "area_code", "area"),
                    City = GetDataElementType(dataSet, "city_code", "city"),
                    CityArea = GetDataElementType(dataSet, "city_area_code", "city_area"),
                    Place = GetDataElementType(dataSet, "place_code", "place"),
                    Street = GetDataElementType(dataSet, "street_code", "street"),
                    AdditionalArea = GetDataElementType(dataSet, "additional_area_code", "additional_area"),
                    AdditionalStreet = GetDataElementType(dataSet, "additional_street_code", "additional_street"),
                    House = GetDataElementType(dataSet, "house_code", "house"),
                    Building1 = GetCellValueString00(dataSet, "building1"),
                    Building2 = GetCellValueString00(dataSet, "building2"),
                    Apartment = GetCellValueString00(dataSet, "apartment"),
                }
            };

            return new FormDataResponseType {
                Item = response,
                OKTMO = oktmo
            };
        }

        /// <summary>
        /// Reads a code column and a value column separately and always returns a new element. Both
        /// parts default to empty strings, so callers never receive null here.
        /// </summary>
        private static DataElementType GetDataElementType(DataSet dataSet, string codeColumn, string valueColumn) {
            string code = GetCellValueString00(dataSet, codeColumn);
            string value = GetCellValueString00(dataSet, valueColumn);
            return new DataElementType {
                Code = code,
                Value = value,
            };
        }






        /// <summary>
        /// Obtains a row of the #adv table from NewRow and fills its four columns. It is called
        /// once per import, before the attachments are read.
        /// </summary>
        private static void FillAdv(DataSet data, int linkInReq, string oktmo, long orderId, DateTime statementDate) {
            DataRow rowAdv = NewRow(data, TABLE_ADV);
            rowAdv["link"] = linkInReq;
            rowAdv["oktmo"] = oktmo;
            rowAdv["orderId"] = orderId;
            rowAdv["statement_date"] = statementDate;
        }

        /// <summary>
        /// Column types must match the values FillAdv assigns: an int link, a string OKTMO, a long
        /// order id and a DateTime.
        /// </summary>
        private static DataTable CreateAdvTable() {
            return new DataTable(TABLE_ADV) {
                Columns =
                {
                    { "link", typeof (int) },
                    { "oktmo", typeof (string) },
                    { "orderId", typeof (long) },
                    { "statement_date", typeof (DateTime) },
                }
            };
        }
        /// <summary>
        /// Parses one agreement attachment's root element and forwards it together with the number
        /// taken from the file name.
        /// </summary>
        private static void FillAgreement(DataSet data, XmlElement element, string agreementNum, int linkInReq) {
            var formData = element.DeserializeFromXmlElement<AgreementXml.AgreementFormDataType>();
            FillAgreement(data, formData, agreementNum, linkInReq);
        }

        /// <summary>
        /// A null formData writes nothing, so that agreement is simply absent from the import.
        /// Otherwise one agreement row is written, plus one FL or UL row for the applicant and one
        /// for the owner.
        /// </summary>
        private static void FillAgreement(DataSet data, AgreementXml.AgreementFormDataType formData, string agreementNum, int linkInReq) {
            if (formData == null) {
                return;
            }

            // The fresh Guid is the only link between this agreement and its person or
            // organisation rows, which store it in agreement_id.
            DataRow rowAgreement = NewRow(data, TABLE_ADV_AGREEMENT);
            var agreementId = Guid.NewGuid();
            rowAgreement["id"] = agreementId;
            rowAgreement["link_adv"] = linkInReq;
            // The number is group 1 of the file-name regex. For example req_A15.xml gives "A15".
            rowAgreement["num"] = agreementNum;
            // Throws for any result type other than OnPlace or ByPost, which aborts the whole
            // import.
            rowAgreement["result_type"] = GetAgreementResultType(formData.AgreementResult);

            // Application info is filled before the applicant and owner. Both only write columns
            // of this same row or add rows to other tables, so the two calls do not depend on each
            // other.
            FillAgreementApplicationInfo(rowAgreement, formData.ApplicationInfo);
            FillAgreementApplicant(data, rowAgreement, formData, agreementId);
        }

        /// <summary>
        /// Fills applicant and owner through the same helper, passing role code 1 for the applicant
        /// and 2 for the owner. The helper reports the kind of party and the Guid of the row it
        /// created. Only the Guid matching that kind is non-null; the other becomes DBNull.
        /// </summary>
        private static void FillAgreementApplicant(DataSet data, DataRow row, AgreementXml.AgreementFormDataType formData, Guid agreementId) {
            if (formData.Applicant != null) {
                byte applicantType;
                Guid? individualId;
                Guid? legalId;
                // The role code passed here ends up in the 'type' column of the FL or UL row, so
                // the two parties can be told apart in the shared tables.
                FillAgreementApplicant(data, formData.Applicant, agreementId, 1,
                                       out applicantType, out individualId, out legalId);
                row["applicant_type"] = applicantType;
                row["id_applicant_fl"] = ReplaceNullToDBNull(individualId);
                row["id_applicant_ul"] = ReplaceNullToDBNull(legalId);
            }

            // An absent owner leaves owner_type and both owner id columns unset, so they stay null
            // in the row.
            if (formData.Owner != null) {
                byte ownerType;
                Guid? individualId;
                Guid? legalId;
                FillAgreementApplicant(data, formData.Owner, agreementId, 2,
                                       out ownerType, out individualId, out legalId);
                row["owner_type"] = ownerType;
                row["id_owner_fl"] = ReplaceNullToDBNull(individualId);
                row["id_owner_ul"] = ReplaceNullToDBNull(legalId);
            }
        }

        /// <summary>
        /// Returns type 1 with an individual row id, or type 2 with a legal row id. If the party's
        /// Item is neither kind, it returns type 0 and two null ids, and no row is written.
        /// </summary>
        private static void FillAgreementApplicant(DataSet data, AgreementXml.ApplicantType applicant,
                                                   Guid agreementId, byte applicantOwnerType,
                                                   out byte applicantType, out Guid? individualId, out Guid? legalId) {
            // Out parameters must be assigned on every path, so the defaults are set before the
            // null check returns.
            applicantType = 0;
            individualId = null;
            legalId = null;

            if (applicant == null) {
                return;
            }

            // The two type checks are not exclusive in form, but an Item can be only one runtime
            // type, so at most one branch writes.
            if (applicant.Item is AgreementXml.IndividualType) {
                applicantType = 1;
                individualId = FillAgreementIndividual(data, (AgreementXml.IndividualType) applicant.Item, agreementId, applicantOwnerType);
            }

            if (applicant.Item is AgreementXml.LegalType) {
                applicantType = 2;
                legalId = FillAgreementLegal(data, (AgreementXml.LegalType) applicant.Item, agreementId, applicantOwnerType);
            }
        }

        /// <summary>
        /// Creates the FL row with a new Guid, the parent agreement Guid and the role code, then
        /// fills name, contacts, address and document data. The Guid is returned so the agreement
        /// row can refer back to it.
        /// </summary>
        private static Guid FillAgreementIndividual(DataSet data, AgreementXml.IndividualType individual, Guid agreementId, byte individualType) {
            var individualId = Guid.NewGuid();
            DataRow rowFl = NewRow(data, TABLE_ADV_AGREEMENT_FL);
            rowFl["id"] = individualId;
            rowFl["agreement_id"] = agreementId;
            // Holds the 1 (applicant) or 2 (owner) role code from FillAgreementApplicant.
            rowFl["type"] = individualType;

            // Only one of the person and businessman casts succeeds. The helper for the null one
            // returns at once, so fl_type ends up 1 or 2, or stays null if Item is neither.
            var person = individual.Item as AgreementXml.PersonType;
            FillAgreementPerson(rowFl, person);

            var businessman = individual.Item as AgreementXml.BusinessmanType;
            FillAgreementBusinessman(rowFl, businessman);


            // Each optional block is skipped when its element is missing, leaving those columns
            // null in the row.
            if (individual.ContactInformation != null) {
                rowFl["phone"] = individual.ContactInformation.Phone;
                rowFl["email"] = individual.ContactInformation.Mail;
            }

            if (individual.AddressInfo != null) {
                rowFl["adr_ofic"] = individual.AddressInfo.RegistrationAddress;
            }

            if (individual.IdentityDocInfo != null) {
                rowFl["doc_ser"] = individual.IdentityDocInfo.IdentityDocSeries;
                rowFl["doc_num"] = individual.IdentityDocInfo.IdentityDocNumber;
                // Wrapping the issue date turns a missing date into DBNull, which the DataTime
                // column accepts. A null reference would not be accepted there.
                rowFl["doc_issue_date"] = ReplaceNullToDBNull(individual.IdentityDocInfo.IdentityDocIssueDate);
                rowFl["doc_issue_code"] = individual.IdentityDocInfo.IdentityDocIssueCode;
                rowFl["doc_issued"] = individual.IdentityDocInfo.IdentityDocIssued;
                rowFl["citizenship"] = individual.IdentityDocInfo.Citizenship;
                rowFl["birth_country"] = individual.IdentityDocInfo.BirthCountry;
                rowFl["birth_place"] = individual.IdentityDocInfo.BirthPlace;
            }

            return individualId;
        }

        /// <summary>
        /// Writes fl_type 1 and the personal fields. The ogrnip column is left untouched, unlike
        /// for a businessman.
        /// </summary>
        private static void FillAgreementPerson(DataRow row, AgreementXml.PersonType person) {
            if (person == null) {
                return;
            }

            // 1 marks an ordinary person in the fl_type column; FillAgreementBusinessman writes 2.
            row["fl_type"] = 1;
            row["fm"] = person.LastName;
            row["im"] = person.FirstName;
            row["ot"] = person.MiddleName;
            row["birth_date"] = ReplaceNullToDBNull(person.BirthDate);
            row["sex"] = GetAgreementSex(person.Sex);
            row["snils"] = person.SNILS;
            row["inn"] = person.INN;
        }

        /// <summary>
        /// Writes the same fields as a person, plus ogrnip, with fl_type 2.
        /// </summary>
        private static void FillAgreementBusinessman(DataRow row, AgreementXml.BusinessmanType businessman) {
            if (businessman == null) {
                return;
            }

            row["fl_type"] = 2;
            row["fm"] = businessman.LastName;
            row["im"] = businessman.FirstName;
            row["ot"] = businessman.MiddleName;
            row["birth_date"] = ReplaceNullToDBNull(businessman.BirthDate);
            row["sex"] = GetAgreementSex(businessman.Sex);
            row["snils"] = businessman.SNILS;
            row["inn"] = businessman.INN;
            row["ogrnip"] = businessman.OGRNIP;
        }

        /// <summary>
        /// Maps Male to 1 and Female to 2. Any other enum value throws, so an unexpected gender
        /// stops the whole import instead of writing a guessed value.
        /// </summary>
        private static byte GetAgreementSex(AgreementXml.GenderType gender) {
            switch (gender) {
                case AgreementXml.GenderType.Male:
                    return 1;
                case AgreementXml.GenderType.Female:
                    return 2;
                default:
                    throw new Exception();
            }
        }



        /// <summary>
        /// Creates the UL row with a new Guid, the parent agreement Guid and the role code. It
        /// copies identifiers, then chief, contact and address details when present, and returns
        /// the Guid for the agreement row.
        /// </summary>
        private static Guid FillAgreementLegal(DataSet data, AgreementXml.LegalType legal, Guid agreementId, byte legalType) {
            var legalId = Guid.NewGuid();
            DataRow rowUl = NewRow(data, TABLE_ADV_AGREEMENT_UL);
            rowUl["id"] = legalId;
            rowUl["agreement_id"] = agreementId;
            // Same 1/2 role code as for individuals.
            rowUl["type"] = legalType;

            rowUl["opf"] = legal.OPF;
            rowUl["full_name"] = legal.FullName;
            rowUl["short_name"] = legal.ShortName;
            rowUl["inn"] = legal.INN;
            rowUl["ogrn"] = legal.OGRN;
            rowUl["kpp"] = legal.KPP;

            if (legal.ChiefInfo != null) {
                rowUl["chief_post"] = legal.ChiefInfo.Post;
                rowUl["chief_fm"] = legal.ChiefInfo.ChiefLastName;
                rowUl["chief_im"] = legal.ChiefInfo.ChiefFirstName;
                rowUl["chief_ot"] = legal.ChiefInfo.ChiefMiddleName;
            }

            if (legal.ContactInformation != null) {
                rowUl["phone"] = legal.ContactInformation.Phone;
                rowUl["fax"] = legal.ContactInformation.Fax;
                rowUl["email"] = legal.ContactInformation.Mail;
            }

            if (legal.AddressInfo != null) {
                rowUl["adr_legal"] = legal.AddressInfo.LegalAddress;
                rowUl["adr_postal"] = legal.AddressInfo.PostalAddress;
            }

            return legalId;
        }

        /// <summary>
        /// Reads two parallel arrays: InfoType[i] says what Info[i] holds, and each recognised type
        /// is copied into its own column of the agreement row. Info must cast to object[] and be at
        /// least as long as InfoType, or the cast or the index throws. A later entry of the same
        /// type overwrites an earlier one, and any type not listed is ignored.
        /// </summary>
        private static void FillAgreementApplicationInfo(DataRow row, AgreementXml.ApplicationInfoType applicationInfo) {
            if (applicationInfo == null) {
                return;
            }

            // The period is stored in a byte column of the agreement table.
            row["period"] = applicationInfo.ValidityPeriod;
            row["is_new_obj"] = GetAgreementIsNewObj(applicationInfo);

            // A null InfoType would already have thrown inside GetAgreementIsNewObj, so the loop
            // can use Length safely.
            for (var i = 0; i < applicationInfo.InfoType.Length; i++) {
                AgreementXml.AppInfoType appInfoType = applicationInfo.InfoType[i];
                // Taken from the same index as the type, which keeps the two arrays in step.
                var info = ((object[]) applicationInfo.Info)[i];

                switch (appInfoType) {
                    case AgreementXml.AppInfoType.ObjCode:
                        row["obj_code"] = info;
                        break;
                    case AgreementXml.AppInfoType.ObjType:
                        row["obj_type"] = info;
                        break;
                    case AgreementXml.AppInfoType.Characteristics:
                        row["obj_characteristics"] = info;
                        break;
                    case AgreementXml.AppInfoType.Address:
                        row["obj_address"] = info;
                        break;
                    case AgreementXml.AppInfoType.NewObjType:
                        row["new_obj_type"] = info;
                        break;
                    case AgreementXml.AppInfoType.NewObjParams:
                        // This entry is a structured object, so it is cast and spread over several
                        // new_obj_* columns rather than stored as one value.
                        var newApplicationParameters = (AgreementXml.NewApplicationParametersType) ((object[]) applicationInfo.Info)[i];
                        FillAgreementNewApplicationParameters(row, newApplicationParameters);
                        break;
                    case AgreementXml.AppInfoType.NewObjAddress:
                        row["new_obj_address"] = info;
                        break;
                }
            }
        }

        /// <summary>
        /// An agreement counts as a new structure exactly when no entry has type ObjCode. For
        /// example [NewObjType, NewObjParams, NewObjAddress] gives true, and [ObjCode, Address]
        /// gives false.
        /// </summary>
        private static bool GetAgreementIsNewObj(AgreementXml.ApplicationInfoType applicationInfo) {
            return !applicationInfo.InfoType.Any(infoType => infoType == AgreementXml.AppInfoType.ObjCode);
        }

        /// <summary>
        /// Copies the size and lighting values of a proposed structure. Height, width and area go
        /// to int columns, and backlight to a string column.
        /// </summary>
        private static void FillAgreementNewApplicationParameters(DataRow row, AgreementXml.NewApplicationParametersType newApplicationParameters) {
            if (newApplicationParameters == null) {
                return;
            }

            row["new_obj_characteristics"] = newApplicationParameters.Characteristics;
            row["new_obj_height"] = newApplicationParameters.Height;
            row["new_obj_width"] = newApplicationParameters.Width;
            row["new_obj_area"] = newApplicationParameters.Area;
            row["new_obj_backlight"] = newApplicationParameters.Backlight;
        }

        /// <summary>
        /// Maps OnPlace to 1 and ByPost to 2; any other value throws and stops the import.
        /// </summary>
        private static byte GetAgreementResultType(AgreementXml.AgreementResultType resultType) {
            switch (resultType) {
                case AgreementXml.AgreementResultType.OnPlace:
                    return 1;
                case AgreementXml.AgreementResultType.ByPost:
                    return 2;
                default:
                    throw new Exception();
            }
        }



        /// <summary>
        /// Column types are what the Fill methods assign. The id Guids connect this table to the FL
        /// and UL tables, and nullable ids receive DBNull when a party is of the other kind.
        /// </summary>
        private static DataTable CreateAgreementTable() {
            return new DataTable(TABLE_ADV_AGREEMENT) {
                Columns =
                {
                    { "id", typeof (Guid) },
                    { "link", typeof (int) },
                    { "link_adv", typeof (int) },
                    { "num", typeof (string) },
                    { "period", typeof (byte)},
                    { "applicant_type", typeof(byte) },
                    { "id_applicant_fl", typeof (Guid) },
                    { "id_applicant_ul", typeof (Guid) },
                    { "owner_type", typeof(byte) },
                    { "id_owner_fl", typeof (Guid) },
                    { "id_owner_ul", typeof (Guid) },
                    { "is_new_obj", typeof(bool) },
                    { "obj_code", typeof(string) },
                    { "obj_type", typeof(string) },
                    { "obj_characteristics", typeof(string) },
                    { "obj_address", typeof(string) },
                    { "new_obj_type", typeof(string) },
                    { "new_obj_characteristics", typeof(string) },
                    { "new_obj_height", typeof(int) },
                    { "new_obj_width", typeof(int) },
                    { "new_obj_area", typeof(int) },
                    { "new_obj_backlight", typeof(string) },
                    { "new_obj_address", typeof(string) },
                    { "result_type", typeof(byte) },
                }
            };
        }

        /// <summary>
        /// One row per individual applicant or owner of any agreement. agreement_id holds the
        /// parent agreement's Guid and 'type' holds the 1/2 role code.
        /// </summary>
        private static DataTable CreateAgreementFLTable() {
            return new DataTable(TABLE_ADV_AGREEMENT_FL) {
                Columns =
                {
                    { "id", typeof (Guid) },
                    { "link", typeof (int) },
                    { "agreement_id", typeof (Guid) },
                    { "link_agreement", typeof (int) },
                    { "type", typeof(byte) },
                    { "fl_type", typeof(byte) },
                    { "fm", typeof (string) },
                    { "im", typeof (string) },
                    { "ot", typeof (string) },
                    { "birth_date", typeof (DateTime) },
                    { "sex", typeof(byte) },
                    { "snils", typeof (string) },
                    { "inn", typeof (string) },
                    { "ogrnip", typeof (string) },
                    { "phone", typeof (string) },
                    { "email", typeof (string) },
                    { "adr_ofic", typeof (string) },
                    { "doc_ser", typeof (string) },
                    { "doc_num", typeof (string) },
                    { "doc_issue_date", typeof (DateTime) },
                    { "doc_issue_code", typeof (string) },
                    { "doc_issued", typeof (string) },
                    { "citizenship", typeof (string) },
                    { "birth_country", typeof (string) },
                    { "birth_place", typeof (string) },
                }
            };
        }

        /// <summary>
        /// One row per legal applicant or owner of any agreement, joined to the agreement the same
        /// way as the FL table.
        /// </summary>
        private static DataTable CreateAgreementULTable() {
            return new DataTable(TABLE_ADV_AGREEMENT_UL) {
                Columns =
                {
                    { "id", typeof (Guid) },
                    { "link", typeof (int) },
                    { "agreement_id", typeof (Guid) },
                    { "link_agreement", typeof (int) },
                    { "type", typeof(byte) },
                    { "opf", typeof (string) },
                    { "full_name", typeof (string) },
                    { "short_name", typeof (string) },
                    { "inn", typeof (string) },
                    { "ogrn", typeof (string) },
                    { "kpp", typeof (string) },
                    { "chief_post", typeof (string) },
                    { "chief_fm", typeof (string) },
                    { "chief_im", typeof (string) },
                    { "chief_ot", typeof (string) },
                    { "phone", typeof (string) },
                    { "fax", typeof (string) },
                    { "email", typeof (string) },
                    { "adr_legal", typeof (string) },
                    { "adr_postal", typeof (string) },
                }
            };
        }

        /// <summary>
        /// Parses the req_statement.xml root element and forwards it.
        /// </summary>
        private static void FillStatement(DataSet data, XmlElement element, int linkInReq) {
            var formData = element.DeserializeFromXmlElement<StatementXml.StatementFormDataType>();
            FillStatement(data, formData, linkInReq);
        }

        /// <summary>
        /// Writes one statement row. It also adds an FL or UL row for the declarant and address
        /// rows for the declarant's addresses and for a new structure's location. A null formData
        /// writes nothing.
        /// </summary>
        private static void FillStatement(DataSet data, StatementXml.StatementFormDataType formData, int linkInReq) {
            if (formData == null) {
                return;
            }

            // All these values come straight from the form. order_id is a string column here,
            // unlike the long orderId of #adv.
            DataRow rowStatement = NewRow(data, TABLE_ADV_STATEMENT);
            rowStatement["link"] = linkInReq;
            rowStatement["order_id"] = formData.OrderId;
            rowStatement["service_type"] = formData.ServicesType;
            rowStatement["booking_id"] = formData.BookId;
            rowStatement["uin"] = formData.UIN;

            // A null Organization leaves org_code and org_name unset.
            FillStatementDataElement(rowStatement, formData.Organization, "org_code", "org_name");

            // declarent_type becomes 1 for an individual and 2 for a legal entity. If Item is
            // neither, the column stays null and no declarant row is written.
            var individual = formData.Item as StatementXml.IndividualType;
            if (individual != null) {
                rowStatement["declarent_type"] = 1;
                FillStatementIndividual(data, individual, linkInReq);
            }

            var legal = formData.Item as StatementXml.LegalType;
            if (legal != null) {
                rowStatement["declarent_type"] = 2;
                FillStatementLegal(data, legal, linkInReq);
            }

            // Application info is filled last. It can add a NewObjAddress row to the address
            // table, which carries the same link as the declarant's addresses.
            FillStatementApplicationInfo(data, rowStatement, formData.ApplicationInfo, linkInReq);
        }

        /// <summary>
        /// Fills the placement, ownership and object columns of the statement row. Items is walked
        /// in order, and each recognised item sets is_new_obj, so the last such item decides it.
        /// For example [AddressType, NewApplicationParametersType] gives true, and a plain string
        /// item sets false and stores it as obj_code.
        /// </summary>
        private static void FillStatementApplicationInfo(DataSet data, DataRow row, StatementXml.ApplicationInfoType applicationInfo, int linkStatement) {
            if (applicationInfo == null) {
                return;
            }

            FillStatementPlacingAdvertising(row, applicationInfo.PlacingAdvertising);

            // OwnerType is either the owner or the non-owner variant; each sets is_owner and reads
            // the validity period through the ValidityPeriodType conversion.
            var isOwnerType = applicationInfo.OwnerType as StatementXml.IsOwnerType;
            if (isOwnerType != null) {
                row["is_owner"] = true;
                // A missing period becomes DBNull, because the ?? needs both sides to be object.
                row["validity_period"] = ((StatementXml.ValidityPeriodType) isOwnerType).ValidityPeriodSByte ?? (object) DBNull.Value;
            }

            var isNotOwnerType = applicationInfo.OwnerType as StatementXml.IsNotOwnerType;
            if (isNotOwnerType != null) {
                row["is_owner"] = false;
                row["validity_period"] = ((StatementXml.ValidityPeriodType) isNotOwnerType).ValidityPeriodSByte ?? (object) DBNull.Value;
            }

            // A null Items throws NullReferenceException here.
            foreach (object item in applicationInfo.Items) {
                var address = item as StatementXml.AddressType;
                if (address != null) {
                    row["is_new_obj"] = true;
                    FillStatementAddress(data, address, linkStatement, StatementAddressType.NewObjAddress);

                }

                // A string item means an existing structure, referenced by its code.
                var objCode = item as string;
                if (objCode != null) {
                    row["is_new_obj"] = false;
                    row["obj_code"] = objCode;
                }

                var newApplicationParameters = item as StatementXml.NewApplicationParametersType;
                if (newApplicationParameters != null) {
                    row["is_new_obj"] = true;
                    row["new_obj_characteristics"] = newApplicationParameters.Characteristics;
                    row["new_obj_height"] = newApplicationParameters.Height;
                    row["new_obj_width"] = newApplicationParameters.Width;
                    row["new_obj_area"] = newApplicationParameters.Area;
                    // Only the code of the backlight element is stored, in a byte column.
                    row["new_obj_backlight"] = newApplicationParameters.Backlight.Code;
                }

                var dataElement = item as StatementXml.DataElementType;
                if (dataElement != null) {
                    row["is_new_obj"] = true;
                    row["new_obj_type"] = dataElement.Code;
                }
            }
        }

        /// <summary>
        /// placing_type becomes 3 for an apartment building, 2 for realty and 1 for territory.
        /// Realty and territory also store the code of their ownership element, while an apartment
        /// building stores nothing more. A null placement leaves all three columns null.
        /// </summary>
        private static void FillStatementPlacingAdvertising(DataRow row, StatementXml.PlacingAdvertisingType placingAdvertising) {
            if (placingAdvertising == null) {
                return;
            }

            // Only the type is checked here, because no other field of this variant is written.
            if (placingAdvertising.Item is StatementXml.ApartmentBuildingType) {
                row["placing_type"] = 3;
            }

            var realty = placingAdvertising.Item as StatementXml.RealtyType;
            if (realty != null) {
                row["placing_type"] = 2;
                row["realty_owned"] = realty.RealtyOwned.Code;
            }

            var territory = placingAdvertising.Item as StatementXml.TerritoryType;
            if (territory != null) {
                row["placing_type"] = 1;
                row["territory_owned"] = territory.TerritoryOwned.Code;
            }
        }

        /// <summary>
        /// Writes one FL row tied to the statement only through the request link. It then fills
        /// name, contact and document data, and adds the registration address as a separate address
        /// row.
        /// </summary>
        private static void FillStatementIndividual(DataSet data, StatementXml.IndividualType individual, int linkStatement) {
            DataRow rowFl = NewRow(data, TABLE_ADV_STATEMENT_FL);
            rowFl["link"] = linkStatement;

            var person = individual.Item as StatementXml.PersonType;
            FillStatementPerson(rowFl, person);

            var businessman = individual.Item as StatementXml.BusinessmanType;
            FillStatementBusinessman(rowFl, businessman);

            FillStatementContactInformation(rowFl, individual.ContactInformation);
            FillStatementIdentityDocInfo(rowFl, individual.IdentityDocInfo);

            // The registration address goes to the address table with type FlAdrOfic rather than
            // into a column of the FL row.
            FillStatementPersonAddressInfo(data, individual.AddressInfo, linkStatement);
        }

        /// <summary>
        /// Writes fl_type 1 and the personal fields, leaving ogrnip unset.
        /// </summary>
        private static void FillStatementPerson(DataRow row, StatementXml.PersonType person) {
            if (person == null) {
                return;
            }

            row["fl_type"] = 1;
            row["fm"] = person.LastName;
            row["im"] = person.FirstName;
            row["ot"] = person.MiddleName;
            row["birth_date"] = ReplaceNullToDBNull(person.BirthDate);
            row["sex"] = GetStatementSex(person.Sex);
            row["snils"] = person.SNILS;
            row["inn"] = person.INN;
        }

        /// <summary>
        /// Like a person, plus ogrnip, with fl_type 2.
        /// </summary>
        private static void FillStatementBusinessman(DataRow row, StatementXml.BusinessmanType businessman) {
            if (businessman == null) {
                return;
            }

            row["fl_type"] = 2;
            row["fm"] = businessman.LastName;
            row["im"] = businessman.FirstName;
            row["ot"] = businessman.MiddleName;
            row["birth_date"] = ReplaceNullToDBNull(businessman.BirthDate);
            row["sex"] = GetStatementSex(businessman.Sex);
            row["snils"] = businessman.SNILS;
            row["inn"] = businessman.INN;
            row["ogrnip"] = businessman.OGRNIP;
        }

        /// <summary>
        /// Same mapping as GetAgreementSex: Male 1, Female 2, anything else throws and stops the
        /// import.
        /// </summary>
        private static byte GetStatementSex(StatementXml.GenderType gender) {
            switch (gender) {
                case StatementXml.GenderType.Male:
                    return 1;
                case StatementXml.GenderType.Female:
                    return 2;
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// The null-conditional check returns when either the address info or its
        /// RegistrationAddress is missing, so no empty address row is ever written.
        /// </summary>
        private static void FillStatementPersonAddressInfo(DataSet data, StatementXml.PersonAddressInfoType personAddressInfo, int linkStatement) {
            if (personAddressInfo?.RegistrationAddress == null) {
                return;
            }

            FillStatementAddress(data, personAddressInfo.RegistrationAddress, linkStatement, StatementAddressType.FlAdrOfic);
        }

        /// <summary>
        /// Missing contact information leaves phone and email null.
        /// </summary>
        private static void FillStatementContactInformation(DataRow row, StatementXml.PersonContactInformationType contactInformation) {
            if (contactInformation == null) {
                return;
            }

            row["phone"] = contactInformation.Phone;
            row["email"] = contactInformation.Mail;
        }

        /// <summary>
        /// Missing document info leaves every document column null. A missing issue date alone
        /// becomes DBNull through ReplaceNullToDBNull.
        /// </summary>
        private static void FillStatementIdentityDocInfo(DataRow row, StatementXml.IdentityDocInfoType identityDocInfo) {
            if (identityDocInfo == null) {
                return;
            }

            row["doc_ser"] = identityDocInfo.IdentityDocSeries;
            row["doc_num"] = identityDocInfo.IdentityDocNumber;
            row["doc_issue_date"] = ReplaceNullToDBNull(identityDocInfo.IdentityDocIssueDate);
            row["doc_issue_code"] = identityDocInfo.IdentityDocIssueCode;
            row["doc_issued"] = identityDocInfo.IdentityDocIssued;
            row["citizenship"] = identityDocInfo.Citizenship;
            row["birth_country"] = identityDocInfo.BirthCountry;
            row["birth_place"] = identityDocInfo.BirthPlace;
        }

        /// <summary>
        /// Writes one UL row tied by the request link, with identifiers, then chief and contact
        /// details when present. Legal and postal addresses go to the address table instead of
        /// columns of this row.
        /// </summary>
        private static void FillStatementLegal(DataSet data, StatementXml.LegalType legal, int linkStatement) {
            DataRow rowUl = NewRow(data, TABLE_ADV_STATEMENT_UL);
            rowUl["link"] = linkStatement;

            rowUl["opf"] = legal.OPF;
            rowUl["full_name"] = legal.FullName;
            rowUl["short_name"] = legal.ShortName;
            rowUl["inn"] = legal.INN;
            rowUl["ogrn"] = legal.OGRN;
            rowUl["kpp"] = legal.KPP;

            if (legal.ChiefInfo != null) {
                rowUl["chief_post"] = legal.ChiefInfo.Post;
                rowUl["chief_fm"] = legal.ChiefInfo.ChiefLastName;
                rowUl["chief_im"] = legal.ChiefInfo.ChiefFirstName;
                rowUl["chief_ot"] = legal.ChiefInfo.ChiefMiddleName;
            }

            if (legal.ContactInformation != null) {
                rowUl["phone"] = legal.ContactInformation.Phone;
                rowUl["fax"] = legal.ContactInformation.Fax;
                rowUl["email"] = legal.ContactInformation.Mail;
            }

            FillStatementLegalAddressInfo(data, legal.AddressInfo, linkStatement);
        }

        /// <summary>
        /// Each address present adds its own row, typed UlAdrLegal or UlAdrPostal; a missing one
        /// adds nothing.
        /// </summary>
        private static void FillStatementLegalAddressInfo(DataSet data, StatementXml.LegalAddressInfoType legalAddressInfo, int linkStatement) {
            if (legalAddressInfo == null) {
                return;
            }

            if (legalAddressInfo.LegalAddress != null) {
                FillStatementAddress(data, legalAddressInfo.LegalAddress, linkStatement, StatementAddressType.UlAdrLegal);
            }

            if (legalAddressInfo.PostalAddress != null) {
                FillStatementAddress(data, legalAddressInfo.PostalAddress, linkStatement, StatementAddressType.UlAdrPostal);
            }
        }

        /// <summary>
        /// Adds one address row carrying the statement link and its role. Each DataElementType part
        /// fills a code/name column pair, or leaves both null when the part is missing. The XML
        /// field names differ from the columns: Index becomes pindex and the Additional* parts
        /// become add_*.
        /// </summary>
        private static void FillStatementAddress(DataSet data, StatementXml.AddressType address, int linkStatement, StatementAddressType type) {
            DataRow rowAdr = NewRow(data, TABLE_ADV_STATEMENT_ADR);
            rowAdr["link_statement"] = linkStatement;
            // The enum is cast to byte to match the byte 'type' column.
            rowAdr["type"] = (byte) type;

            rowAdr["full_address"] = address.FullAddress;
            rowAdr["pindex"] = address.Index;

            rowAdr["building_1"] = address.Building1;
            rowAdr["building_2"] = address.Building2;
            rowAdr["apartment"] = address.Apartment;

            // Nine parts, each through the same null-tolerant helper.
            FillStatementDataElement(rowAdr, address.Region, "region_code", "region_name");
            FillStatementDataElement(rowAdr, address.Area, "area_code", "area_name");
            FillStatementDataElement(rowAdr, address.City, "city_code", "city_name");
            FillStatementDataElement(rowAdr, address.CityArea, "city_area_code", "city_area_name");
            FillStatementDataElement(rowAdr, address.Place, "place_code", "place_name");
            FillStatementDataElement(rowAdr, address.Street, "street_code", "street_name");
            FillStatementDataElement(rowAdr, address.AdditionalArea, "add_area_code", "add_area_name");
            FillStatementDataElement(rowAdr, address.AdditionalStreet, "add_street_code", "add_street_name");
            FillStatementDataElement(rowAdr, address.House, "house_code", "house_name");
        }

        /// <summary>
        /// Writes both columns only when the element exists, so a missing element never produces a
        /// half-filled pair.
        /// </summary>
        private static void FillStatementDataElement(DataRow row, StatementXml.DataElementType dataElement, string codeColumn, string valueColumn) {
            if (dataElement != null) {
                row[codeColumn] = dataElement.Code;
                row[valueColumn] = dataElement.Value;
            }
        }

        /// <summary>
        /// Column types follow what the Fill methods assign. Placing, ownership, validity period
        /// and backlight are byte columns, and is_owner and is_new_obj are booleans.
        /// </summary>
        private static DataTable CreateStatementTable() {
            return new DataTable(TABLE_ADV_STATEMENT) {
                Columns =
                {
                    { "link", typeof (int) },
                    { "order_id", typeof (string) },
                    { "service_type", typeof (string) },
                    { "org_code", typeof (string) },
                    { "org_name", typeof (string) },
                    { "booking_id", typeof (string) },
                    { "uin", typeof (string) },
                    { "declarent_type", typeof (byte) },
                    { "placing_type", typeof (byte) },
                    { "territory_owned", typeof (byte) },
                    { "realty_owned", typeof (byte) },
                    { "is_owner", typeof (bool) },
                    { "validity_period", typeof (byte) },
                    { "is_new_obj", typeof (bool) },
                    { "obj_code", typeof(string) },
                    { "new_obj_type", typeof(string) },
                    { "new_obj_characteristics", typeof(string) },
                    { "new_obj_height", typeof(int) },
                    { "new_obj_width", typeof(int) },
                    { "new_obj_area", typeof(int) },
                    { "new_obj_backlight", typeof(byte) },
                }
            };
        }

        /// <summary>
        /// One row per individual declarant. Unlike the agreement FL table it has no id or role
        /// columns; 'link' is the request link.
        /// </summary>
        private static DataTable CreateStatementFLTable() {
            return new DataTable(TABLE_ADV_STATEMENT_FL) {
                Columns =
                {
                    { "link", typeof (int) },
                    { "fl_type", typeof(byte) },
                    { "fm", typeof (string) },
                    { "im", typeof (string) },
                    { "ot", typeof (string) },
                    { "birth_date", typeof (DateTime) },
                    { "sex", typeof(byte) },
                    { "snils", typeof (string) },
                    { "inn", typeof (string) }, 
                    { "ogrnip", typeof (string) },
                    { "phone", typeof (string) },
                    { "email", typeof (string) },
                    { "doc_ser", typeof (string) },
                    { "doc_num", typeof (string) },
                    { "doc_issue_date", typeof (DateTime) },
                    { "doc_issue_code", typeof (string) },
                    { "doc_issued", typeof (string) },
                    { "citizenship", typeof (string) },
                    { "birth_country", typeof (string) },
                    { "birth_place", typeof (string) },
                }
            };
        }

        /// <summary>
        /// Legal declarant rows without address columns, since legal addresses go to the address
        /// table.
        /// </summary>
        private static DataTable CreateStatementULTable() {
            return new DataTable(TABLE_ADV_STATEMENT_UL) {
                Columns =
                {
                    { "link", typeof (int) },
                    { "opf", typeof (string) },
                    { "full_name", typeof (string) },
                    { "short_name", typeof (string) },
                    { "inn", typeof (string) },
                    { "ogrn", typeof (string) },
                    { "kpp", typeof (string) },
                    { "chief_post", typeof (string) },
                    { "chief_fm", typeof (string) },
                    { "chief_im", typeof (string) },
                    { "chief_ot", typeof (string) },
                    { "phone", typeof (string) },
                    { "fax", typeof (string) },
                    { "email", typeof (string) },
                }
            };
        }

        /// <summary>
        /// Holds every address of the statement. link_statement carries the request link and 'type'
        /// carries a StatementAddressType value; the 'link' column is not assigned by
        /// FillStatementAddress.
        /// </summary>
        private static DataTable CreateStatementAdrTable() {
            return new DataTable(TABLE_ADV_STATEMENT_ADR) {
                Columns =
                {
                    { "link", typeof (int) },
                    { "link_statement", typeof (int) },
                    { "type", typeof(byte) },
                    { "full_address", typeof (string) },
                    { "pindex", typeof (string) },
                    { "region_code", typeof (string) },
                    { "region_name", typeof (string) },
                    { "area_code", typeof (string) },
                    { "area_name", typeof (string) },
                    { "city_code", typeof (string) },
                    { "city_name", typeof (string) },
                    { "city_area_code", typeof (string) },
                    { "city_area_name", typeof (string) },
                    { "place_code", typeof (string) },
                    { "place_name", typeof (string) },
                    { "street_code", typeof (string) },
                    { "street_name", typeof (string) },
                    { "add_area_code", typeof (string) },
                    { "add_area_name", typeof (string) },
                    { "add_street_code", typeof (string) },
                    { "add_street_name", typeof (string) },
                    { "house_code", typeof (string) },
                    { "house_name", typeof (string) },
                    { "building_1", typeof (string) },
                    { "building_2", typeof (string) },
                    { "apartment", typeof (string) }
                }
            };
        }

        /// <summary>
        /// Builds the full set of eight empty tables that the import hands over. Every table exists
        /// even when no agreement or statement file arrived, so those tables are then passed with
        /// zero rows.
        /// </summary>
        private static DataSet CreateDataSet() {
            return new DataSet {
                Tables =
                {
                    CreateAdvTable(),
                    CreateStatementTable(),
                    CreateStatementFLTable(),
                    CreateStatementULTable(),
                    CreateStatementAdrTable(),
                    CreateAgreementTable(),
                    CreateAgreementFLTable(),
                    CreateAgreementULTable()
                }
            };
        }






        /// <summary>
        /// Statement import path. The fixed order id sends the Response4 resource and writes
        /// nothing. Otherwise it logs the order id, runs the import, and returns Successful. Any
        /// exception during the import propagates instead of turning into Fail.
        /// </summary>
        private XmlProcessingResult Processing(ConnectionSettings connectionSettings,
                                               int linkInReq, string oktmo,
                                               long orderId, DateTime statementDate, SessionLogger logger) {
            // Checked before logging, so canned replies leave no log lines.
            if (IsTestStatement(orderId)) {
                SendTestResponse(connectionSettings, linkInReq, oktmo, HubAdvertising_v3_1_3_RefMsg.Response4);
                return XmlProcessingResult.Successful;
            }

            // Two info lines are written: a fixed description, then the order id on a tab-indented
            // line.
            logger.Info("Обработка входящего запроса \"Выдача разрешений на установку рекламных конструкций на соответствующей территории\".");
            logger.Info(string.Format("\tOrderId: {0}", orderId));

            // No reply is sent on this path; only the database import runs.
            Processing(connectionSettings, linkInReq, oktmo, orderId, statementDate);
            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Equality on the long order id only.
        /// </summary>
        private static bool IsTestStatement(long orderId) {
            return orderId == 12345678L;
        }

        /// <summary>
        /// The order matters: tables are created, #adv is filled, then the attachments add
        /// statement and agreement rows, and only then is everything imported in one step.
        /// </summary>
        private static void Processing(ConnectionSettings connectionSettings, int linkInReq, string oktmo, long orderId, DateTime statementDate) {
            DataSet data = CreateDataSet();
            FillAdv(data, linkInReq, oktmo, orderId, statementDate);
            // Attachments are read by the request link, the same value written into #adv and the
            // statement rows.
            FillAttachments(connectionSettings, linkInReq, data);
            Import(connectionSettings, data);
        }

        /// <summary>
        /// Uses one client for both steps, so the '#'-named tables are created by CreateTempTable
        /// before dbo.pgu_order_adv_import runs on the same client. The using block disposes it on
        /// success or failure.
        /// </summary>
        private static void Import(ConnectionSettings connectionSettings, DataSet data) {
            const string proc = "dbo.pgu_order_adv_import";

            using (var client = new KsDbClient(connectionSettings)) {
                // Receives the whole DataSet, including tables with no rows.
                client.CreateTempTable(data);
                client.ExecuteNonQuerySp(proc);
            }
        }

        /// <summary>
        /// Sorts each attachment by file name, ignoring case. req.xml is skipped and
        /// req_statement.xml fills the statement tables. Any other name matching req_(\w+).xml
        /// becomes an agreement numbered by the captured part, and every other file is ignored.
        /// </summary>
        private static void FillAttachments(ConnectionSettings connectionSettings, int linkInReq, DataSet data) {
            // Each entry pairs a file name (Key) with its XML text (Value).
            var documents = Smev3XmlFormat.GetAttachmentXmlDocuments(connectionSettings, linkInReq);

            foreach (var document in documents) {
                var fileName = document.Key;

                // req.xml never reaches the regex, which needs at least one word character after
                // "req_".
                if ("req.xml".Equals(fileName, StringComparison.InvariantCultureIgnoreCase)) {
                    continue;
                }

                // Must be tested before the regex, because "req_statement.xml" also matches it and
                // would otherwise be read as an agreement numbered "statement".
                if ("req_statement.xml".Equals(fileName, StringComparison.InvariantCultureIgnoreCase)) {
                    var xmlElement = GetXmlElement(document.Value);
                    FillStatement(data, xmlElement, linkInReq);
                    continue;
                }

                // The match is not anchored, so a name like "old_req_7.xml" is also taken as
                // agreement "7".
                Match m = AgreementFileNameRegex.Match(fileName);
                if (m.Success) {
                    var xmlElement = GetXmlElement(document.Value);
                    // Each matching file adds its own agreement row, so several agreements can be
                    // imported with one statement.
                    FillAgreement(data, xmlElement, m.Groups[1].Value, linkInReq);
                }
            }
        }

        /// <summary>
        /// Parses the text into a new document and returns its root element. Malformed XML throws
        /// XmlException and stops the import.
        /// </summary>
        private static XmlElement GetXmlElement(string xmlString) {
            var doc = new XmlDocument();
            doc.LoadXml(xmlString);
            return doc.DocumentElement;
        }

        /// <summary>
        /// Отправляет на сторону ПГУ формат "ОтветXML"
        /// </summary>
        private void SendFormDataResponse(ConnectionSettings connectionSettings, int linkInRequest, FormDataResponseType getObjectsResponseType) {
            // Passes the reply to OutputResponseSaveAndSend together with the format's XSD set and
            // the fixed file name HubAdvertising.xml. Every reply in this class goes out through
            // this call.
            OutputResponseSaveAndSend(connectionSettings, linkInRequest, getObjectsResponseType, new[] {HubAdvertising_v3_1_3.XSD}, "HubAdvertising.xml");
        }

        /// <summary>
        /// Reads the named column at table index 0, row index 0 through DataSetUtils, converts it
        /// to string, and uses an empty string when that gives null. Callers therefore never see a
        /// null.
        /// </summary>
        private static string GetCellValueString00(DataSet dataSet, string columnName) {
            return DataSetUtils.GetCellValue(dataSet, 0, 0, columnName).To<string>() ?? string.Empty;
        }

        /// <summary>
        /// A nullable struct that is boxed without a value becomes a null reference, so a DateTime?
        /// with no value turns into DBNull. DataRow columns accept DBNull but not a null reference.
        /// </summary>
        private static object ReplaceNullToDBNull(object value) {
            return value ?? DBNull.Value;
        }

        /// <summary>
        /// Both checks are exact, case-sensitive string comparisons: the local name must be
        /// FormData and the namespace must be the 3.1.3 hub advertising URI, whatever prefix the
        /// element uses.
        /// </summary>
        public static bool IsHubAdvertising_v3_1_3(XmlElement element) {
            return element.LocalName == "FormData" &&
                   element.NamespaceURI == "http://epgu.gosuslugi.ru/hub/advertising/3.1.3";
        }
    }
}
