/*
 * Processes an incoming 3.1.2 apartment hub form: the XML element is deserialized into
 * FormDataType and routed by the element names it carries. Forms with a text or cancel request get
 * a procedure call and a response for each order. Any other form is treated as an apartment
 * application. It is flattened into a four-table DataSet (head, addresses, benefits, relatives),
 * imported by a stored procedure, then followed by an order event. Orders whose id equals a fixed
 * literal skip the database and get a canned or minimal reply. Every reply goes out through
 * SendFormDataResponse.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.DomainObjects.WS;
using Allabex.SMU.XML.Data.Resources.SMEV_3_REF_MSG.EPGU.Hub.Apartment.v3_1_2;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Hub.Apartment.HubApartment_v3_1_2;
using Allabex.SMU.XML.Serialization;
using Allabex.SMU.XML.XML;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Apartment
{
    /// <summary>
    /// Format handler for one concrete schema version; selection of this class is keyed on
    /// IsHubApartment_v3_1_2, and all database and sending plumbing used here (NewRow,
    /// ExecCancelRequestProc, ExecTextRequestProc, OutputResponseSaveAndSend,
    /// LkOrderEventCreateAndSend) comes from the PguXmlFormat base.
    /// </summary>
    public class HubApartment_v3_1_2_XmlFormat : PguXmlFormat
    {
        /// <summary>
        /// Table names are shared between the Create*Table builders, the NewRow calls and the
        /// dataSet.Tables lookups, so each one must stay identical in all three places or lookups
        /// return null.
        /// </summary>
        private const string HEAD_TABLE = "apartment_head";
        private const string ADDRESS_TABLE = "apartment_address";
        private const string BENEFIT_TABLE = "apartment_benefit";
        private const string RELATIVES_TABLE = "apartment_relatives";


        /// <summary>
        /// Only forwards to the base; the processing context, parent format and the FormData
        /// element it keeps are read later through DocumentProcessing and Element.
        /// </summary>
        public HubApartment_v3_1_2_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        { }


        /// <summary>
        /// Entry point: records the message as an order request before anything else, so that info
        /// is saved even if deserialization or parsing below throws.
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.OrderRequest);

            var requestData = Serializer.DeserializeFromXmlElement<FormDataType>(Element);
            // The context Link is parsed with int.Parse, so a non-numeric or out-of-range value
            // throws FormatException or OverflowException here and no branch runs; the parsed
            // value is the inbound request link passed to every procedure and response.
            return ProcessingFormData(DocumentProcessing.ProcessingContext.Logger, DocumentProcessing.ProcessingContext.СonnectionSettings,
                int.Parse(DocumentProcessing.ProcessingContext.Link), requestData);
        }

        /// <summary>
        /// Dispatch order matters: the apartment branch is taken only when the form has neither a
        /// text nor a cancel request; a form carrying both goes to the text branch, and its cancel
        /// items are then never processed.
        /// </summary>
        private XmlProcessingResult ProcessingFormData(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, FormDataType formData)
        {
            if (IsProcessingApartmentRequest(formData))
            {
                return ProcessingApartmentRequest(connectionSettings, linkInReq, formData);
            }

            if (ContainsTextRequest(formData))
            {
                return ProcessingTextRequest(logger, connectionSettings, linkInReq, formData);
            }

            if (ContainsCancelRequest(formData))
            {
                return ProcessingCancelRequest(logger, connectionSettings, linkInReq, formData);
            }

            // Неизвестная форма данных
            return XmlProcessingResult.Fail;
        }

        /// <summary>
        /// Exact, case-sensitive match on both the local name and the 3.1.2 hub namespace; an
        /// element with the right name in another version's namespace returns false.
        /// </summary>
        public static bool IsHubApartment_v3_1_2(XmlElement element)
        {
            return element.LocalName == "FormData" && element.NamespaceURI == "http://epgu.gosuslugi.ru/hub/apartment/3.1.2";
        }

        // Отменить запрос
        private static bool ContainsCancelRequest(FormDataType formData)
        {
            // ItemsElementName is the choice-name array that runs parallel to Items, so presence
            // is decided by name; the matching objects are later picked from Items by runtime
            // type.
            return formData.ItemsElementName.Contains(ItemsChoiceType1.cancelRequest);
        }
        /// <summary>
        /// Case-insensitive comparison of the order id against the fixed literal; a null OrderId
        /// simply yields false.
        /// </summary>
        private static bool IsTestCancelRequest(cancelRequestType cancelRequest)
        {
            return (string.Equals(cancelRequest.OrderId, "12345678", StringComparison.InvariantCultureIgnoreCase));
        }
        /// <summary>
        /// Loads the reference response from an embedded resource and patches only the OKTMO and
        /// order id, so every other field comes from the resource; the cast assumes the resource's
        /// Item is a cancelResponseType and throws InvalidCastException otherwise.
        /// </summary>
        private void SendTestCancelResponse(ConnectionSettings connectionSettings, int linkIn, string oktmo, string orderId)
        {
            var response = DeserializeFromEmbeddedResource<FormDataResponseType>(HubApartment_v3_1_2_RefMsg.Response1Cancel);
            response.OKTMO = oktmo;
            ((cancelResponseType)response.Item).OrderId = orderId;
            SendFormDataResponse(connectionSettings, linkIn, response);
        }
        private XmlProcessingResult ProcessingCancelRequest(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, FormDataType formData)
        {
            // Items is filtered by type rather than by ItemsElementName, so every
            // cancelRequestType object in the form is processed, in document order.
            var cancelRequests = formData.Items.Where(el => el is cancelRequestType).Cast<cancelRequestType>().ToList();
            // Starts as Successful and only ever flips to Fail, so one failed order marks the
            // whole form failed while the remaining orders are still attempted; an empty list
            // returns Successful.
            var result = XmlProcessingResult.Successful;
            foreach (cancelRequestType cancelRequest in cancelRequests)
            {
                // Orders matching the literal get the canned reply and never reach long.Parse or
                // the procedure.
                if (IsTestCancelRequest(cancelRequest))
                {
                    SendTestCancelResponse(connectionSettings, linkInReq, formData.OKTMO, cancelRequest.OrderId);
                    continue;
                }

                // The id must be a numeric string for the procedure; a non-numeric id throws
                // FormatException here, aborting the loop after any earlier orders have already
                // been answered.
                long orderId = long.Parse(cancelRequest.OrderId);

                // A response is sent only when the procedure reports success; a failed order gets
                // no reply from this method and just sets the result to Fail.
                if (ExecCancelRequestProc(logger, connectionSettings, linkInReq, orderId: orderId, reason: cancelRequest.Reason))
                {
                    SendCancelResponse(connectionSettings, linkInReq, oktmo: formData.OKTMO, orderId: cancelRequest.OrderId);
                }
                else
                {
                    result = XmlProcessingResult.Fail;
                }
            }
            return result;
        }
        private void SendCancelResponse(ConnectionSettings connectionSettings, int linkIn, string oktmo, string orderId)
        {
            // Built directly rather than from a resource: Result Item1 with the comment text
            // meaning cancellation in progress, echoing the form's OKTMO and the original string
            // order id.
            var formDataResponse = new FormDataResponseType
            {
                OKTMO = oktmo,
                Item = new cancelResponseType
                {
                    OrderId = orderId,
                    Comment = "В процессе отмены",
                    Result = CancelResponseResultType.Item1,
                }
            };
            SendFormDataResponse(connectionSettings, linkIn, formDataResponse);
        }


        // Текстовый запрос
        private static bool ContainsTextRequest(FormDataType formData)
        {
            // Same name-based presence test as for cancel requests, using the textRequest choice
            // name.
            return formData.ItemsElementName.Contains(ItemsChoiceType1.textRequest);
        }
        private static bool IsTestTextRequest(textRequestType textRequest)
        {
            return (string.Equals(textRequest.OrderId, "12345678", StringComparison.InvariantCultureIgnoreCase));
        }
        /// <summary>
        /// Mirrors the cancel branch: each text request is handled independently, the result only
        /// degrades to Fail, and an empty set of requests returns Successful.
        /// </summary>
        private XmlProcessingResult ProcessingTextRequest(SessionLogger logger, ConnectionSettings connectionSettings, int linkIn, FormDataType formData)
        {
            var textRequests = formData.Items.Where(el => el is textRequestType).Cast<textRequestType>().ToList();
            var result = XmlProcessingResult.Successful;

            foreach (var textRequest in textRequests)
            {
                // Unlike the cancel branch, a test order gets the same reply as a real one; it
                // just skips the procedure call.
                if (IsTestTextRequest(textRequest))
                {
                    SendTextResponse(connectionSettings, linkIn, formData.OKTMO, textRequest.OrderId);
                    continue;
                }
                // The order id is passed to the procedure as the raw string, not parsed, so this
                // branch does not throw on non-numeric ids.
                if (ExecTextRequestProc(logger, connectionSettings, linkIn, textRequest.OrderId, textRequest.Text))
                {
                    SendTextResponse(connectionSettings, linkIn, formData.OKTMO, textRequest.OrderId);
                }
                else
                {
                    result = XmlProcessingResult.Fail;
                }
            }

            return result;
        }
        private void SendTextResponse(ConnectionSettings connectionSettings, int linkIn, string oktmo, string orderId)
        {
            // The reply carries only the order id and Result Item0 with no comment, whether the
            // order was a test or a processed one.
            var formDataResponse = new FormDataResponseType
            {
                OKTMO = oktmo,
                Item = new textResponseType
                {
                    OrderId = orderId,
                    Result = TextResponseResultType.Item0,
                }
            };
            SendFormDataResponse(connectionSettings, linkIn, formDataResponse);
        }


        // Обработка заявки
        private static bool IsProcessingApartmentRequest(FormDataType formData)
        {
            // Defined as the complement of the other two checks, so any form without text or
            // cancel items, including one lacking the application fields, is treated as an
            // application.
            return !ContainsCancelRequest(formData) && !ContainsTextRequest(formData);
        }
        private static bool IsTestApartmentRequest(FormDataType formData, out string orderId)
        {
            // Locates the orderId choice by name and reads the object at the same index in Items;
            // if no orderId element exists IndexOf gives -1 and the Items indexer throws.
            var orderIdIndex = formData.ItemsElementName.ToList().IndexOf(ItemsChoiceType1.orderId);
            // The cast assumes the orderId item is a string; the out value is also handed back for
            // building the test reply.
            orderId = (string)formData.Items[orderIdIndex];
            return (string.Equals(orderId, "12345678", StringComparison.InvariantCultureIgnoreCase));
        }
        /// <summary>
        /// Success is returned unconditionally once the steps run; failures in building the data,
        /// the import or the event surface only as exceptions.
        /// </summary>
        private XmlProcessingResult ProcessingApartmentRequest(ConnectionSettings connectionSettings, int linkInReq, FormDataType formData)
        {
            string orderId;
            // A test order returns right after its canned reply, so no data is built, imported or
            // announced for it.
            if (IsTestApartmentRequest(formData, out orderId))
            {
                SendTestApartmentResponse(connectionSettings, linkInReq, formData.OKTMO, orderId);
                return XmlProcessingResult.Successful;
            }
            // The order is fixed: the DataSet must be complete before the import, and the order
            // event is sent only after the import call has returned without throwing.
            DataSet data = GetApartmentData(formData);
            ApartmentImportData(connectionSettings, data, linkInReq);
            LkOrderEventCreateAndSend(linkInReq: linkInReq);
            return XmlProcessingResult.Successful;
        }
        private void SendTestApartmentResponse(ConnectionSettings connectionSettings, int linkIn, string oktmo, string orderId)
        {
            // Like the cancel test reply, only OKTMO and the PGU id are patched into the reference
            // message; the cast assumes its Item is a changeOrderInfoType.
            var formDataResponse = DeserializeFromEmbeddedResource<FormDataResponseType>(HubApartment_v3_1_2_RefMsg.Response2);
            formDataResponse.OKTMO = oktmo;
            ((changeOrderInfoType)formDataResponse.Item).OrderId.PguId = orderId;
            SendFormDataResponse(connectionSettings, linkIn, formDataResponse);
        }

        private static void ApartmentImportData(ConnectionSettings connectionSettings, DataSet data, int linkInReq)
        {
            // The client is disposed by the using block even if the stored procedure throws.
            using (KsDbClient client = new KsDbClient(connectionSettings))
            {
                // The link parameter and the temp tables are set up before the call so both are in
                // place when dbo.pgu_order_apartment_import executes.
                client.CreateParameter("LinkInReq", linkInReq);
                client.CreateTempTable(data);
                client.ExecuteNonQuerySp("dbo.pgu_order_apartment_import");
            }
        }

        private static DataSet GetApartmentData(FormDataType formData)
        {
            // The DataSet is created with all four tables up front, so the fill methods can add
            // rows to any of them without checking whether the table exists.
            DataSet data = CreateDataSet();
            FillFormData(data, formData);
            return data;
        }


        private static void FillFormData(DataSet data, FormDataType formData)
        {
            // Exactly one head row is made before the loop; every scalar field of the form is
            // written into this same row.
            DataRow head = NewRow(data, HEAD_TABLE);
            head["Oktmo"] = formData.OKTMO;
            // Walks the parallel choice arrays, so the name at index i tells how to interpret
            // Items[i]; names without a case are skipped, and a repeated name overwrites the head
            // column with the last value.
            for (int i = 0; i < formData.ItemsElementName.Length; i++)
            {
                var itemName = formData.ItemsElementName[i];
                switch (itemName)
                {
                    // The raw item objects are stored as-is in string columns; the casts below
                    // assume each choice holds its schema type and throw InvalidCastException
                    // otherwise.
                    case ItemsChoiceType1.orderId:
                        head["OrderId"] = formData.Items[i];
                        break;
                    case ItemsChoiceType1.actionType:
                        head["BookId"] = formData.Items[i];
                        break;
                    case ItemsChoiceType1.subserviceName:
                        head["ServicesType"] = formData.Items[i];
                        break;
                    case ItemsChoiceType1.customerRegion:
                        var organizationCode = (DataElementType)formData.Items[i];
                        head["OrganizationCode"] = GetDataElementCode(organizationCode);
                        break;
                    case ItemsChoiceType1.menuItemCode:
                        var subserviceCode = (DataElementType)formData.Items[i];
                        head["SubserviceCode"] = GetDataElementCode(subserviceCode);
                        break;
                    case ItemsChoiceType1.applicationInfo:
                        var applicationInfo = (ApplicationInfoType)formData.Items[i];
                        FillApplicationInfo(head, applicationInfo);
                        break;
                    case ItemsChoiceType1.personInfo:
                        var personInfo = (PersonInfoType)formData.Items[i];
                        // Person data goes into the head row, but the person's addresses go into
                        // the address table, which is why the whole DataSet is passed too.
                        FillPersonInfo(data, head, personInfo);
                        break;
                    case ItemsChoiceType1.delegateInfo:
                        var delegateInfo = (DelegateInfoType)formData.Items[i];
                        FillDelegateInfo(head, delegateInfo);
                        break;
                    case ItemsChoiceType1.benefitsInfo:
                        var benefits = (BenefitsInfoType)formData.Items[i];
                        FillBenefitsInfo(data, benefits);
                        break;
                    case ItemsChoiceType1.RelativesInfo:
                        var relatives = (RelativesInfoType)formData.Items[i];
                        FillRelativesTable(data, relatives);
                        break;
                }
            }
        }

        /// <summary>
        /// Shape of the flattening: one head row per application, up to two address rows, one
        /// benefit row per benefit entry and one relatives row per relative.
        /// </summary>
        private static void FillApplicationInfo(DataRow row, ApplicationInfoType applicationInfo)
        {
            // A missing application block leaves its columns unset, but a present block with no
            // HousingCharacteristics throws NullReferenceException on the next dereference.
            if (applicationInfo == null)
            {
                return;
            }

            // GetDataElementCode turns a missing reference element into null; only the Code is
            // kept here, never the Value.
            row["DescriptionFlatCode"] = GetDataElementCode(applicationInfo.DescriptionFlat);
            row["AmtFlat"] = applicationInfo.HousingCharacteristics.AmtFlat;
            row["FloorNumber"] = applicationInfo.HousingCharacteristics.FloorNumber;
            row["AmtFloor"] = applicationInfo.HousingCharacteristics.AmtFloor;
            row["HouseFondCode"] = GetDataElementCode(applicationInfo.HousingCharacteristics.HouseFond);
            row["AnotherFlat"] = applicationInfo.HousingCharacteristics.AnotherFlat;
        }

        /// <summary>
        /// Unlike the neighbouring fillers, personInfo and its AddressInfo are used without a null
        /// check, so both must be present in the form.
        /// </summary>
        private static void FillPersonInfo(DataSet data, DataRow row, PersonInfoType personInfo)
        {
            row["PersonSurname"] = personInfo.PersonSurname;
            row["PersonName"] = personInfo.PersonName;
            row["PersonMiddleName"] = personInfo.PersonMiddleName;
            row["PersonBirthDate"] = personInfo.PersonBirthDate;
            // Gender is mapped to 1 or 2 through GenderTypeToInt; any other enum value yields
            // null.
            row["PersonSex"] = GenderTypeToInt(personInfo.PersonSex);
            row["PersonSNILS"] = personInfo.PersonSNILS;
            row["PersonPhone"] = personInfo.PersonPhone;
            row["PersonEmail"] = personInfo.PersonEmail;

            // The identity document and job blocks are optional and leave their columns unset when
            // absent.
            FillPersonIdentityDocInfo(row, personInfo.PersonIdentityDocInfo);
            FillPersonJobInfo(row, personInfo.JobInfo);
            FillPersonAddressInfo(data, personInfo.AddressInfo);
        }

        private static void FillPersonIdentityDocInfo(DataRow row, PersonIdentityDocInfoType docInfo)
        {
            if (docInfo == null)
            {
                return;
            }

            row["PersonIdentityDocNameCode"] = GetDataElementCode(docInfo.PersonIdentityDocName);
            row["PersonIdentityDocSeries"] = docInfo.PersonIdentityDocSeries;
            row["PersonIdentityDocNumber"] = docInfo.PersonIdentityDocNumber;
            row["PersonIdentityDocIssueDate"] = docInfo.PersonIdentityDocIssueDate;
            row["PersonIdentityDocIssueCode"] = docInfo.PersonIdentityDocIssueCode;
            row["PersonIdentityDocIssued"] = docInfo.PersonIdentityDocIssued;

            row["PersonCitizenship"] = docInfo.Citizenship;
            row["PersonBirthCountry"] = docInfo.BirthCountry;
            row["PersonBirthPlace"] = docInfo.BirthPlace;
        }

        /// <summary>
        /// Uses the plain JobInfoType, unlike delegates and relatives, whose job data is a choice
        /// list handled by FillJobBenefitInfo.
        /// </summary>
        private static void FillPersonJobInfo(DataRow row, JobInfoType jobInfo)
        {
            if (jobInfo == null)
            {
                return;
            }
            row["PersonWork"] = jobInfo.Work;
            row["PersonPositionWork"] = jobInfo.PositionWork;
        }

        /// <summary>
        /// Two address rows are requested before FillPersonAddress checks for null, so a missing
        /// address still produces a row, just with no columns set; TYPE 1 marks the registration
        /// address and TYPE 2 the actual one.
        /// </summary>
        private static void FillPersonAddressInfo(DataSet data, AddressInfoType addresses)
        {
            FillPersonAddress(NewRow(data, ADDRESS_TABLE), addresses.RegistrationAddress, 1);
            FillPersonAddress(NewRow(data, ADDRESS_TABLE), addresses.ActualAddress, 2);
        }

        private static void FillPersonAddress(DataRow row, AddressType address, int type)
        {
            if (address == null)
            {
                return;
            }
            // The LINK and GUID columns of the address table are never written here.
            row["TYPE"] = type;
            row["FULL_ADDRESS"] = address.FullAddress;
            row["INDEX"] = address.Index;
            // Each reference element fills a pair of columns, code and value; a missing element
            // leaves both unset.
            FillDataElement(row, "REGION_CODE", "REGION", address.Region);
            FillDataElement(row, "AREA_CODE", "AREA", address.Area);
            FillDataElement(row, "CITY_CODE", "CITY", address.City);
            FillDataElement(row, "CITY_AREA_CODE", "CITY_AREA", address.CityArea);
            FillDataElement(row, "PLACE_CODE", "PLACE", address.Place);
            FillDataElement(row, "STREET_CODE", "STREET", address.Street);
            FillDataElement(row, "ADDITIONAL_AREA_CODE", "ADDITIONAL_AREA", address.AdditionalArea);
            FillDataElement(row, "ADDITIONAL_STREET_CODE", "ADDITIONAL_STREET", address.AdditionalStreet);
            FillDataElement(row, "HOUSE_CODE", "HOUSE", address.House);
            row["BUILDING1"] = address.Building1;
            row["BUILDING2"] = address.Building2;
            row["APARTMENT"] = address.Apartment;
        }

        /// <summary>
        /// HasDelegate is written before the null check, so the head row always ends with 0 or 1
        /// here even when there is no delegate.
        /// </summary>
        private static void FillDelegateInfo(DataRow row, DelegateInfoType delegateInfo)
        {
            if (delegateInfo == null)
            {
                row["HasDelegate"] = 0;
                return;
            }

            row["HasDelegate"] = 1;

            // Представитель заявителя
            row["DelegateCategoryCode"] = GetDataElementCode(delegateInfo.DelegateCategory);
            row["DelegateSurname"] = delegateInfo.DelegateSurname;
            row["DelegateName"] = delegateInfo.DelegateName;
            row["DelegateMiddleName"] = delegateInfo.DelegateMiddleName;
            row["DelegateBirthDate"] = delegateInfo.DelegateBirthDate;
            row["DelegateSex"] = GenderTypeToInt(delegateInfo.DelegateSex);
            row["DelegateSNILS"] = delegateInfo.DelegateSNILS;
            row["DelegatePhone"] = delegateInfo.DelegatePhone;
            row["DelegateEmail"] = delegateInfo.DelegateEmail;
            FillDelegateIdentityDocInfo(row, delegateInfo.DelegateIdentityDocInfo);
            FillDelegateCredentialsDocInfo(row, delegateInfo.DelegateCredentialsDocInfo);
            // The shared job/benefit filler is pointed at the delegate columns of the head row;
            // relatives reuse it with their own column names.
            FillJobBenefitInfo(row, delegateInfo.JobInfo, columnBenefit: "DelegateBenefit", columnWork: "DelegateWork", columnPositionWork: "DelegatePositionWork");
        }

        private static void FillDelegateIdentityDocInfo(DataRow row, DelegateIdentityDocInfoType docInfo)
        {
            if (docInfo == null)
            {
                return;
            }

            row["DelegateIdentityDocNameCode"] = GetDataElementCode(docInfo.DelegateIdentityDocName);
            row["DelegateIdentityDocSeries"] = docInfo.DelegateIdentityDocSeries;
            row["DelegateIdentityDocNumber"] = docInfo.DelegateIdentityDocNumber;
            row["DelegateIdentityDocIssueDate"] = docInfo.DelegateIdentityDocIssueDate;
            row["DelegateIdentityDocIssueCode"] = docInfo.DelegateIdentityDocIssueCode;
            row["DelegateIdentityDocIssued"] = docInfo.DelegateIdentityDocIssued;
        }

        private static void FillDelegateCredentialsDocInfo(DataRow row, DelegateCredentialsDocInfoType docInfo)
        {
            if (docInfo == null)
            {
                return;
            }

            row["DelegateCredentialsDocNameCode"] = GetDataElementCode(docInfo.DelegateCredentialsDocName);
            row["DelegateCredentialsDocSeries"] = docInfo.DelegateCredentialsDocSeries;
            row["DelegateCredentialsDocNumber"] = docInfo.DelegateCredentialsDocNumber;
            row["DelegateCredentialsDocDate"] = docInfo.DelegateCredentialsDocDate;
            row["DelegateCredentialsDocIssued"] = docInfo.DelegateCredentialsDocIssued;
        }

        /// <summary>
        /// Column names are parameters so one routine can fill both the head row's delegate columns
        /// and a relatives row.
        /// </summary>
        private static void FillJobBenefitInfo(DataRow row, JobBenefitInfoType jobBenefitInfo,
            string columnBenefit, string columnWork, string columnPositionWork)
        {
            // IsEmpty is a member of the generated type; an empty or missing block leaves all
            // three columns unset.
            if (jobBenefitInfo == null || jobBenefitInfo.IsEmpty)
            {
                return;
            }

            for (int i = 0; i < jobBenefitInfo.ItemsElementName.Length; i++)
            {
                // Another parallel choice pair: ItemsElementName[i] names what Items[i] holds, and
                // names without a case are ignored.
                switch (jobBenefitInfo.ItemsElementName[i])
                {
                    case ItemsChoiceType.benefit:
                        // The unboxing cast requires a boxed float exactly; a boxed double or
                        // decimal throws InvalidCastException.
                        row[columnBenefit] = (float)jobBenefitInfo.Items[i];
                        break;
                    case ItemsChoiceType.work:
                        row[columnWork] = jobBenefitInfo.Items[i];
                        break;
                    case ItemsChoiceType.positionWork:
                        row[columnPositionWork] = jobBenefitInfo.Items[i];
                        break;
                }
            }
        }

        /// <summary>
        /// A missing benefits block adds no rows, but a present block whose BenefitInfo collection
        /// is null throws when enumerated.
        /// </summary>
        private static void FillBenefitsInfo(DataSet dataSet, BenefitsInfoType benefits)
        {
            if (benefits == null)
            {
                return;
            }

            DataTable table = dataSet.Tables[BENEFIT_TABLE];

            // One benefit row per entry, in document order; the table has no key column tying rows
            // to the head row.
            foreach (var benefitInfo in benefits.BenefitInfo)
            {
                FillBenefitInfo(NewRow(table), benefitInfo);
            }
        }

        /// <summary>
        /// Each benefit row stores only the codes of the category and document name, not their
        /// display values.
        /// </summary>
        private static void FillBenefitInfo(DataRow row, BenefitInfoType benefitInfo)
        {
            row["BenefitCategoryCode"] = GetDataElementCode(benefitInfo.BenefitCategory);
            row["BenefitDocNameCode"] = GetDataElementCode(benefitInfo.BenefitDocName);
            row["BenefitDocSeries"] = benefitInfo.BenefitDocSeries;
            row["BenefitDocNumber"] = benefitInfo.BenefitDocNumber;
            row["BenefitDocIssueDate"] = benefitInfo.BenefitDocIssueDate;
            row["BenefitDocIssued"] = benefitInfo.BenefitDocIssued;
        }

        /// <summary>
        /// Same pattern as benefits: null block adds nothing, otherwise one row per relative in
        /// document order.
        /// </summary>
        private static void FillRelativesTable(DataSet dataSet, RelativesInfoType relatives)
        {
            if (relatives == null)
            {
                return;
            }

            DataTable table = dataSet.Tables[RELATIVES_TABLE];

            // The Guid column of the relatives table is never written here.
            foreach (var relativeInfo in relatives.RelativeInfo)
            {
                FillRelativeInfo(NewRow(table), relativeInfo);
            }
        }

        /// <summary>
        /// Relatives keep their job and benefit data in the unprefixed Work, PositionWork and
        /// Benefit columns of their own row.
        /// </summary>
        private static void FillRelativeInfo(DataRow row, RelativeInfoType relativeInfo)
        {
            row["CognationCode"] = GetDataElementCode(relativeInfo.Cognation);
            row["RelativeSurname"] = relativeInfo.RelativeSurname;
            row["RelativeName"] = relativeInfo.RelativeName;
            row["RelativeMiddleName"] = relativeInfo.RelativeMiddleName;
            row["RelativeBirthDate"] = relativeInfo.RelativeBirthDate;
            row["RelativeSNILS"] = relativeInfo.RelativeSNILS;
            row["RelativePhone"] = relativeInfo.RelativePhone;
            FillRelativeIdentityDocInfo(row, relativeInfo.RelativeIdentityDocInfo);
            FillConfirmCognationDocInfo(row, relativeInfo.ConfirmCognationDocInfo);
            FillJobBenefitInfo(row, relativeInfo.JobInfo, columnBenefit: "Benefit", columnWork: "Work", columnPositionWork: "PositionWork");
        }

        private static void FillRelativeIdentityDocInfo(DataRow row, RelativeIdentityDocInfoType docInfo)
        {
            if (docInfo == null)
            {
                return;
            }

            row["RelativeIdentityDocNameCode"] = GetDataElementCode(docInfo.RelativeIdentityDocName);
            row["RelativeIdentityDocSeries"] = docInfo.RelativeIdentityDocSeries;
            row["RelativeIdentityDocNumber"] = docInfo.RelativeIdentityDocNumber;
            row["RelativeIdentityDocIssueDate"] = docInfo.RelativeIdentityDocIssueDate;
            row["RelativeIdentityDocIssued"] = docInfo.RelativeIdentityDocIssued;
        }

        private static void FillConfirmCognationDocInfo(DataRow row, ConfirmCognationDocInfoType docInfo)
        {
            if (docInfo == null)
            {
                return;
            }

            row["ConfirmCognationDocNameCode"] = GetDataElementCode(docInfo.ConfirmCognationDocName);
            row["ConfirmCognationDocSeries"] = docInfo.ConfirmCognationDocSeries;
            row["ConfirmCognationDocNumber"] = docInfo.ConfirmCognationDocNumber;
            row["ConfirmCognationDocIssueDate"] = docInfo.ConfirmCognationDocIssueDate;
            row["ConfirmCognationDocIssued"] = docInfo.ConfirmCognationDocIssued;
        }

        /// <summary>
        /// Nullable result so that unknown enum values come out as null instead of a made-up
        /// number.
        /// </summary>
        private static int? GenderTypeToInt(GenderType genderType)
        {
            switch (genderType)
            {
                case GenderType.Item1: return 1;
                case GenderType.Item2: return 2;
                default: return null;
            }
        }

        /// <summary>
        /// Writes the code and display value into two named columns, e.g. a Street element fills
        /// STREET_CODE and STREET.
        /// </summary>
        private static void FillDataElement(DataRow row, string columnCode, string columnValue, DataElementType dataElement)
        {
            if (dataElement == null)
            {
                return;
            }
            row[columnCode] = dataElement.Code;
            row[columnValue] = dataElement.Value;
        }
        /// <summary>
        /// Returns object so the result can go straight into a DataRow column; a null element gives
        /// null.
        /// </summary>
        private static object GetDataElementCode(DataElementType dataElement)
        {
            return dataElement?.Code;
        }

        /// <summary>
        /// Table order here has no effect on lookups, which are by name through the constants.
        /// </summary>
        private static DataSet CreateDataSet()
        {
            return new DataSet
            {
                Tables =
                {
                    CreateHeadTable(),
                    CreateAddressTable(),
                    CreateBenefitTable(),
                    CreateRelativesDataTable()
                }
            };
        }

        /// <summary>
        /// Column types shape what the import receives: the counts are int, the dates DateTime, sex
        /// and HasDelegate int, and the delegate benefit float, matching what the fill methods
        /// write.
        /// </summary>
        private static DataTable CreateHeadTable()
        {
            return new DataTable(HEAD_TABLE)
            {
                Columns =
                {
                    {"Oktmo", typeof(string)},
                    {"OrderId", typeof(string)},
                    {"BookId", typeof(string)},
                    {"ServicesType", typeof(string)},
                    {"OrganizationCode", typeof(string)},
                    {"SubserviceCode", typeof(string)},
                    {"DescriptionFlatCode", typeof(string)},
                    {"AmtFlat", typeof(int)},
                    {"FloorNumber", typeof(int)},
                    {"AmtFloor", typeof(int)},
                    {"HouseFondCode", typeof(string)},
                    {"AnotherFlat", typeof(string)},
                    {"PersonSurname", typeof(string)},
                    {"PersonName", typeof(string)},
                    {"PersonMiddleName", typeof(string)},
                    {"PersonBirthDate", typeof(DateTime)},
                    {"PersonSex", typeof(int)},
                    {"PersonSNILS", typeof(string)},
                    {"PersonPhone", typeof(string)},
                    {"PersonEmail", typeof(string)},
                    {"PersonIdentityDocNameCode", typeof(string)},
                    {"PersonIdentityDocSeries", typeof(string)},
                    {"PersonIdentityDocNumber", typeof(string)},
                    {"PersonIdentityDocIssueDate", typeof(DateTime)},
                    {"PersonIdentityDocIssueCode", typeof(string)},
                    {"PersonIdentityDocIssued", typeof(string)},
                    {"PersonCitizenship", typeof(string)},
                    {"PersonBirthCountry", typeof(string)},
                    {"PersonBirthPlace", typeof(string)},
                    {"PersonWork", typeof(string)},
                    {"PersonPositionWork", typeof(string)},
                    {"HasDelegate", typeof(int)},
                    {"DelegateCategoryCode", typeof(string)},
                    {"DelegateSurname", typeof(string)},
                    {"DelegateName", typeof(string)},
                    {"DelegateMiddleName", typeof(string)},
                    {"DelegateBirthDate", typeof(DateTime)},
                    {"DelegateSex", typeof(int)},
                    {"DelegateSNILS", typeof(string)},
                    {"DelegatePhone", typeof(string)},
                    {"DelegateEmail", typeof(string)},
                    {"DelegateIdentityDocNameCode", typeof(string)},
                    {"DelegateIdentityDocSeries", typeof(string)},
                    {"DelegateIdentityDocNumber", typeof(string)},
                    {"DelegateIdentityDocIssueDate", typeof(DateTime)},
                    {"DelegateIdentityDocIssueCode", typeof(string)},
                    {"DelegateIdentityDocIssued", typeof(string)},
                    {"DelegateCredentialsDocNameCode", typeof(string)},
                    {"DelegateCredentialsDocSeries", typeof(string)},
                    {"DelegateCredentialsDocNumber", typeof(string)},
                    {"DelegateCredentialsDocDate", typeof(DateTime)},
                    {"DelegateCredentialsDocIssued", typeof(string)},
                    {"DelegateWork", typeof(string)},
                    {"DelegatePositionWork", typeof(string)},
                    {"DelegateBenefit", typeof(float)},
                }
            };
        }
        /// <summary>
        /// Addresses are stored both as reference codes and as display values, one column pair per
        /// level from REGION down to HOUSE.
        /// </summary>
        private static DataTable CreateAddressTable()
        {
            return new DataTable(ADDRESS_TABLE)
            {
                Columns =
                {
                    {"LINK", typeof(int)},
                    {"TYPE", typeof(int)},
                    {"FULL_ADDRESS", typeof(string)},
                    {"INDEX", typeof(string)},
                    {"REGION", typeof(string)},
                    {"REGION_CODE", typeof(string)},
                    {"AREA", typeof(string)},
                    {"AREA_CODE", typeof(string)},
                    {"CITY", typeof(string)},
                    {"CITY_CODE", typeof(string)},
                    {"CITY_AREA", typeof(string)},
                    {"CITY_AREA_CODE", typeof(string)},
                    {"PLACE", typeof(string)},
                    {"PLACE_CODE", typeof(string)},
                    {"STREET", typeof(string)},
                    {"STREET_CODE", typeof(string)},
                    {"ADDITIONAL_AREA", typeof(string)},
                    {"ADDITIONAL_AREA_CODE", typeof(string)},
                    {"ADDITIONAL_STREET", typeof(string)},
                    {"ADDITIONAL_STREET_CODE", typeof(string)},
                    {"HOUSE", typeof(string)},
                    {"HOUSE_CODE", typeof(string)},
                    {"BUILDING1", typeof(string)},
                    {"BUILDING2", typeof(string)},
                    {"APARTMENT", typeof(string)},
                    {"GUID", typeof(Guid)},
                }
            };
        }
        /// <summary>
        /// Holds one row per benefit document; only codes are kept for the category and the
        /// document name.
        /// </summary>
        private static DataTable CreateBenefitTable()
        {
            return new DataTable(BENEFIT_TABLE)
            {
                Columns =
                {
                    {"BenefitCategoryCode", typeof(string)},
                    {"BenefitDocNameCode", typeof(string)},
                    {"BenefitDocSeries", typeof(string)},
                    {"BenefitDocNumber", typeof(string)},
                    {"BenefitDocIssueDate", typeof(DateTime)},
                    {"BenefitDocIssued", typeof(string)},
                }
            };
        }

        /// <summary>
        /// Each relative's documents and job data are flattened into the same row rather than split
        /// into child tables.
        /// </summary>
        private static DataTable CreateRelativesDataTable()
        {
            return new DataTable(RELATIVES_TABLE)
            {
                Columns =
                {
                    {"CognationCode", typeof(string)},
                    {"RelativeSurname", typeof(string)},
                    {"RelativeName", typeof(string)},
                    {"RelativeMiddleName", typeof(string)},
                    {"RelativeBirthDate", typeof(DateTime)},
                    {"RelativeSNILS", typeof(string)},
                    {"RelativePhone", typeof(string)},
                    {"RelativeIdentityDocNameCode", typeof(string)},
                    {"RelativeIdentityDocSeries", typeof(string)},
                    {"RelativeIdentityDocNumber", typeof(string)},
                    {"RelativeIdentityDocIssueDate", typeof(DateTime)},
                    {"RelativeIdentityDocIssued", typeof(string)},
                    {"ConfirmCognationDocNameCode", typeof(string)},
                    {"ConfirmCognationDocSeries", typeof(string)},
                    {"ConfirmCognationDocNumber", typeof(string)},
                    {"ConfirmCognationDocIssueDate", typeof(DateTime)},
                    {"ConfirmCognationDocIssued", typeof(string)},
                    {"Work", typeof(string)},
                    {"PositionWork", typeof(string)},
                    {"Benefit", typeof(float)},
                    {"Guid", typeof(Guid)},
                }
            };
        }

        /// <summary>
        /// Every reply, test or real, goes through here; the response is cast to IXml and sent with
        /// the 3.1.2 schema and the file name "HubApartment.xml".
        /// </summary>
        private void SendFormDataResponse(ConnectionSettings connectionSettings, int linkInRequest, FormDataResponseType formDataResponse)
        {
            OutputResponseSaveAndSend(connectionSettings, linkInRequest,  (IXml) formDataResponse,
                new[] { Allabex.SMU.XML.Data.XML.Smev3.EPGU.Hub.Apartment.HubApartment_v3_1_2.XSD }, "HubApartment.xml");
        }
    }
}
