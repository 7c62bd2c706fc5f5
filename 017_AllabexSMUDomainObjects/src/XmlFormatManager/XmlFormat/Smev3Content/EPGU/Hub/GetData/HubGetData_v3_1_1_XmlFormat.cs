/*
 * Answers a hub GetData request by turning its XML element into a database query and sending the
 * resulting rows back as a GetData response. Processing deserializes the element and picks one of
 * two paths by the runtime type of request.Item: a person-info request or a relative-info request.
 * Each path builds a one-table DataSet shaped for that request and writes the request's fields
 * into row 0. It then hands the set to GetData, which calls a single stored procedure with the
 * path's mode number, and maps each result row to a response object. SendGetDataResponse wraps
 * those objects with the request's OrderId and OKTMO, serializes them and saves the XML through
 * Smev3Transport under the context's numeric Link.
 */
namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.GetData
{
  using Allabex.Core.Data;
  using Allabex.Core.Data.Client;
  using Allabex.SMU.DomainObjects.Smev3;
  using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
  using Allabex.SMU.Utils.Utils;
  using Allabex.SMU.XML.Data.XML.Smev_v3.EPGU.Hub.GetData.HubGetData_v3_1_1;
  using Allabex.SMU.XML.Serialization;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Linq;
  using System.Xml;

  /// <summary>
  /// IsHubGetData_v3_1_1 is the static test for whether an element belongs to this format. The
  /// constructor only forwards to Smev3XmlFormat, whose Element and DocumentProcessing members the
  /// methods here read.
  /// </summary>
  internal class HubGetData_v3_1_1_XmlFormat : Smev3XmlFormat
  {
    /// <summary>
    /// The member's number is cast to int and sent as the nMode parameter, so the stored procedure
    /// chooses what to return by 1 or 2. Renumbering a member changes what the database returns.
    /// </summary>
    private enum GetDataMode
    {
      /// <summary>
      /// GetPersonInfo
      /// </summary>
      GetPersonInfo = 1,

      /// <summary>
      /// GetRelativesInfo
      /// </summary>
      GetRelativesInfo = 2
    }

    public HubGetData_v3_1_1_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) : base(documentProcessing, parentFormat, element) { }

    /// <summary>
    /// Returns Fail only when Item is neither of the two request types. A matched path returns
    /// Successful or throws, since nothing here catches exceptions.
    /// </summary>
    public override XmlProcessingResult Processing()
    {
      // Called before deserialization, so it runs even for requests that end in Fail or throw.
      Smev3InfoTypeSave(Smev3InfoType.EpguHubGetdata_v3_1_1);

      GetDataRequestType request = Serializer.DeserializeFromXmlElement<GetDataRequestType>(this.Element);

      // The as-casts test Item in turn. A null Item fails both tests and falls through to Fail.
      GetPersonInfoType personInfo = request.Item as GetPersonInfoType;

      if (personInfo != null)
      {
        return ProcessingPersonInfo(request.OrderId, request.OKTMO, personInfo);
      }

      GetRelativeInfoType relativeInfo = request.Item as GetRelativeInfoType;

      if (relativeInfo != null)
      {
        return ProcessingRelativeInfo(request.OrderId, request.OKTMO, relativeInfo);
      }

      return XmlProcessingResult.Fail;
    }

    /// <summary>
    /// The steps run in a fixed order. The table exists before NewRow, FillPersonInfo then writes
    /// row 0, and the filled set goes to GetData. The response is sent, and Successful returned,
    /// even when the result has no rows; it then carries an empty item list.
    /// </summary>
    private XmlProcessingResult ProcessingPersonInfo(string orderId, string oktmo, GetPersonInfoType personInfo)
    {
      DataSet dataSet = CreatePersonInfoDataSet();

      NewRow(dataSet);

      FillPersonInfo(dataSet, personInfo);


      DataSet dataSetResult = GetData(dataSet, GetDataMode.GetPersonInfo);


      List<object> obj = GetPersonInfoList(dataSetResult);

      SendGetDataResponse(orderId, oktmo, obj);

      return XmlProcessingResult.Successful;
    }

    /// <summary>
    /// Reads only Tables[0] of the procedure's result and builds one PersonInfoType per row,
    /// nesting the identity document and delegate credentials read from the same row. String fields
    /// use ToString, so a DBNull cell becomes an empty string. The DateTime casts and the int cast
    /// for PersonSex throw InvalidCastException on DBNull or on a column of another type, and a
    /// column name absent from the result throws ArgumentException.
    /// </summary>
    private static List<object> GetPersonInfoList(DataSet data)
    {
      List<object> obj = new List<object>();


      foreach (DataRow row in data.Tables[0].Rows.Cast<DataRow>())
      {
        PersonIdentityDocInfoType personIdentityDocInfo = new PersonIdentityDocInfoType()
        {
          PersonIdentityDocName = new DataElementType()
          {
            Code = row["PersonIdentityDocCode"].ToString(),
            Value = row["PersonIdentityDocName"].ToString()
          },

          PersonIdentityDocSeries = row["PersonIdentityDocSeries"].ToString(),
          PersonIdentityDocNumber = row["PersonIdentityDocNumber"].ToString(),
          PersonIdentityDocIssueDate = (DateTime)row["PersonIdentityDocIssueDate"],
          PersonIdentityDocIssueCode = row["PersonIdentityDocIssueCode"].ToString(),
          PersonIdentityDocIssued = row["PersonIdentityDocIssued"].ToString(),
          Citizenship = row["Citizenship"].ToString(),
          BirthCountry = row["BirthCountry"].ToString(),
          BirthPlace = row["BirthPlace"].ToString()
        };

        DelegateCredentialsDocInfoType delegateCredentialsDocInfo = new DelegateCredentialsDocInfoType()
        {
          DelegateCredentialsDocName = new DataElementType()
          {
            Code = row["DelegateCredentialsDocCode"].ToString(),
            Value = row["DelegateCredentialsDocName"].ToString(),
          },
          DelegateCredentialsDocSeries = row["DelegateCredentialsDocSeries"].ToString(),
          DelegateCredentialsDocNumber = row["DelegateCredentialsDocNumber"].ToString(),
          DelegateCredentialsDocDate = (DateTime)row["DelegateCredentialsDocDate"],
          DelegateCredentialsDocIssued = row["DelegateCredentialsDocIssued"].ToString()
        };

        // PersonSex goes through GetGenderType, so any stored value other than 0 or 1 aborts the
        // whole response with NotSupportedException.
        PersonInfoType personInfo = new PersonInfoType()
                      {
                        PersonID = row["PersonId"].ToString(),
                        PersonSurname = row["PersonSurname"].ToString(),
                        PersonName = row["PersonName"].ToString(),
                        PersonMiddleName = row["PersonMiddleName"].ToString(),
                        PersonBirthDate = (DateTime)row["PersonBirthDate"],
                        PersonSex = GetGenderType((int)row["PersonSex"]),
                        PersonSNILS = row["PersonSNILS"].ToString(),
                        PersonIdentityDocInfo = personIdentityDocInfo,
                        DelegateCredentialsDocInfo = delegateCredentialsDocInfo
                      };
        obj.Add(personInfo);
      }

      return obj;
    }

    /// <summary>
    /// Builds the request shape for the person-info path: a single table named delegate_info whose
    /// columns hold the delegate's data from the request. Column types matter to SetCellValue,
    /// since the birth and issue dates go into DateTime columns and the rest mostly into strings.
    /// </summary>
    private static DataSet CreatePersonInfoDataSet()
    {
      DataSet dataSet = new DataSet();
      // The table name and column names travel with the DataSet into CreateTempTable, so they are
      // part of the contract with the database side.
      DataTable dataTable = new DataTable("delegate_info");

      dataSet.Tables.Add(dataTable);

      dataTable.Columns.Add("OrderId", typeof(string));
      dataTable.Columns.Add("DelegateSurname", typeof(string));
      dataTable.Columns.Add("DelegateName", typeof(string));
      dataTable.Columns.Add("DelegateMiddleName", typeof(string));
      dataTable.Columns.Add("DelegateBirthDate", typeof(DateTime));
      dataTable.Columns.Add("DelegateSex", typeof(string));
      dataTable.Columns.Add("DelegateSNILS", typeof(string));
      dataTable.Columns.Add("DelegatePhone", typeof(string));
      dataTable.Columns.Add("DelegateEmail", typeof(string));
      dataTable.Columns.Add("Delegate_link_doc", typeof(int));
      dataTable.Columns.Add("DelegateIdentityDocName", typeof(string));
      dataTable.Columns.Add("DelegateIdentityDocSeries", typeof(string));
      dataTable.Columns.Add("DelegateIdentityDocNumber", typeof(string));
      dataTable.Columns.Add("DelegateIdentityDocIssueDate", typeof(DateTime));
      dataTable.Columns.Add("DelegateIdentityDocIssueCode", typeof(string));
      dataTable.Columns.Add("DelegateIdentityDocIssued", typeof(string));

      return dataSet;
    }

    /// <summary>
    /// Writes each request field into row 0 of table 0, so NewRow must have run first. The identity
    /// document name is stored by its Code only, not its Value. A null DelegateIdentityDocInfo or
    /// DelegateIdentityDocName throws NullReferenceException at the first line that dereferences
    /// it.
    /// </summary>
    private static void FillPersonInfo(DataSet dataSet, GetPersonInfoType personInfo)
    {
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateSurname", personInfo.DelegateSurname);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateName", personInfo.DelegateName);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateMiddleName", personInfo.DelegateMiddleName);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateBirthDate", personInfo.DelegateBirthDate);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateSex", personInfo.DelegateSex);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateSNILS", personInfo.DelegateSNILS);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateIdentityDocName", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocName.Code);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateIdentityDocSeries", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocSeries);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateIdentityDocNumber", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocNumber);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateIdentityDocIssueDate", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocIssueDate);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateIdentityDocIssueCode", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocIssueCode);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "DelegateIdentityDocIssued", personInfo.DelegateIdentityDocInfo.DelegateIdentityDocIssued);

    }

    /// <summary>
    /// Mirrors ProcessingPersonInfo, using the relative-info table, fill and mapping and sending
    /// mode GetRelativesInfo (2) instead of GetPersonInfo (1).
    /// </summary>
    private XmlProcessingResult ProcessingRelativeInfo(string orderId, string oktmo, GetRelativeInfoType relativeInfo)
    {
      DataSet dataSet = CreateRelativeInfoDataSet();

      NewRow(dataSet);

      FillRelativeInfo(dataSet, relativeInfo);

      DataSet dataSetResult = GetData(dataSet, GetDataMode.GetRelativesInfo);

      List<object> obj = GetRelativesInfoList(dataSetResult);

      SendGetDataResponse(orderId, oktmo, obj);

      return XmlProcessingResult.Successful;
    }

    /// <summary>
    /// Maps the stored integer: 0 gives F and 1 gives M. Anything else throws
    /// NotSupportedException; for example, a row with PersonSex 2 makes GetPersonInfoList throw
    /// before any response is sent.
    /// </summary>
    private static GenderType GetGenderType(int val)
    {

      switch (val)
      {
        case 0:
          return GenderType.F;

        case 1:
          return GenderType.M;

        default:
          throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Same pattern as GetPersonInfoList: one RelativeInfoType per row of Tables[0], with the
    /// relative's identity document and the document confirming the relation nested from the same
    /// row. DBNull becomes an empty string in string fields but makes the DateTime casts throw.
    /// </summary>
    private static List<object> GetRelativesInfoList(DataSet data)
    {
      List<object> obj = new List<object>();


      foreach (DataRow row in data.Tables[0].Rows.Cast<DataRow>())
      {
        RelativeIdentityDocInfoType relativeIdentityDocInfo = new RelativeIdentityDocInfoType()
        {
          RelativeIdentityDocName = new DataElementType()
          {
            Code = row["RelativeIdentityDocCode"].ToString(),
            Value = row["RelativeIdentityDocName"].ToString()
          },

          RelativeIdentityDocSeries = row["RelativeIdentityDocSeries"].ToString(),
          RelativeIdentityDocNumber = row["RelativeIdentityDocNumber"].ToString(),
          RelativeIdentityDocIssueDate = (DateTime)row["RelativeIdentityDocIssueDate"],
          RelativeIdentityDocIssued = row["RelativeIdentityDocIssued"].ToString()

        };

        ConfirmCognationDocInfoType confirmCognationDocInfo = new ConfirmCognationDocInfoType()
        {
          ConfirmCognationDocName = new DataElementType()
          {
            Code = row["ConfirmCognationDocCode"].ToString(),
            Value = row["ConfirmCognationDocName"].ToString(),
          },
          ConfirmCognationDocSeries = row["ConfirmCognationDocSeries"].ToString(),
          ConfirmCognationDocNumber = row["ConfirmCognationDocNumber"].ToString(),
          ConfirmCognationDocIssueDate = (DateTime)row["ConfirmCognationDocIssueDate"],
          ConfirmCognationDocIssued = row["ConfirmCognationDocIssued"].ToString()
        };

        // Cognation takes its Code from the column CognatioCode and its Value from CognationName.
        // Both names must match the result set exactly as written.
        RelativeInfoType relativeInfo = new RelativeInfoType()
                      {
                        RelativeID = row["RelativeID"].ToString(),
                        RelativeLabel = row["RelativeLabel"].ToString(),
                        Cognation = new DataElementType()
                                    {
                                      Code = row["CognatioCode"].ToString(),
                                      Value = row["CognationName"].ToString()
                                    },
                        RelativeSurname = row["RelativeSurname"].ToString(),
                        RelativeName = row["RelativeName"].ToString(),
                        RelativeMiddleName = row["RelativeMiddleName"].ToString(),
                        RelativeBirthDate = (DateTime)row["RelativeBirthDate"],
                        RelativeSNILS = row["RelativeSNILS"].ToString(),
                        RelativeIdentityDocInfo = relativeIdentityDocInfo,
                        ConfirmCognationDocInfo = confirmCognationDocInfo
                      };
        obj.Add(relativeInfo);
      }

      return obj;
    }

    /// <summary>
    /// Request shape for the relative-info path: one table named person_info describing the person
    /// whose relatives are requested, including identity document, citizenship and birth details.
    /// </summary>
    private static DataSet CreateRelativeInfoDataSet()
    {
      DataSet dataSet = new DataSet();
      DataTable dataTable = new DataTable("person_info");

      dataSet.Tables.Add(dataTable);

      dataTable.Columns.Add("Orderid", typeof(string));
      dataTable.Columns.Add("PersonSurname", typeof(string));
      dataTable.Columns.Add("PersonName", typeof(string));
      dataTable.Columns.Add("PersonMiddleName", typeof(string));
      dataTable.Columns.Add("PersonBirthDate", typeof(DateTime));
      dataTable.Columns.Add("PersonSex", typeof(string));
      dataTable.Columns.Add("PersonSNILS", typeof(string));
      dataTable.Columns.Add("PersonIdentityDocName", typeof(string));
      dataTable.Columns.Add("PersonIdentityDocSeries", typeof(string));
      dataTable.Columns.Add("PersonIdentityDocNumber", typeof(string));
      dataTable.Columns.Add("PersonIdentityDocIssueDate", typeof(DateTime));
      dataTable.Columns.Add("PersonIdentityDocIssueCode", typeof(string));
      dataTable.Columns.Add("PersonIdentityDocIssued", typeof(string));
      dataTable.Columns.Add("PersonId", typeof(string));
      dataTable.Columns.Add("Citizenship", typeof(string));
      dataTable.Columns.Add("BirthCountry", typeof(string));
      dataTable.Columns.Add("BirthPlace", typeof(string));

      return dataSet;
    }

    /// <summary>
    /// Writes into row 0 of table 0, as FillPersonInfo does. Citizenship, BirthCountry and
    /// BirthPlace are read from PersonIdentityDocInfo, so that object must be non-null for every
    /// write from PersonIdentityDocName onward.
    /// </summary>
    private static void FillRelativeInfo(DataSet dataSet, GetRelativeInfoType relativeInfo)
    {
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonSurname", relativeInfo.PersonSurname);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonName", relativeInfo.PersonName);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonMiddleName", relativeInfo.PersonMiddleName);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonBirthDate", relativeInfo.PersonBirthDate);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonSex", relativeInfo.PersonSex);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonSNILS", relativeInfo.PersonSNILS);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonIdentityDocName", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocName.Code);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonIdentityDocSeries", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocSeries);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonIdentityDocNumber", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocNumber);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonIdentityDocIssueDate", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocIssueDate);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonIdentityDocIssueCode", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocIssueCode);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "PersonIdentityDocIssued", relativeInfo.PersonIdentityDocInfo.PersonIdentityDocIssued);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "Citizenship", relativeInfo.PersonIdentityDocInfo.Citizenship);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "BirthCountry", relativeInfo.PersonIdentityDocInfo.BirthCountry);
      DataSetUtils.SetCellValue(dataSet, 0, 0, "BirthPlace", relativeInfo.PersonIdentityDocInfo.BirthPlace);


    }

    /// <summary>
    /// Takes the connection settings from the current processing context and defers to the static
    /// overload.
    /// </summary>
    private DataSet GetData(DataSet dataSet, GetDataMode mode)
    {
      return GetData(DocumentProcessing.ProcessingContext.СonnectionSettings, dataSet, mode);
    }

    /// <summary>
    /// Opens one connection, passes it with the request set to CreateTempTable, then calls the
    /// stored procedure on that same connection. The only parameter is nMode, so the request data
    /// reaches the procedure solely through CreateTempTable's work on the shared connection. The
    /// result DataSet is fully built before the using block disposes the connection.
    /// </summary>
    private static DataSet GetData(ConnectionSettings connectionSettings, DataSet dataSet, GetDataMode mode)
    {
      CommandArguments commandArguments = new CommandArguments(connectionSettings);

      using (DbConnection cn = DataProvider.GetOpenConnection(commandArguments))
      {
        CreateTempTable(commandArguments, cn, dataSet);

        DbParameter p_nMode = DataProvider.CreateParameter(commandArguments, "nMode", (int)mode);

        return DataProvider.ExecuteDataSet(
          commandArguments,
          cn,
          CommandType.StoredProcedure,
          @"dbo.pgu_order_apartment_get_data",
          1,
          p_nMode);
      }
    }

    /// <summary>
    /// Builds the response object and sends it, which keeps the build step static and free of
    /// context.
    /// </summary>
    private void SendGetDataResponse(string orderId, string oktmo, List<object> obj)
    {
      GetDataResponseType dataResponse = GetDataResponse(orderId, oktmo, obj);

      SendGetDataResponse(dataResponse);
    }

    /// <summary>
    /// Items takes the mapped list as it is, so its elements are PersonInfoType or RelativeInfoType
    /// objects depending on the path.
    /// </summary>
    private static GetDataResponseType GetDataResponse(string orderId, string oktmo, List<object> obj)
    {
      GetDataResponseType dataResponse = new GetDataResponseType()
                                         {
                                           OrderId = orderId,
                                           OKTMO = oktmo,
                                           Items = obj
                                         };

      return dataResponse;
    }

    /// <summary>
    /// Link from the processing context is parsed with int.Parse, so a null or non-numeric Link
    /// throws before anything is serialized or saved.
    /// </summary>
    private void SendGetDataResponse(GetDataResponseType dataResponse)
    {
      SendGetDataResponse(DocumentProcessing.ProcessingContext.СonnectionSettings,
          int.Parse(DocumentProcessing.ProcessingContext.Link),
          dataResponse);
    }

    private static void SendGetDataResponse(ConnectionSettings connectionSettings,
      int linkInRequest,
      GetDataResponseType responseType)
    {
      // UTF8Encoding(false) makes the serialized string carry no byte order mark.
      string smev3XmlResponse = Serializer.SerializeToXmlString(responseType, new System.Text.UTF8Encoding(false));

      Smev3Transport smev3 = new Smev3Transport(connectionSettings);

      smev3.OutputResponseSave(linkInRequest, smev3XmlResponse, true);
    }

    /// <summary>
    /// Recognizes this format by exact, case-sensitive comparison of the element's local name with
    /// GetDataRequest and of its namespace URI with a fixed version 3.1.1 getdata namespace. The
    /// element's prefix plays no part, because LocalName excludes it.
    /// </summary>
    public static bool IsHubGetData_v3_1_1(XmlElement element)
    {
      return element.LocalName == "GetDataRequest" && element.NamespaceURI == "http://epgu.gosuslugi.ru/hub/getdata/3.1.1";
    }
  }
}
