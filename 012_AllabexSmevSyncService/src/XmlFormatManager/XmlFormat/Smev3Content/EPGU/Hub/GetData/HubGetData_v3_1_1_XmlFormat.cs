/*
 * Handles an incoming hub GetDataRequest in the 3.1.1 namespace. Processing records the request
 * info type, deserializes the element and branches on whether its Item is a person-info or a
 * relative-info query. Each branch does one of two things: when the order id equals a fixed
 * literal, it sends a stored response from an embedded resource; otherwise it copies the request
 * fields into a one-table DataSet, passes that to the stored procedure
 * dbo.pgu_order_apartment_get_data as a temp table with a mode number, and maps the returned rows
 * into response items. Both branches end in the same SendGetDataResponse chain, which sends a
 * GetDataResponseType with the connection settings and the integer link from the processing
 * context.
 */
namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.GetData {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Xml;
    using Core.Data;
    using DomainObjects.Data;
    using DomainObjects.Smev3;
    using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
    using SMU.XML.Data.Resources.SMEV_3_REF_MSG.EPGU.Hub.GetData.v3_1_1;
    using SMU.XML.Data.XML.Smev3.EPGU.Hub.GetData.HubGetData_v3_1_1;
    using SMU.XML.Serialization;
    using Utils.Utils;

    /// <summary>
    /// The class declares no fields of its own. Element, DocumentProcessing, XSD and the save, row,
    /// resource and send helpers it calls all come from Smev3XmlFormat.
    /// </summary>
    internal class HubGetData_v3_1_1_XmlFormat : Smev3XmlFormat
    {
        /// <summary>
        /// Selects the query the stored procedure runs. The numeric value is passed as the nMode
        /// parameter, so GetPersonInfo goes as 1 and GetRelativesInfo, numbered implicitly, goes as
        /// 2. Renumbering or reordering the members changes what the database is asked for.
        /// </summary>
        private enum GetDataMode
        {
            GetPersonInfo = 1,
            GetRelativesInfo
        }

        /// <summary>
        /// Passes everything to the base constructor and does no work of its own.
        /// </summary>
        public HubGetData_v3_1_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat,
            XmlElement element) : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Returns Successful once a response has been handed off. Returns Fail only when the
        /// deserialized Item is neither a GetPersonInfoType nor a GetRelativeInfoType, which
        /// includes a null Item. Exceptions from deserialization, the database or sending propagate
        /// to the caller instead of becoming Fail.
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            // Runs before deserialization, so the request info type is saved even for requests
            // that later end in Fail or throw.
            Smev3InfoTypeSave(Smev3InfoType.RequestData);

            var deserializeFromXmlElement = Serializer.DeserializeFromXmlElement<GetDataRequestType>(Element);
            // The as operator yields null on a type mismatch instead of throwing, which lets the
            // person check and then the relative check fall through in turn.
            var personInfo = deserializeFromXmlElement.Item as GetPersonInfoType;
            if (personInfo != null)
            {
                return ProcessingPersonInfo(
                    deserializeFromXmlElement.OrderId,
                    deserializeFromXmlElement.OKTMO,
                    personInfo);
            }

            var relativeInfo = deserializeFromXmlElement.Item as GetRelativeInfoType;
            if (relativeInfo != null)
            {
                return ProcessingRelativeInfo(
                    deserializeFromXmlElement.OrderId,
                    deserializeFromXmlElement.OKTMO,
                    relativeInfo);
            }

            return XmlProcessingResult.Fail;
        }

        /// <summary>
        /// True when the order id equals the fixed literal, ignoring case. A null order id gives
        /// false, because the literal is the instance on which Equals is called.
        /// </summary>
        private static bool IsTestPersonInfo(string orderId)
        {
            return "12345678".Equals(orderId, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Deserializes the stored person-info response and overwrites only its OKTMO with the
        /// request's value. The order id and items stay as stored in the resource.
        /// </summary>
        private static GetDataResponseType GetTestPersonInfoResponse(string oktmo)
        {
            var deserializeFromEmbeddedResource = DeserializeFromEmbeddedResource<GetDataResponseType>(HubGetData_v3_1_1_RefMsg.Response1GetPersonInfo);

            deserializeFromEmbeddedResource.OKTMO = oktmo;

            return deserializeFromEmbeddedResource;
        }

        /// <summary>
        /// Sends the stored person-info response through the same path as database-backed
        /// responses.
        /// </summary>
        private void SendTestPersonInfoResponse(string oktmo)
        {
            var dataResponse = GetTestPersonInfoResponse(oktmo);

            SendGetDataResponse(dataResponse);
        }

        /// <summary>
        /// The order of steps matters. The dataset and its row from NewRow must exist before
        /// FillPersonInfo writes the request fields, and GetData must run after filling so the temp
        /// table carries those values. For the literal order id the database is never contacted.
        /// </summary>
        private XmlProcessingResult ProcessingPersonInfo(string orderId, string oktmo, GetPersonInfoType personInfo)
        {
            if (IsTestPersonInfo(orderId))
            {
                SendTestPersonInfoResponse(oktmo);
                return XmlProcessingResult.Successful;
            }

            var dataSet = CreatePersonInfoDataSet();

            NewRow(dataSet);

            FillPersonInfo(dataSet, personInfo);

            var list = GetPersonInfoList(GetData(dataSet, GetDataMode.GetPersonInfo));

            SendGetDataResponse(orderId, oktmo, list);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Builds one PersonInfoType per row of the first result table, in row order; zero rows
        /// give an empty list and a response without items. Text columns go through ToString, so
        /// DBNull becomes an empty string. The DateTime casts, the int unboxing of PersonSex and
        /// GetGenderType all throw on DBNull or an unexpected value, and that aborts the whole
        /// response.
        /// </summary>
        private static List<object> GetPersonInfoList(DataSet data)
        {
            List<object> personInfoList = new List<object>();

            foreach (DataRow dataRow in data.Tables[0].Rows.Cast<DataRow>())
            {
                var personInfo = new PersonInfoType
                {
                    PersonID = dataRow["PersonId"].ToString(),
                    PersonSurname = dataRow["PersonSurname"].ToString(),
                    PersonName = dataRow["PersonName"].ToString(),
                    PersonMiddleName = dataRow["PersonMiddleName"].ToString(),
                    PersonBirthDate = (DateTime)dataRow["PersonBirthDate"],
                    PersonSex = GetGenderType((int)dataRow["PersonSex"]),
                    PersonSNILS = dataRow["PersonSNILS"].ToString(),
                    PersonIdentityDocInfo = new PersonIdentityDocInfoType
                    {
                        PersonIdentityDocName = new DataElementType
                        {
                            Code = dataRow["PersonIdentityDocCode"].ToString(),
                            Value = dataRow["PersonIdentityDocName"].ToString()
                        },
                        PersonIdentityDocSeries = dataRow["PersonIdentityDocSeries"].ToString(),
                        PersonIdentityDocNumber = dataRow["PersonIdentityDocNumber"].ToString(),
                        PersonIdentityDocIssueDate = (DateTime)dataRow["PersonIdentityDocIssueDate"],
                        PersonIdentityDocIssueCode = dataRow["PersonIdentityDocIssueCode"].ToString(),
                        PersonIdentityDocIssued = dataRow["PersonIdentityDocIssued"].ToString(),
                        Citizenship = dataRow["Citizenship"].ToString(),
                        BirthCountry = dataRow["BirthCountry"].ToString(),
                        BirthPlace = dataRow["BirthPlace"].ToString(),
                    },
                    DelegateCredentialsDocInfo = new DelegateCredentialsDocInfoType
                    {
                        DelegateCredentialsDocName = new DataElementType
                        {
                            Code = dataRow["DelegateCredentialsDocCode"].ToString(),
                            Value = dataRow["DelegateCredentialsDocName"].ToString()
                        },
                        DelegateCredentialsDocSeries = dataRow["DelegateCredentialsDocSeries"].ToString(),
                        DelegateCredentialsDocNumber = dataRow["DelegateCredentialsDocNumber"].ToString(),
                        DelegateCredentialsDocDate = (DateTime)dataRow["DelegateCredentialsDocDate"],
                        DelegateCredentialsDocIssued = dataRow["DelegateCredentialsDocIssued"].ToString()
                    }
                };

                // Items are added as object because GetDataResponseType.Items is filled from this
                // list directly.
                personInfoList.Add(personInfo);
            }

            return personInfoList;
        }

        /// <summary>
        /// Declares the single table sent in person-info mode, named delegate_info and describing
        /// the delegate who submitted the request. CreateTempTable passes its name, column names
        /// and column types on to the procedure as declared, so renaming or retyping a column
        /// changes what the procedure receives.
        /// </summary>
        private static DataSet CreatePersonInfoDataSet()
        {
            DataSet dataSet = new DataSet();
            DataTable dataTable = new DataTable("delegate_info");
            dataSet.Tables.Add(dataTable);
            dataTable.Columns.Add("OrderId", typeof(String));
            dataTable.Columns.Add("DelegateSurname", typeof(String));
            dataTable.Columns.Add("DelegateName", typeof(String));
            dataTable.Columns.Add("DelegateMiddleName", typeof(String));
            dataTable.Columns.Add("DelegateBirthDate", typeof(DateTime));
            dataTable.Columns.Add("DelegateSex", typeof(String));
            dataTable.Columns.Add("DelegateSNILS", typeof(String));
            dataTable.Columns.Add("DelegatePhone", typeof(String));
            dataTable.Columns.Add("DelegateEmail", typeof(String));
            dataTable.Columns.Add("Delegate_link_doc", typeof(Int32));
            dataTable.Columns.Add("DelegateIdentityDocName", typeof(String));
            dataTable.Columns.Add("DelegateIdentityDocSeries", typeof(String));
            dataTable.Columns.Add("DelegateIdentityDocNumber", typeof(String));
            dataTable.Columns.Add("DelegateIdentityDocIssueDate", typeof(DateTime));
            dataTable.Columns.Add("DelegateIdentityDocIssueCode", typeof(String));
            dataTable.Columns.Add("DelegateIdentityDocIssued", typeof(String));
            return dataSet;
        }

        /// <summary>
        /// Copies the delegate fields of the request into the row added by NewRow. For the identity
        /// document only the Code of its name is stored, not its Value. A null
        /// DelegateIdentityDocInfo or DelegateIdentityDocName throws NullReferenceException here.
        /// </summary>
        private static void FillPersonInfo(DataSet dataSet, GetPersonInfoType personInfo)
        {
            dataSet.SetCellValue(0, 0, "DelegateSurname", personInfo.DelegateSurname);
            dataSet.SetCellValue(0, 0, "DelegateName", personInfo.DelegateName);
            dataSet.SetCellValue(0, 0, "DelegateMiddleName", personInfo.DelegateMiddleName);
            dataSet.SetCellValue(0, 0, "DelegateBirthDate", personInfo.DelegateBirthDate);
            dataSet.SetCellValue(0, 0, "DelegateSex", personInfo.DelegateSex);
            dataSet.SetCellValue(0, 0, "DelegateSNILS", personInfo.DelegateSNILS);
            dataSet.SetCellValue(0, 0, "DelegateIdentityDocName", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocName.Code);
            dataSet.SetCellValue(0, 0, "DelegateIdentityDocSeries", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocSeries);
            dataSet.SetCellValue(0, 0, "DelegateIdentityDocNumber", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocNumber);
            dataSet.SetCellValue(0, 0, "DelegateIdentityDocIssueDate", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocIssueDate);
            dataSet.SetCellValue(0, 0, "DelegateIdentityDocIssueCode", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocIssueCode);
            dataSet.SetCellValue(0, 0, "DelegateIdentityDocIssued", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocIssued);
        }

        /// <summary>
        /// Uses the same literal and comparison as IsTestPersonInfo, but is evaluated on its own
        /// for the relatives branch.
        /// </summary>
        private static bool IsTestRelativeInfo(string orderId)
        {
            return "12345678".Equals(orderId, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Like GetTestPersonInfoResponse, but reads the relatives resource; only OKTMO is replaced
        /// with the request's value.
        /// </summary>
        private static GetDataResponseType GetTestRelativeInfoResponse(string oktmo)
        {
            var deserializeFromEmbeddedResource = DeserializeFromEmbeddedResource<GetDataResponseType>(HubGetData_v3_1_1_RefMsg.Response0GetRelativeInfo);

            deserializeFromEmbeddedResource.OKTMO = oktmo;

            return deserializeFromEmbeddedResource;
        }

        /// <summary>
        /// Sends the stored relatives response through the shared send path.
        /// </summary>
        private void SendTestRelativeInfoResponse(string oktmo)
        {
            var dataResponse = GetTestRelativeInfoResponse(oktmo);

            SendGetDataResponse(dataResponse);
        }

        /// <summary>
        /// Mirrors ProcessingPersonInfo with the relatives table, the relatives fill and mode
        /// GetRelativesInfo (nMode 2). The same order of steps is required: create, add the row,
        /// fill, query, send.
        /// </summary>
        private XmlProcessingResult ProcessingRelativeInfo(string orderId, string oktmo, GetRelativeInfoType relativeInfo)
        {
            if (IsTestRelativeInfo(orderId))
            {
                SendTestRelativeInfoResponse(oktmo);
                return XmlProcessingResult.Successful;
            }

            var dataSet = CreateRelativeInfoDataSet();

            NewRow(dataSet);

            FillRelativeInfo(dataSet, relativeInfo);

            var list = GetRelativesInfoList(GetData(dataSet, GetDataMode.GetRelativesInfo));

            SendGetDataResponse(orderId, oktmo, list);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Maps the integer PersonSex column: 0 gives FEMALE, 1 gives MALE, and any other value
        /// throws NotSupportedException. The caller unboxes the value to int first, so the column
        /// must come back as Int32; a string, a short or DBNull throws InvalidCastException before
        /// this method is reached.
        /// </summary>
        private static GenderType GetGenderType(int val)
        {
            switch (val)
            {
                case 0: return GenderType.FEMALE;
                case 1: return GenderType.MALE;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Builds one RelativeInfoType per row of the first result table, reading the relative,
        /// cognation, identity-document and confirming-document columns. ToString turns DBNull text
        /// into empty strings, while the three DateTime casts throw on DBNull. Unlike the person
        /// list, no sex column is read.
        /// </summary>
        private static List<object> GetRelativesInfoList(DataSet data)
        {
            List<object> relativesInfoList = new List<object>();

            foreach (DataRow dataRow in data.Tables[0].Rows.Cast<DataRow>())
            {
                var relativeInfo = new RelativeInfoType
                {
                    RelativeID = dataRow["RelativeID"].ToString(),
                    RelativeLabel = dataRow["RelativeLabel"].ToString(),
                    Cognation = new DataElementType
                    {
                        Code = dataRow["CognationCode"].ToString(),
                        Value = dataRow["CognationName"].ToString()
                    },
                    RelativeSurname = dataRow["RelativeSurname"].ToString(),
                    RelativeName = dataRow["RelativeName"].ToString(),
                    RelativeMiddleName = dataRow["RelativeMiddleName"].ToString(),
                    RelativeBirthDate = (DateTime)dataRow["RelativeBirthDate"],
                    RelativeSNILS = dataRow["RelativeSNILS"].ToString(),
                    RelativeIdentityDocInfo = new RelativeIdentityDocInfoType
                    {
                        RelativeIdentityDocName = new DataElementType
                        {
                            Code = dataRow["RelativeIdentityDocCode"].ToString(),
                            Value = dataRow["RelativeIdentityDocName"].ToString()
                        },
                        RelativeIdentityDocSeries = dataRow["RelativeIdentityDocSeries"].ToString(),
                        RelativeIdentityDocNumber = dataRow["RelativeIdentityDocNumber"].ToString(),
                        RelativeIdentityDocIssueDate = (DateTime)dataRow["RelativeIdentityDocIssueDate"],
                        RelativeIdentityDocIssued = dataRow["RelativeIdentityDocIssued"].ToString()
                    },
                    ConfirmCognationDocInfo = new ConfirmCognationDocInfoType
                    {
                        ConfirmCognationDocName = new DataElementType
                        {
                            Code = dataRow["ConfirmCognationDocCode"].ToString(),
                            Value = dataRow["ConfirmCognationDocName"].ToString()
                        },
                        ConfirmCognationDocSeries = dataRow["ConfirmCognationDocSeries"].ToString(),
                        ConfirmCognationDocNumber = dataRow["ConfirmCognationDocNumber"].ToString(),
                        ConfirmCognationDocIssueDate = (DateTime)dataRow["ConfirmCognationDocIssueDate"],
                        ConfirmCognationDocIssued = dataRow["ConfirmCognationDocIssued"].ToString()
                    }
                };

                relativesInfoList.Add(relativeInfo);
            }

            return relativesInfoList;
        }

        /// <summary>
        /// Declares the temp table sent in relatives mode, named person_info, which holds the
        /// person whose relatives are requested. As with the person-info table, the column names
        /// and types reach the procedure exactly as written here.
        /// </summary>
        private static DataSet CreateRelativeInfoDataSet()
        {
            DataSet dataSet = new DataSet();
            DataTable dataTable = new DataTable("person_info");
            dataSet.Tables.Add(dataTable);
            dataTable.Columns.Add("Orderid", typeof(String));
            dataTable.Columns.Add("PersonSurname", typeof(String));
            dataTable.Columns.Add("PersonName", typeof(String));
            dataTable.Columns.Add("PersonMiddleName", typeof(String));
            dataTable.Columns.Add("PersonBirthDate", typeof(DateTime));
            dataTable.Columns.Add("PersonSex", typeof(String));
            dataTable.Columns.Add("PersonSNILS", typeof(String));
            dataTable.Columns.Add("PersonIdentityDocName", typeof(String));
            dataTable.Columns.Add("PersonIdentityDocSeries", typeof(String));
            dataTable.Columns.Add("PersonIdentityDocNumber", typeof(String));
            dataTable.Columns.Add("PersonIdentityDocIssueDate", typeof(DateTime));
            dataTable.Columns.Add("PersonIdentityDocIssueCode", typeof(String));
            dataTable.Columns.Add("PersonIdentityDocIssued", typeof(String));
            dataTable.Columns.Add("PersonId", typeof(String));
            dataTable.Columns.Add("Citizenship", typeof(String));
            dataTable.Columns.Add("BirthCountry", typeof(String));
            dataTable.Columns.Add("BirthPlace", typeof(String));
            return dataSet;
        }

        /// <summary>
        /// Copies the person fields of the request into the row. Like FillPersonInfo, it stores
        /// only the Code of the identity document name. It also copies citizenship, birth country
        /// and birth place, which sit under PersonIdentityDocInfo. A null PersonIdentityDocInfo or
        /// PersonIdentityDocName throws NullReferenceException.
        /// </summary>
        private static void FillRelativeInfo(DataSet dataSet, GetRelativeInfoType relativeInfo)
        {
            dataSet.SetCellValue(0, 0, "PersonSurname", relativeInfo.PersonSurname);
            dataSet.SetCellValue(0, 0, "PersonName", relativeInfo.PersonName);
            dataSet.SetCellValue(0, 0, "PersonMiddleName", relativeInfo.PersonMiddleName);
            dataSet.SetCellValue(0, 0, "PersonBirthDate", relativeInfo.PersonBirthDate);
            dataSet.SetCellValue(0, 0, "PersonSex", relativeInfo.PersonSex);
            dataSet.SetCellValue(0, 0, "PersonSNILS", relativeInfo.PersonSNILS);
            dataSet.SetCellValue(0, 0, "PersonIdentityDocName", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocName.Code);
            dataSet.SetCellValue(0, 0, "PersonIdentityDocSeries", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocSeries);
            dataSet.SetCellValue(0, 0, "PersonIdentityDocNumber", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocNumber);
            dataSet.SetCellValue(0, 0, "PersonIdentityDocIssueDate", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocIssueDate);
            dataSet.SetCellValue(0, 0, "PersonIdentityDocIssueCode", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocIssueCode);
            dataSet.SetCellValue(0, 0, "PersonIdentityDocIssued", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocIssued);
            dataSet.SetCellValue(0, 0, "Citizenship", relativeInfo.PersonIdentityDocInfo.Citizenship);
            dataSet.SetCellValue(0, 0, "BirthCountry", relativeInfo.PersonIdentityDocInfo.BirthCountry);
            dataSet.SetCellValue(0, 0, "BirthPlace", relativeInfo.PersonIdentityDocInfo.BirthPlace);
        }

        /// <summary>
        /// Reads the connection settings from the processing context so the static overload does
        /// not depend on instance state.
        /// </summary>
        private DataSet GetData(DataSet dataSet, GetDataMode mode)
        {
            return GetData(DocumentProcessing.ProcessingContext.СonnectionSettings, dataSet, mode);
        }

        /// <summary>
        /// Opens a KsDbClient for this single call and disposes it when the using block exits,
        /// after ExecuteDataSetSp has returned its result. The filled dataset is registered as a
        /// temp table first, then nMode is added, then the procedure runs. The procedure name is
        /// composed as dbo. plus the name, and the trailing argument 1 is passed unchanged.
        /// </summary>
        private static DataSet GetData(ConnectionSettings connectionSettings, DataSet dataSet, GetDataMode mode)
        {
            using (var ksDbClient = new KsDbClient(connectionSettings))
            {
                ksDbClient.CreateTempTable(dataSet);
                ksDbClient.AddParameter("nMode", (int)mode);
                return ksDbClient.ExecuteDataSetSp(
                    string.Concat("dbo.", "pgu_order_apartment_get_data"),
                    1
                );
            }
        }

        /// <summary>
        /// Wraps the mapped items and the request's identifiers into a response before the shared
        /// send.
        /// </summary>
        private void SendGetDataResponse(string orderId, string oktmo, List<Object> obj)
        {
            var dataResponse = GetDataResponse(orderId, oktmo, obj);

            SendGetDataResponse(dataResponse);
        }

        /// <summary>
        /// OrderId and OKTMO are copied unchanged from the request. Items receives the list as
        /// built, holding either PersonInfoType or RelativeInfoType objects, never a mix.
        /// </summary>
        private static GetDataResponseType GetDataResponse(string orderId, string oktmo, List<Object> obj)
        {
            return new GetDataResponseType
            {
                OrderId = orderId,
                OKTMO = oktmo,
                Items = obj
            };
        }

        /// <summary>
        /// Every send path, whether it uses a stored response or the database, ends here. The
        /// context Link is parsed with int.Parse, so a null or non-numeric link throws before
        /// anything is sent.
        /// </summary>
        private void SendGetDataResponse(GetDataResponseType dataResponse)
        {
            SendGetDataResponse(
                DocumentProcessing.ProcessingContext.СonnectionSettings,
                int.Parse(DocumentProcessing.ProcessingContext.Link),
                dataResponse
            );
        }

        /// <summary>
        /// Hands the response to the base OutputResponseSaveAndSend together with this format's XSD
        /// and the fixed file name HubGetData.xml.
        /// </summary>
        private void SendGetDataResponse(ConnectionSettings connectionSettings, int linkInRequest, GetDataResponseType responseType)
        {
            OutputResponseSaveAndSend(
                connectionSettings,
                linkInRequest,
                responseType,
                XSD,
                "HubGetData.xml"
            );
        }
        /// <summary>
        /// Matches only when both the local name and the namespace equal the 3.1.1 values exactly,
        /// using ordinal, case-sensitive string comparison, so an element with any other version
        /// namespace is rejected. Being static, it can test an element before any instance of this
        /// format is constructed.
        /// </summary>
        public static bool IsHubGetData_v3_1_1(XmlElement element)
        {
            return element.LocalName == "GetDataRequest" && element.NamespaceURI == "http://epgu.gosuslugi.ru/hub/getdata/3.1.1";
        }
    }
}
