/*
 * Turns an incoming apartment FormData element into database work and a reply saved for the same
 * incoming link. Processing deserializes the element and picks one path: cancel requests, text
 * requests, or a new application when neither kind is present. The application path flattens the
 * form into a head table, an address table, a benefit table and a relatives table, loads them
 * through one open connection and a stored procedure, and then answers with a changeOrderInfo
 * message. The cancel and text paths run one procedure call per request and reply only for the
 * requests whose call succeeded. Every reply goes through SendFormDataResponse, which serializes
 * it and saves it through Smev3Transport.
 */
namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Apartment
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using System.Xml;
	using Allabex.Core.Data;
	using Allabex.Core.Data.Client;
	using Allabex.SMU.DomainObjects.Smev3;
	using Allabex.SMU.DomainObjects.WS;
	using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
	using Allabex.SMU.XML.Data.XML.Smev_v3.EPGU.Hub.Apartment.HubApartment_v3_1_2;
	using Allabex.SMU.XML.Serialization;

	/// <summary>
	/// Формат жилья HubApartment_v3_1_2_XmlFormat.
	/// </summary>
	public class HubApartment_v3_1_2_XmlFormat
		: PguXmlFormat
	{
		/// <summary>
		/// Table names are used both when the DataSet is built and when rows are added, so a rename
		/// must be made here and nowhere else.
		/// </summary>
		private const string HEAD_TABLE = "apartment_head";
		private const string ADDRESS_TABLE = "apartment_address";
		private const string BENEFIT_TABLE = "apartment_benefit";
		private const string RELATIVES_TABLE = "apartment_relatives";

		/// <summary>
		/// Экземпляр класса HubApartment_v3_1_2_XmlFormat.
		/// </summary>
		/// <param name="documentProcessing">Обработчик документов.</param>
		/// <param name="parentFormat">Родительский формат документа.</param>
		/// <param name="element">Элемент формата.</param>
		public HubApartment_v3_1_2_XmlFormat(
			XmlDocumentProcessing documentProcessing,
			IParentXmlFormat parentFormat,
			XmlElement element)
				: base(documentProcessing, parentFormat, element)
		{
		}

		/// <summary>
		/// Обработка формата.
		/// </summary>
		/// <returns>Результат обработки.</returns>
		public override XmlProcessingResult Processing()
		{
			// The info type is recorded before deserialization, so it is saved even when
			// deserialization or a later step throws.
			Smev3InfoTypeSave(Smev3InfoType.EpguHubApartment_v3_1_2);

			FormDataType formData = Serializer.DeserializeFromXmlElement<FormDataType>(Element);

			// int.Parse throws a FormatException if the context link is not numeric; the parsed
			// value is passed to every database call and reply for this request.
			return ProcessingFormData(
				DocumentProcessing.ProcessingContext.Logger,
				DocumentProcessing.ProcessingContext.СonnectionSettings,
				int.Parse(DocumentProcessing.ProcessingContext.Link),
				formData);
		}

		/// <summary>
		/// The order of checks matters: a form with neither cancel nor text items is an
		/// application, a form with text items takes the text path even if it also holds cancel
		/// items, and cancel items are handled only when no text items are present.
		/// </summary>
		private static XmlProcessingResult ProcessingFormData(
			SessionLogger logger,
			ConnectionSettings connectionSettings,
			int linkInReq,
			FormDataType formData)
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

			return XmlProcessingResult.Fail;
		}

		/// <summary>
		/// IsHubApartment_v3_1_2.
		/// </summary>
		/// <param name="element">element.</param>
		/// <returns>IsHubApartment_v3_1_2.</returns>
		public static bool IsHubApartment_v3_1_2(
			XmlElement element)
		{
			// Only the element's local name and namespace URI are compared, not its content, so a
			// matching element with an unexpected body passes this test and fails later during
			// deserialization or processing.
			return element.LocalName == "FormData"
				&& element.NamespaceURI == "http://epgu.gosuslugi.ru/hub/apartment/3.1.2";
		}

		private static bool ContainsCancelRequest(
			FormDataType formData)
		{
			// ItemsElementName follows the XmlSerializer choice pattern: entry i names which
			// choice element Items[i] holds, so membership in it tells whether any cancelRequest
			// was sent.
			return formData.ItemsElementName.Contains(ItemsChoiceType1.cancelRequest);
		}

		/// <summary>
		/// The result starts as Successful and turns to Fail if any procedure call fails, but the
		/// loop never stops early. For example, with three cancel requests where only the second
		/// fails, two replies are saved and Fail is returned.
		/// </summary>
		private static XmlProcessingResult ProcessingCancelRequest(
			SessionLogger logger,
			ConnectionSettings connectionSettings,
			int linkIn,
			FormDataType formData)
		{
			// A type filter on Items finds the cancel requests without using the parallel name
			// array; an empty list leaves the result Successful and saves no replies.
			List<cancelRequestType> cancelRequests = formData.Items
				.Where(el => el is cancelRequestType)
				.Cast<cancelRequestType>()
				.ToList();

			XmlProcessingResult processingResult = XmlProcessingResult.Successful;
			foreach (cancelRequestType cancelRequest in cancelRequests)
			{
				// long.Parse throws on an order id that is not numeric, which aborts the loop, so
				// requests after it get neither a procedure call nor a reply.
				long orderId = long.Parse(cancelRequest.OrderId);
				bool statusExec = ExecCancelRequestProc(logger, connectionSettings, linkIn, orderId, cancelRequest.Reason);

				if (statusExec)
				{
					// The reply echoes the form's OKTMO and the order id as received as a string,
					// not the parsed number.
					SendCancelResponse(connectionSettings, linkIn, formData.OKTMO, cancelRequest.OrderId);
				}
				else
				{
					processingResult = XmlProcessingResult.Fail;
				}
			}

			return processingResult;
		}

		/// <summary>
		/// Builds a cancelResponse with a fixed comment and the result value Item1 for one order
		/// and hands it to SendFormDataResponse.
		/// </summary>
		private static void SendCancelResponse(
			ConnectionSettings connectionSettings,
			int linkIn,
			string oktmo,
			string orderId)
		{
			FormDataResponseType formDataResponse =
				new FormDataResponseType()
				{
					OKTMO = oktmo,
					Item = new cancelResponseType()
					{
						OrderId = orderId,
						Comment = "В процессе отмены",
						Result = CancelResponseResultType.Item1
					}
				};

			SendFormDataResponse(connectionSettings, linkIn, formDataResponse);
		}

		private static bool ContainsTextRequest(
			FormDataType formData)
		{
			return formData.ItemsElementName.Contains(ItemsChoiceType1.textRequest);
		}

		/// <summary>
		/// Follows the same pattern as ProcessingCancelRequest: one procedure call per text
		/// request, a reply only on success, and Fail if any call fails. The order id is passed to
		/// the procedure as a string, so there is no parse step here.
		/// </summary>
		private static XmlProcessingResult ProcessingTextRequest(
			SessionLogger logger,
			ConnectionSettings connectionSettings,
			int linkIn,
			FormDataType formData)
		{
			List<textRequestType> textRequests = formData.Items
				.Where(el => el is textRequestType)
				.Cast<textRequestType>()
				.ToList();

			XmlProcessingResult processingResult = XmlProcessingResult.Successful;
			foreach (textRequestType textRequest in textRequests)
			{
				bool statusExec = ExecTextRequestProc(logger, connectionSettings, linkIn, textRequest.OrderId, textRequest.Text);

				if (statusExec)
				{
					SendTextResponse(connectionSettings, linkIn, formData.OKTMO, textRequest.OrderId);
				}
				else
				{
					processingResult = XmlProcessingResult.Fail;
				}
			}

			return processingResult;
		}

		/// <summary>
		/// Builds a textResponse carrying the order id and the result value Item0, with no comment,
		/// and saves it for the incoming link.
		/// </summary>
		private static void SendTextResponse(
			ConnectionSettings connectionSettings, int linkIn, string oktmo, string orderId)
		{
			FormDataResponseType formDataResponse =
				new FormDataResponseType()
				{
					OKTMO = oktmo,
					Item = new textResponseType()
					{
						OrderId = orderId,
						Result = TextResponseResultType.Item0
					}
				};

			SendFormDataResponse(connectionSettings, linkIn, formDataResponse);
		}

		/// <summary>
		/// A form counts as an application only when it holds no cancel item and no text item.
		/// </summary>
		private static bool IsProcessingApartmentRequest(
			FormDataType formData)
		{
			return
				!ContainsCancelRequest(formData) &&
				!ContainsTextRequest(formData);
		}

		/// <summary>
		/// Three steps run in order: the form is flattened into a DataSet, loaded into the
		/// database, and only then acknowledged. An exception in the import propagates before any
		/// reply is saved. When no exception occurs, Successful is returned without checking what
		/// the procedure did.
		/// </summary>
		private static XmlProcessingResult ProcessingApartmentRequest(
			ConnectionSettings connectionSettings,
			int linkInReq,
			FormDataType formData)
		{
			DataSet apartmentData = GetApartmentData(formData);

			ApartmentImportData(connectionSettings, apartmentData, linkInReq);

			SendChangeOrderInfo(connectionSettings, linkInReq, formData);

			return XmlProcessingResult.Successful;
		}

		/// <summary>
		/// Finds the position of the OrderId choice in the name array and reads the value at the
		/// same index of Items. If no OrderId element is present, IndexOf returns -1 and reading
		/// Items[-1] throws an IndexOutOfRangeException.
		/// </summary>
		private static string GetOrderId(FormDataType formData)
		{
			int orderIdindex = formData.ItemsElementName
				.ToList()
				.IndexOf(ItemsChoiceType1.OrderId);
			return (string)formData.Items[orderIdindex];
		}

		/// <summary>
		/// The connection is opened once. The DataSet tables are created on it, and the stored
		/// procedure then runs on the same connection with LinkInReq as its only parameter. The
		/// using block disposes the connection even if either step throws.
		/// </summary>
		private static void ApartmentImportData(
			ConnectionSettings connectionSettings,
			DataSet data,
			int linkInReq)
		{
			CommandArguments commandArguments =
				new CommandArguments(connectionSettings);

			using (var openConnection =
				DataProvider.GetOpenConnection(commandArguments))
			{
				var linkParameter =
					DataProvider.CreateParameter(commandArguments, "LinkInReq", linkInReq);

				// Table creation must come before the procedure call and use the same
				// openConnection object.
				XmlFormat.CreateTempTable(commandArguments, openConnection, data);

				DataProvider.ExecuteNonQuery(
					commandArguments,
					openConnection,
					CommandType.StoredProcedure,
					"dbo.pgu_order_apartment_import",
					linkParameter);
			}
		}

		private static void SendChangeOrderInfo(
			ConnectionSettings connectionSettings,
			int linkIn,
			FormDataType formData)
		{
			string orderId = GetOrderId(formData);

			SendChangeOrderInfo(connectionSettings, linkIn, formData.OKTMO, orderId);
		}

		/// <summary>
		/// The reply sets TechCode 1 and allows both cancelling and sending messages. Its order id
		/// is the PguId taken from the form, and OKTMO is echoed from the form.
		/// </summary>
		private static void SendChangeOrderInfo(
			ConnectionSettings connectionSettings,
			int linkIn,
			string oktmo,
			string orderId)
		{
			FormDataResponseType formDataResponse =
				new FormDataResponseType()
				{
					OKTMO = oktmo,
					Item = new changeOrderInfoType()
					{
						OrderId = new orderIdType()
						{
							PguId = orderId
						},
						StatusCode = new statusCodeType()
						{
							TechCode = 1
						},
						CancelAllowed = true,
						SendMessageAllowed = true,
						Comment = "Заявление зарегистрировано"
					}
				};

			SendFormDataResponse(connectionSettings, linkIn, formDataResponse);
		}

		private static DataSet GetApartmentData(FormDataType formData)
		{
			DataSet data = CreateDataSet();
			FillFormData(data, formData);

			return data;
		}

		/// <summary>
		/// Exactly one head row is created whatever the form contains. Each choice item then writes
		/// into it by position. A repeated choice overwrites earlier head values, while a repeated
		/// PersonInfo, BenefitsInfo or RelativesInfo adds further address, benefit or relative
		/// rows. Choices not listed in the switch are ignored.
		/// </summary>
		private static void FillFormData(
			DataSet data,
			FormDataType formData)
		{
			DataRow head = XmlFormat.NewRow(data, HEAD_TABLE);

			for (int i = 0; i < formData.ItemsElementName.Length; i++)
			{
				var itemElemType = formData.ItemsElementName[i];

				switch (itemElemType)
				{
					case ItemsChoiceType1.OrderId:
						head["OrderId"] = formData.Items[i];
						break;

					case ItemsChoiceType1.BookId:
						head["BookId"] = formData.Items[i];
						break;

					case ItemsChoiceType1.ServicesType:
						head["ServicesType"] = formData.Items[i];
						break;

					case ItemsChoiceType1.Organization:
						// These casts rely on the choice name matching the runtime type of
						// Items[i]; a mismatch throws an InvalidCastException.
						var organization = (DataElementType)formData.Items[i];
						head["OrganizationCode"] = GetDataElementCode(organization);
						break;

					case ItemsChoiceType1.Subservice:
						var subservice = (DataElementType)formData.Items[i];
						head["SubserviceCode"] = GetDataElementCode(subservice);
						break;

					case ItemsChoiceType1.ApplicationInfo:
						var applicationInfo = (ApplicationInfoType)formData.Items[i];
						FillApplicationInfo(head, applicationInfo);
						break;

					case ItemsChoiceType1.PersonInfo:
						var personInfo = (PersonInfoType)formData.Items[i];
						FillPersonInfo(data, head, personInfo);
						break;

					case ItemsChoiceType1.DelegateInfo:
						var delegateInfo = (DelegateInfoType)formData.Items[i];
						FillDelegateInfo(head, delegateInfo);
						break;

					case ItemsChoiceType1.BenefitsInfo:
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
		/// A null application info leaves all flat columns unset. The HousingCharacteristics object
		/// itself is not null-checked before its fields are read.
		/// </summary>
		private static void FillApplicationInfo(DataRow row, ApplicationInfoType applicationInfo)
		{
			if (applicationInfo == null)
			{
				return;
			}

			row["DescriptionFlatCode"] = GetDataElementCode(applicationInfo.DescriptionFlat);

			// AmtFlat, FloorNumber and AmtFloor go into int columns, so their values must be
			// convertible to int when the row accepts them.
			row["AmtFlat"] = applicationInfo.HousingCharacteristics.AmtFlat;
			row["FloorNumber"] = applicationInfo.HousingCharacteristics.FloorNumber;
			row["AmtFloor"] = applicationInfo.HousingCharacteristics.AmtFloor;
			row["HouseFondCode"] = GetDataElementCode(applicationInfo.HousingCharacteristics.HouseFond);
			row["AnotherFlat"] = applicationInfo.HousingCharacteristics.AnotherFlat;
		}

		/// <summary>
		/// Scalar person fields go into the head row. Identity document and job fields also go into
		/// the head row, each skipped as a group when absent. Addresses become separate rows in the
		/// address table.
		/// </summary>
		private static void FillPersonInfo(DataSet data, DataRow row, PersonInfoType personInfo)
		{
			row["PersonSurname"] = personInfo.PersonSurname;
			row["PersonName"] = personInfo.PersonName;
			row["PersonMiddleName"] = personInfo.PersonMiddleName;
			row["PersonBirthDate"] = personInfo.PersonBirthDate;
			// Sex is stored as a code from GenderTypeToInt, which gives 1, 2 or null, not the enum
			// value.
			row["PersonSex"] = GenderTypeToInt(personInfo.PersonSex);
			row["PersonSNILS"] = personInfo.PersonSNILS;
			row["PersonPhone"] = personInfo.PersonPhone;
			row["PersonEmail"] = personInfo.PersonEmail;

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
		/// Two address rows are requested in a fixed order and tagged with TYPE 1 for the
		/// registration address and 2 for the actual address. FillPersonAddress leaves a row's
		/// columns untouched when its address is null.
		/// </summary>
		private static void FillPersonAddressInfo(DataSet data, AddressInfoType addresses)
		{
			DataRow address = XmlFormat.NewRow(data, ADDRESS_TABLE);
			FillPersonAddress(address, addresses.RegistrationAddress, 1);

			address = XmlFormat.NewRow(data, ADDRESS_TABLE);
			FillPersonAddress(address, addresses.ActualAddress, 2);
        }

		/// <summary>
		/// Each classifier part is written as a code column plus a text column through
		/// FillDataElement, so a missing part leaves both of its columns unset.
		/// </summary>
		private static void FillPersonAddress(DataRow row, AddressType address, int type)
		{
			if (address == null)
			{
				return;
			}

			row["TYPE"] = type;
			row["FULL_ADDRESS"] = address.FullAddress;
			row["INDEX"] = address.Index;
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
		/// HasDelegate is 0 only when a DelegateInfo choice was present but deserialized to null. A
		/// form without any DelegateInfo item never reaches this method, so HasDelegate stays
		/// unset.
		/// </summary>
		private static void FillDelegateInfo(DataRow row, DelegateInfoType delegateInfo)
		{
			if (delegateInfo == null)
			{
				row["HasDelegate"] = 0;
				return;
			}

			row["HasDelegate"] = 1;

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
			// Delegate job data is written into the delegate-prefixed head columns. The relatives
			// path reuses FillJobBenefitInfo with unprefixed column names.
			FillJobBenefitInfo(
				row,
				delegateInfo.JobInfo,
				"DelegateBenefit",
				"DelegateWork",
				"DelegatePositionWork");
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
		/// JobBenefitInfo uses its own parallel choice arrays, with ItemsChoiceType rather than
		/// ItemsChoiceType1, so each value is read at the index where its name appears. Column
		/// names are parameters so that delegate and relative rows can share the method.
		/// </summary>
		private static void FillJobBenefitInfo(
			DataRow row,
			JobBenefitInfoType jobBenefitInfo,
			string columnBenefit,
			string columnWork,
			string columnPositionWork)
		{
			if (jobBenefitInfo == null)
			{
				return;
			}

			for (int i = 0; i < jobBenefitInfo.ItemsElementName.Length; i++)
			{
				var itemElemName = jobBenefitInfo.ItemsElementName[i];
				switch (itemElemName)
				{
					case ItemsChoiceType.Benefit:
						// This is an unboxing cast, so Items[i] must hold a boxed float exactly;
						// any other numeric type throws an InvalidCastException.
						row[columnBenefit] = (float)jobBenefitInfo.Items[i];
						break;

					case ItemsChoiceType.Work:
						row[columnWork] = jobBenefitInfo.Items[i];
						break;

					case ItemsChoiceType.PositionWork:
						row[columnPositionWork] = jobBenefitInfo.Items[i];
						break;
				}
			}
		}

		/// <summary>
		/// Adds one benefit row per entry in BenefitInfo. A null benefits object adds no rows, but
		/// the BenefitInfo collection itself is iterated without a null check.
		/// </summary>
		private static void FillBenefitsInfo(DataSet dataSet, BenefitsInfoType benefits)
		{
			if (benefits == null)
			{
				return;
			}
			
			DataTable table = dataSet.Tables[BENEFIT_TABLE];

			foreach (var benefitInfo in benefits.BenefitInfo)
			{
				// XmlFormat.NewRow is called with the table here, while the head and address paths
				// pass the DataSet and a table name.
				DataRow row = XmlFormat.NewRow(table);
				FillBenefitInfo(row, benefitInfo);
			}
		}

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
		/// Adds one relatives row per RelativeInfo entry, filling identity, cognation document and
		/// job data into that same row. A null relatives object adds no rows.
		/// </summary>
		private static void FillRelativesTable(DataSet dataSet, RelativesInfoType relatives)
		{
			if (relatives == null)
			{
				return;
			}

			DataTable table = dataSet.Tables[RELATIVES_TABLE];

			foreach (var relativeInfo in relatives.RelativeInfo)
			{
				DataRow row = XmlFormat.NewRow(table);
				FillRelativeInfo(row, relativeInfo);
			}
		}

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
			FillJobBenefitInfo(
				row,
				relativeInfo.JobInfo,
				"Benefit",
				"Work",
				"PositionWork");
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
		/// Maps Item0 to 1 and Item1 to 2, and returns null for any other value, so the sex column
		/// can stay empty.
		/// </summary>
		private static int? GenderTypeToInt(GenderType genderType)
		{
			switch (genderType)
			{
				case GenderType.Item0: return 1;
				case GenderType.Item1: return 2;
				default: return null;
			}
		}

		/// <summary>
		/// Writes the classifier code and its display value into two named columns together, or
		/// neither when the element is absent.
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
		/// Returns the element's code, or null when the element is absent. The object cast gives
		/// both branches of the conditional one type.
		/// </summary>
		private static object GetDataElementCode(DataElementType dataElement)
		{
			return dataElement == null ? null : (object)dataElement.Code;
		}

		/// <summary>
		/// The four tables are added in a fixed order, and each table's name comes from the
		/// constants above. That name is the key the fill methods use to find the table.
		/// </summary>
		private static DataSet CreateDataSet()
		{
			DataSet data = new DataSet()
			{
				Tables =
				{
					CreateHeadTable(),
					CreateAddressTable(),
					CreateBenefitTable(),
					CreateRelativesDataTable()
				}
			};

			return data;
		}

		/// <summary>
		/// Column names here must match the indexer strings used by the fill methods exactly. Date
		/// columns are DateTime, count and code columns are int, and DelegateBenefit is float to
		/// match the unboxed value.
		/// </summary>
		private static DataTable CreateHeadTable()
		{
			DataTable table = new DataTable(HEAD_TABLE)
			{
				Columns =
				{
					{ "OrderId", typeof(string) },
					{ "BookId", typeof(string) },
					{ "ServicesType", typeof(string) },
					{ "OrganizationCode", typeof(string) },
					{ "SubserviceCode", typeof(string) },
					{ "DescriptionFlatCode", typeof(string) },
					{ "AmtFlat", typeof(int) },
					{ "FloorNumber", typeof(int) },
					{ "AmtFloor", typeof(int) },
					{ "HouseFondCode", typeof(string) },
					{ "AnotherFlat", typeof(string) },
					{ "PersonSurname", typeof(string) },
					{ "PersonName", typeof(string) },
					{ "PersonMiddleName", typeof(string) },
					{ "PersonBirthDate", typeof(DateTime) },
					{ "PersonSex", typeof(int) },
					{ "PersonSNILS", typeof(string) },
					{ "PersonPhone", typeof(string) },
					{ "PersonEmail", typeof(string) },
					{ "PersonIdentityDocNameCode", typeof(string) },
					{ "PersonIdentityDocSeries", typeof(string) },
					{ "PersonIdentityDocNumber", typeof(string) },
					{ "PersonIdentityDocIssueDate", typeof(DateTime) },
					{ "PersonIdentityDocIssueCode", typeof(string) },
					{ "PersonIdentityDocIssued", typeof(string) },
					{ "PersonCitizenship", typeof(string) },
					{ "PersonBirthCountry", typeof(string) },
					{ "PersonBirthPlace", typeof(string) },
					{ "PersonWork", typeof(string) },
					{ "PersonPositionWork", typeof(string) },
					{ "HasDelegate", typeof(int) },
					{ "DelegateCategoryCode", typeof(string) },
					{ "DelegateSurname", typeof(string) },
					{ "DelegateName", typeof(string) },
					{ "DelegateMiddleName", typeof(string) },
					{ "DelegateBirthDate", typeof(DateTime) },
					{ "DelegateSex", typeof(int) },
					{ "DelegateSNILS", typeof(string) },
					{ "DelegatePhone", typeof(string) },
					{ "DelegateEmail", typeof(string) },
					{ "DelegateIdentityDocNameCode", typeof(string) },
					{ "DelegateIdentityDocSeries", typeof(string) },
					{ "DelegateIdentityDocNumber", typeof(string) },
					{ "DelegateIdentityDocIssueDate", typeof(DateTime) },
					{ "DelegateIdentityDocIssueCode", typeof(string) },
					{ "DelegateIdentityDocIssued", typeof(string) },
					{ "DelegateCredentialsDocNameCode", typeof(string) },
					{ "DelegateCredentialsDocSeries", typeof(string) },
					{ "DelegateCredentialsDocNumber", typeof(string) },
					{ "DelegateCredentialsDocDate", typeof(DateTime) },
					{ "DelegateCredentialsDocIssued", typeof(string) },
					{ "DelegateWork", typeof(string) },
					{ "DelegatePositionWork", typeof(string) },
					{ "DelegateBenefit", typeof(float) }
				}
			};

			return table;
		}

		/// <summary>
		/// TYPE holds 1 or 2 for the two address kinds. LINK and GUID are declared here but this
		/// class does not set them.
		/// </summary>
		private static DataTable CreateAddressTable()
		{
			DataTable table = new DataTable(ADDRESS_TABLE)
			{
				Columns =
				{
					{ "LINK", typeof(int) },
					{ "TYPE", typeof(int) },
					{ "FULL_ADDRESS", typeof(string) },
					{ "INDEX", typeof(string) },
					{ "REGION", typeof(string) },
					{ "REGION_CODE", typeof(string) },
					{ "AREA", typeof(string) },
					{ "AREA_CODE", typeof(string) },
					{ "CITY", typeof(string) },
					{ "CITY_CODE", typeof(string) },
					{ "CITY_AREA", typeof(string) },
					{ "CITY_AREA_CODE", typeof(string) },
					{ "PLACE", typeof(string) },
					{ "PLACE_CODE", typeof(string) },
					{ "STREET", typeof(string) },
					{ "STREET_CODE", typeof(string) },
					{ "ADDITIONAL_AREA", typeof(string) },
					{ "ADDITIONAL_AREA_CODE", typeof(string) },
					{ "ADDITIONAL_STREET", typeof(string) },
					{ "ADDITIONAL_STREET_CODE", typeof(string) },
					{ "HOUSE", typeof(string) },
					{ "HOUSE_CODE", typeof(string) },
					{ "BUILDING1", typeof(string) },
					{ "BUILDING2", typeof(string) },
					{ "APARTMENT", typeof(string) },
					{ "GUID", typeof(Guid) }
				}
			};

			return table;
		}

		private static DataTable CreateBenefitTable()
		{
			DataTable table = new DataTable(BENEFIT_TABLE)
			{
				Columns =
				{
					{ "BenefitCategoryCode", typeof(string) },
					{ "BenefitDocNameCode", typeof(string) },
					{ "BenefitDocSeries", typeof(string) },
					{ "BenefitDocNumber", typeof(string) },
					{ "BenefitDocIssueDate", typeof(DateTime) },
					{ "BenefitDocIssued", typeof(string) }
				}
			};

			return table;
		}

		/// <summary>
		/// Benefit is a float column matching the unboxing in FillJobBenefitInfo. Work and
		/// PositionWork are unprefixed because the relatives call passes those exact names.
		/// </summary>
		private static DataTable CreateRelativesDataTable()
		{
			DataTable table = new DataTable(RELATIVES_TABLE)
			{
				Columns =
				{
					{  "CognationCode", typeof(string) },
					{  "RelativeSurname", typeof(string) },
					{  "RelativeName", typeof(string) },
					{  "RelativeMiddleName", typeof(string) },
					{  "RelativeBirthDate", typeof(DateTime) },
					{  "RelativeSNILS", typeof(string) },
					{  "RelativePhone", typeof(string) },
					{  "RelativeIdentityDocNameCode", typeof(string) },
					{  "RelativeIdentityDocSeries", typeof(string) },
					{  "RelativeIdentityDocNumber", typeof(string) },
					{  "RelativeIdentityDocIssueDate", typeof(DateTime) },
					{  "RelativeIdentityDocIssued", typeof(string) },
					{  "ConfirmCognationDocNameCode", typeof(string) },
					{  "ConfirmCognationDocSeries", typeof(string) },
					{  "ConfirmCognationDocNumber", typeof(string) },
					{  "ConfirmCognationDocIssueDate", typeof(DateTime) },
					{  "ConfirmCognationDocIssued", typeof(string) },
					{  "Work", typeof(string) },
					{  "PositionWork", typeof(string) },
					{  "Benefit", typeof(float) },
					{  "Guid", typeof(Guid) }
				}
			};

			return table;
		}

		private static void SendFormDataResponse(
			ConnectionSettings connectionSettings,
			int linkIn,
			FormDataResponseType formDataResponse)
		{
			// UTF8Encoding(false) produces UTF-8 without a byte order mark, so the saved string
			// starts directly with the XML. A new transport is created for each reply from the
			// same connection settings, and the reply is stored under the incoming link.
			string response = Serializer.SerializeToXmlString(formDataResponse, new System.Text.UTF8Encoding(false));
			Smev3Transport smev3 = new Smev3Transport(connectionSettings);
			smev3.OutputResponseSave(linkIn, response, true);
		}
	}
}
