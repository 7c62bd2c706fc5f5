/*
 * Reads and writes "otbor" data through stored procedures. The procedure name and the parameter
 * names are chosen from a mode string: "JURN", "OSV" or "ACC_STATE", with any other value handled
 * like "JURN". LoadOutcome fills a DocumentEditOutcome from one reader and renames its tables
 * VARIANT, OTBOR, RECORD and, for ACC_STATE, FIELDS_NASTR; SaveUserRecord and SaveFieldNastr later
 * look up the "OTBOR" and "FIELDS_NASTR" schemas by those same names. Each save method joins a
 * schema's column names into a comma list, creates a temporary table, inserts rows built by
 * GetValues, then runs the procedure on that same open connection. The remaining methods unpack
 * positional CommandArguments and return the procedure's DataSet.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.Core.Data.DataSchema;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Abstract.Adapters;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.Results;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.DomainObjects.Adapters;
using Allabex.Smeta.DomainObjects.OutcomeIdentifiers;
using Allabex.Smeta.DomainObjects.Utils;
using System.Data.Common;
using System.Threading;

namespace Allabex.Smeta.DomainObjects.Adapters
{
	using Utilities = Allabex.Core.Data.Client.Utilities;
	/// <summary>
	/// Every public method gets its database access through GetDbAccess(arguments) from
	/// BaseAdapter, calling it again for each parameter and each command.
	/// </summary>
	public class SmetaOtborAdapter : BaseAdapter, ILoadingAdapter<DocumentEditOutcome, SmetaOtborIdentifier>
	{
		public SmetaOtborAdapter(IAdapterContext context)
			: base(context)
		{
		}

		/// <summary>
		/// Picks the procedure and parameters from identifier.ModeDg, runs it with a data reader on
		/// one open connection and loads every result set into the outcome. OSV and ACC_STATE send
		/// only OborotVedLink, while JURN and unknown modes also send Link.
		/// </summary>
		public DocumentEditOutcome LoadOutcome(CommandArguments arguments, SmetaOtborIdentifier identifier)
		{
			var outcome = new DocumentEditOutcome();
			DbParameter[] dbParameters;
			string spGetOtbor;
			string modeDg = identifier.ModeDg;
			// The default branch is identical to "JURN", so a null or unrecognised mode loads
			// through dbo.GetOtborByJO.
			switch (modeDg)
			{
				case "JURN":
				{
					spGetOtbor = "dbo.GetOtborByJO";
					dbParameters = new[]
					               {
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLinkJO", identifier.OborotVedLink),
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_JO_NASTR", identifier.Link)
					               };
					break;
				}
				case "OSV":
				{
					spGetOtbor = "dbo.GetOtborOSV";
					dbParameters = new[]
					               {GetDbAccess(arguments).CreateParameter(arguments, "iOB_VED", identifier.OborotVedLink)};
					break;
				}
				case "ACC_STATE":
				{
					spGetOtbor = "dbo.GetOtborACC";
					// This parameter name carries an "@" prefix, unlike the other names passed to
					// CreateParameter in this class.
					dbParameters = new[] { GetDbAccess(arguments).CreateParameter(arguments, "@iLINK", identifier.OborotVedLink) };
					break;
				}
				default:
				{
					spGetOtbor = "dbo.GetOtborByJO";
					dbParameters = new[]
					               {
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLinkJO", identifier.OborotVedLink),
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_JO_NASTR", identifier.Link)
					               };
					break;
				}
			}

			using(var dbConnection = GetDbAccess(arguments).GetOpenConnection(arguments))
			{
				// The command timeout argument is 3, raised to 4 only for ACC_STATE.
				var commandTimeout = 3;
				if (identifier.ModeDg == "ACC_STATE")
				{
					commandTimeout = 4;
				}
				using (var reader = GetDbAccess(arguments).ExecuteDataReader(
					arguments,
					dbConnection,
					CommandType.StoredProcedure,
					spGetOtbor,
					commandTimeout,
					dbParameters))
				{
					// The procedure is expected to return at least three result sets, because
					// indexes 0 to 2 below are used without checking the table count; only index 3
					// is guarded.
					outcome.Read(reader);
					// The local modeDg is reused to hold each table name, so the schema entry and
					// the data table get the same name. The mode itself is read again from
					// identifier.ModeDg below, so this overwrite does not change the ACC_STATE
					// test.
					outcome.DataSchema[0].TableName = modeDg = "VARIANT";
					outcome.Data.Tables[0].TableName = modeDg;
					outcome.DataSchema[1].TableName = modeDg = "OTBOR";
					outcome.Data.Tables[1].TableName = modeDg;
					outcome.DataSchema[2].TableName = modeDg = "RECORD";
					outcome.Data.Tables[2].TableName = modeDg;
					// The fourth set is named only in ACC_STATE mode and only when it exists. With
					// 4 tables it becomes FIELDS_NASTR; with 3 tables this step is skipped.
					if (identifier.ModeDg == "ACC_STATE" && outcome.Data.Tables.Count > 3)
					{
						outcome.DataSchema[3].TableName = modeDg = "FIELDS_NASTR";
						outcome.Data.Tables[3].TableName = modeDg;
					}
				}
			}

			return outcome;
			
		}

		/// <summary>
		/// Checks for two arguments. arguments[0] is unboxed as int and arguments[1] is passed as
		/// it is. It then runs dbo.GetOtborByJO, the same procedure LoadOutcome uses for JURN, and
		/// wraps the returned DataSet.
		/// </summary>
		public DataSetResult GetNewOtbor(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
		{
			AdapterUtils.CheckArguments(arguments, 2);
			var procLinkJO = (int)arguments[0];
			var linkNastr = arguments[1];
			// Passes null where LoadOutcome passes an open connection.
			return new DataSetResult(GetDbAccess(arguments).ExecuteDataSet(
				arguments, 
				null, 
				CommandType.StoredProcedure,
				"dbo.GetOtborByJO",
				3,
				new[]
					{
						GetDbAccess(arguments).CreateParameter(arguments, "iLinkJO", procLinkJO),
						GetDbAccess(arguments).CreateParameter(arguments, "iLINK_JO_NASTR", linkNastr),
					}
			));
		}
		/// <summary>
		/// Arguments are [0] an int link, [1] an int filter link and [2] the mode string. The mode
		/// decides the procedure and the name under which arguments[0] is sent (iLinkJO, iOB_VED or
		/// iACC_STATE); iLinkFilter is the same in every mode.
		/// </summary>
		public DataSetResult GetUserOtbor(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
		{
			AdapterUtils.CheckArguments(arguments, 3);

			var linkJO = (int)arguments[0];
			var linkFilter = (int)arguments[1];
			var dgMode = (string)arguments[2];

			string spGetUserOtbor, fieldJoLink;
			switch (dgMode)
			{
				case "JURN":
				{
					spGetUserOtbor = "dbo.X_GET_USER_OTBOR";
					fieldJoLink = "iLinkJO";
					break;
				}
				case "OSV":
				{
					spGetUserOtbor = "dbo.OSV_GET_USER_OTBOR";
					fieldJoLink = "iOB_VED";
					break;
				}
				case "ACC_STATE":
				{
					spGetUserOtbor = "dbo.ACC_GET_USER_OTBOR";
					fieldJoLink = "iACC_STATE";
					break;
				}
				default:
				{
					spGetUserOtbor = "dbo.X_GET_USER_OTBOR";
					fieldJoLink = "iLinkJO";
					break;
				}
			}
			var result = new DataSetResult(GetDbAccess(arguments).ExecuteDataSet(
				arguments,
				null,
				CommandType.StoredProcedure,
				spGetUserOtbor,
				2,
				new[]
					{
						GetDbAccess(arguments).CreateParameter(arguments, fieldJoLink, linkJO),
						GetDbAccess(arguments).CreateParameter(arguments, "iLinkFilter", linkFilter),
					}
			));
			return result;
		}
		/// <summary>
		/// Arguments are [0] an int template link, [1] an int link, [2] a comment string, [3] the
		/// mode and [4] a group link of any type. The group link reaches the procedure as iLINK_UP
		/// only for JURN and unknown modes; OSV and ACC_STATE read it but do not send it.
		/// </summary>
		public DataSetResult CreateUserOtbor(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
		{
			AdapterUtils.CheckArguments(arguments, 5);

			var linkTemplate = (int)arguments[0];
			var linkJO = (int)arguments[1];
			var comment = (string)arguments[2];
			var dgMode = (string)arguments[3];
			var linkOtborGroup = (object)arguments[4];
			DbParameter[] dbParameters;
			string sp;
			// As in the other switches, the default branch copies the JURN branch.
			switch (dgMode)
			{
				case "JURN":
				{
					sp = "dbo.X_SAVE_JO_USER_OTBOR";

					dbParameters = new[]
					               {
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK", linkTemplate),
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_UP", linkOtborGroup),
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_JO", linkJO),
					               	GetDbAccess(arguments).CreateParameter(arguments, "cCOMMENT", comment)
					               };
					break;
				}
				case "OSV":
				{
					sp = "dbo.X_SAVE_OSV_USER_OTBOR";
					dbParameters = new[]
					               {
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK", linkTemplate),
					               	GetDbAccess(arguments).CreateParameter(arguments, "iOB_VED", linkJO),
					               	GetDbAccess(arguments).CreateParameter(arguments, "cCOMMENT", comment)
					               };
					break;
				}
				case "ACC_STATE":
				{
					sp = "dbo.X_SAVE_ACC_USER_OTBOR";
					dbParameters = new[]
					               {
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK", linkTemplate),
					               	GetDbAccess(arguments).CreateParameter(arguments, "iACC_STATE", linkJO),
					               	GetDbAccess(arguments).CreateParameter(arguments, "cCOMMENT", comment)
					               };
					break;
				}
				default:
				{
					sp = "dbo.X_SAVE_JO_USER_OTBOR";
					dbParameters = new[]
					               {
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK", linkTemplate),
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_UP", linkOtborGroup),
					               	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_JO", linkJO),
					               	GetDbAccess(arguments).CreateParameter(arguments, "cCOMMENT", comment)
					               };
					break;
				}
			}

			var result = new DataSetResult(GetDbAccess(arguments).ExecuteDataSet(
				arguments,
				null,
				CommandType.StoredProcedure,
				sp,
				3,
				dbParameters
			));
			return result;
		}
		/// <summary>
		/// Arguments are [0] an int link, [1] an int user filter link, [2] the mode and [3] a group
		/// link. As in CreateUserOtbor, the group link is sent only in JURN and default modes.
		/// </summary>
		public DataSetResult DeleteUserOtbor(CommandArguments arguments, CancellationToken cancellationToken = default(CancellationToken))
		{
			AdapterUtils.CheckArguments(arguments, 4);
			var linkJO = (int)arguments[0];
			var userLinkFilter = (int)arguments[1];
			var dgMode = (string)arguments[2];
			var linkOtborGroup = arguments[3];
			DbParameter[] parameters;
			string sp;
			switch (dgMode)
			{
				case "JURN":
				{
					sp = "dbo.X_DEL_JO_USER_OTBOR";

					parameters = new[]
					             {
					             	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_JO", linkJO),
					             	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_UP", linkOtborGroup),
					             	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_FILTER", userLinkFilter)
					             };
					break;
				}
				case "OSV":
				{
					sp = "dbo.OSV_DEL_USER_OTBOR";

					parameters = new[]
					             {
					             	GetDbAccess(arguments).CreateParameter(arguments, "iOB_VED", linkJO),
					             	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_FILTER", userLinkFilter)
					             };
					break;
				}
				case "ACC_STATE":
				{
					sp = "dbo.ACC_DEL_USER_OTBOR";

					parameters = new[]
					             {
					             	GetDbAccess(arguments).CreateParameter(arguments, "iACC_STATE", linkJO),
					             	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_FILTER", userLinkFilter)
					             };
					break;
				}
				default:
				{
					sp = "dbo.X_DEL_JO_USER_OTBOR";

					parameters = new[]
					             {
					             	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_JO", linkJO),
					             	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_UP", linkOtborGroup),
					             	GetDbAccess(arguments).CreateParameter(arguments, "iLINK_FILTER", userLinkFilter)
					             };
					break;
				}
			}
			var result = new DataSetResult(GetDbAccess(arguments).ExecuteDataSet(
				arguments,
				null,
				CommandType.StoredProcedure,
				sp,
				3,
				parameters
			));
			return result;
		}

		/// <summary>
		/// Arguments are [0] the templates table, [1] the records table, [2] the schema collection,
		/// [3] an int filter link and [4] the mode. Unlike the methods above, this one does not
		/// call CheckArguments.
		/// </summary>
		public EmptyResult SaveUserRecord(CommandArguments args, CancellationToken cancellationToken = default(CancellationToken))
		{
			var dtableOtbors = (DataTable)args[1];
			
			var templates = (DataTable)args[0];
			var dataSchema = (TableSchemaCollection)args[2];
			var linkFilter = (int)args[3];
			var mode = (string)args[4];
			string sp;
			switch (mode)
			{
				case "JURN":
				{
					sp = "dbo.X_SAVE_JO_USER_OTBOR_RECORD";
					break;
				}
				case "OSV":
				{
					sp = "dbo.OSV_SAVE_USER_OTBOR_RECORD";
					break;
				}
				case "ACC_STATE":
				{
					sp = "dbo.ACC_SAVE_USER_OTBOR_RECORD";
					break;
				}
				default:
				{
					sp = "dbo.X_SAVE_JO_USER_OTBOR_RECORD";
					break;
				}
			}
			var otborTempTable = "#cANALIT_OTBORS";
			var otborTempRecordTable = "#cANALIT_OTBORS_RECORD";
			var fieldsDb = "";
			// Collects the columns of the "OTBOR" schema, the name LoadOutcome gives the second
			// result set. For columns A and B, fieldsDb becomes "A,B," and then "A,B" once the
			// trailing comma is cut.
			var defaultFieldsName = new string[dataSchema["OTBOR"].ToList().Count];
			var defaultFields = dataSchema["OTBOR"].ToList();
			for (var i = 0; i < defaultFields.Count; i++)
			{
				defaultFieldsName[i] = defaultFields[i].ColumnName;
				fieldsDb += defaultFields[i].ColumnName + ",";
			}
			// With no schema columns fieldsDb is empty, so Substring gets length -1 and throws
			// ArgumentOutOfRangeException.
			fieldsDb = fieldsDb.Substring(0, fieldsDb.Length - 1);
			// Each visible field maps to its own name.
			var visiableFieldsDictionary = new StringObjDictionary();
			foreach (var dbFieldName in defaultFieldsName)
			{
				visiableFieldsDictionary.Add(dbFieldName, dbFieldName);
			}

			
			// The template table's temp columns come from the schema via CreateTempColumns, while
			// the record table's columns are built below from the DataTable itself.
			var tempColumns = DocumentEditExtender.CreateTempColumns(dataSchema, args.DataSourceType, visiableFieldsDictionary,
				templates, "", 1);
			var tempRecordColumns = new List<string>();
			var fieldsDbRecord = "";
			foreach (DataColumn column in dtableOtbors.Columns)
			{
				// Every record column is declared INT whatever its DataColumn type; for example, a
				// column LINK becomes "LINK INT".
				string s = column.ColumnName + " INT";
				tempRecordColumns.Add(s);
				
				fieldsDbRecord += column.ColumnName + ",";
			}
			// The same trailing-comma trim as above, so a records table with no columns throws
			// here.
			fieldsDbRecord = fieldsDbRecord.Substring(0, fieldsDbRecord.Length - 1);
			// "#" temporary tables in SQL Server are visible only within their session. Creating
			// and filling them and running the procedure therefore all happen on this one
			// connection. The procedure call carries only the filter link; the rows are left in
			// the temp tables.
			using(var dbConnection = GetDbAccess(args).GetOpenConnection(args))
			{
				// The name returned replaces the requested one and is the name the inserts use.
				otborTempTable = Utilities.CreateTempTable(GetDbAccess(args), otborTempTable, args, dbConnection, tempColumns.ToArray());
				List<string[]> values =  GetValues(args, templates, fieldsDb);
				Utilities.InsertValues(
					GetDbAccess(args), otborTempTable, args, dbConnection, tempColumns.ToArray(), values);

				otborTempRecordTable = Utilities.CreateTempTable(GetDbAccess(args), otborTempRecordTable, args, dbConnection, tempRecordColumns.ToArray());
				List<string[]> valuesRecord = GetValues(args, dtableOtbors, fieldsDbRecord);
				Utilities.InsertValues(
					GetDbAccess(args), otborTempRecordTable, args, dbConnection, tempRecordColumns.ToArray(), valuesRecord);
				GetDbAccess(args).ExecuteNonQuery(args, dbConnection, CommandType.StoredProcedure, sp,
				                                  GetDbAccess(args).CreateParameter(args, "iLINK_FILTR", linkFilter));
			}
			return new EmptyResult();
		}
		#region <SaveUserOtbor>
		/// <summary>
		/// Сохранение комбинации пользователя для варианта
		/// </summary>
		/// <param name="args">Параметры команды</param>
		/// <returns>Возвращает пустой результат</returns>
		public EmptyResult SaveUserOtbor(CommandArguments args, DataTable dtableOtbors,
			TableSchemaCollection dataSchema)
		{
			// Unlike the mode-aware methods, this always runs dbo.X_SAVE_USER_OTBOR and takes its
			// columns from the "CGROUPING" schema. The table and the schema arrive as separate
			// parameters, not inside args.
			var sp = "dbo.X_SAVE_USER_OTBOR";
			
			var tempTableName = "#cANALIT_OTBORS";
			var fieldsDb = "";
			var defaultFieldsName = new string[dataSchema["CGROUPING"].ToList().Count];
			var defaultFields = dataSchema["CGROUPING"].ToList();
			for (var i = 0; i < defaultFields.Count; i++)
			{
				defaultFieldsName[i] = defaultFields[i].ColumnName;
				fieldsDb += defaultFields[i].ColumnName + ",";
			}
			fieldsDb = fieldsDb.Substring(0, fieldsDb.Length - 1);
			var visiableFieldsDictionary = new StringObjDictionary();
			foreach (var dbFieldName in defaultFieldsName)
			{
				visiableFieldsDictionary.Add(dbFieldName, dbFieldName);
			}

			var tempColumns = DocumentEditExtender.CreateTempColumns(dataSchema, args.DataSourceType, visiableFieldsDictionary,
				dtableOtbors, "", 1);
			using(var dbConnection = GetDbAccess(args).GetOpenConnection(args))
			{
				tempTableName = Utilities.CreateTempTable(GetDbAccess(args), tempTableName, args, dbConnection, tempColumns.ToArray());
				var values = GetValues(args, dtableOtbors, fieldsDb);
				Utilities.InsertValues(
					GetDbAccess(args), tempTableName, args, dbConnection, tempColumns.ToArray(), values);
				// The procedure gets no parameters; only the temporary table on this connection
				// holds the rows.
				GetDbAccess(args).ExecuteNonQuery(args, dbConnection, CommandType.StoredProcedure, sp);
			}
			return new EmptyResult();
		}
		#endregion
		#region Вывод полей в строчку состояния

		/// <summary>
		/// Вывод полей в строку синхронизации
		/// </summary>
		public DataSetResult GetFieldsNastr(CommandArguments arguments,
		                                    CancellationToken cancellationToken = new CancellationToken())
		{
			// Sends arguments[0], unboxed as int, as iLinkOtbor, with a command timeout argument
			// of 1.
			AdapterUtils.CheckArguments(arguments, 1);

			var linkOtbor = (int)arguments[0];

			string sp = "X_GET_ACC_STATE_FIELDS_NASTR";

			var result = new DataSetResult(GetDbAccess(arguments).ExecuteDataSet(
				arguments,
				null,
				CommandType.StoredProcedure,
				sp,
				1,
				new[]
					{
						GetDbAccess(arguments).CreateParameter(arguments, "iLinkOtbor", linkOtbor),

					}
			));
			return result;
		}
		/// <summary>
		/// Сохранение криетриев для отображения в строчке синхронизации режима состояния
		/// </summary>
		public EmptyResult SaveFieldNastr(CommandArguments args, CancellationToken cancellationToken = new CancellationToken())
		{
			// Arguments are [0] the templates table, [1] the schema collection and [2] an int
			// link. Columns come from the "FIELDS_NASTR" schema, the name LoadOutcome gives the
			// fourth ACC_STATE result set.
			var templates = (DataTable)args[0];
			var dataSchema = (TableSchemaCollection)args[1];
			var linkOtbor = (int)args[2];

			var sp = "dbo.X_SAVE_ACC_STATE_FIELDS_NASTR";
			var tempTableName = "#cACC_STATE_NASTR";
			var fieldsDb = "";
			var defaultFieldsName = new string[dataSchema["FIELDS_NASTR"].ToList().Count];
			var defaultFields = dataSchema["FIELDS_NASTR"].ToList();
			for (var i = 0; i < defaultFields.Count; i++)
			{
				defaultFieldsName[i] = defaultFields[i].ColumnName;
				fieldsDb += defaultFields[i].ColumnName + ",";
			}
			// Throws if the FIELDS_NASTR schema has no columns, as in the other save methods.
			fieldsDb = fieldsDb.Substring(0, fieldsDb.Length - 1);
			var visiableFieldsDictionary = new StringObjDictionary();
			foreach (var dbFieldName in defaultFieldsName)
			{
				visiableFieldsDictionary.Add(dbFieldName, dbFieldName);
			}


			var tempColumns = DocumentEditExtender.CreateTempColumns(dataSchema, args.DataSourceType, visiableFieldsDictionary,
				templates, "", 1);

			// The temp table, the inserts and the procedure call share this connection, for the
			// same session-scope reason as in SaveUserRecord.
			using (var dbConnection = GetDbAccess(args).GetOpenConnection(args))
			{
				tempTableName = Utilities.CreateTempTable(GetDbAccess(args), tempTableName, args, dbConnection, tempColumns.ToArray());
				List<string[]> values = GetValues(args, templates, fieldsDb);
				Utilities.InsertValues(
					GetDbAccess(args), tempTableName, args, dbConnection, tempColumns.ToArray(), values);
				GetDbAccess(args).ExecuteNonQuery(args, dbConnection, CommandType.StoredProcedure, sp,
												  GetDbAccess(args).CreateParameter(args, "iLinkOtbor", linkOtbor));
			}
			return new EmptyResult();
		}
		#endregion
		/// <summary>
		/// Turns each row of the table into one string array through AdapterUtils.BuildRowValues,
		/// using the comma-separated column list and keeping row order. An empty table gives an
		/// empty list.
		/// </summary>
		private static List<string[]> GetValues(CommandArguments arguments, DataTable table, string columnsNames)
		{
			var values = new List<string[]>();
			foreach (DataRow dr in table.Rows)
			{
				var row = AdapterUtils.BuildRowValues(arguments, table, columnsNames, dr);
				values.Add(row.ToArray());
			}
			return values;
		}
	}
}
