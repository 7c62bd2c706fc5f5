/*
 * Handles request (заявка) commands: saving request attributes through a temporary table and a
 * stored procedure, changing and checking request state, marking a request as sent, copying a
 * request, and reading lists, images and info. Each public handler reads positional values from
 * CommandArguments, checks them, then runs a stored procedure or an inline SQL script. Both save
 * handlers lead to SaveComeInvernal, which fills a save_attr temporary table from the first
 * DataTable of a DataSet, calls dbo.r_come_doc_save and then drops that table on the same client.
 * Some handlers return caught exceptions inside their result; others let them propagate.
 */
namespace Allabex.SMU.DomainObjects.Adapters.List.Smev
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Allabex.Core.Data;
    using Allabex.SMU.DomainObjects.Data;
    using Allabex.SMU.DomainObjects.Extensions;
    using Allabex.SMU.Utils.Extensions;
    using Allabex.SMU.Utils.Utils;

    /// <summary>
    /// Обработка заявок СМУ
    /// </summary>
    public class ComeAdapter : CommandAdapter<ComeAdapter>
    {
        /// <summary>
        /// Сохранение заявки без создания связанных документов по дату data_export
        /// </summary>
        /// <param name="arguments">Параметры</param>
        public BaseResult SaveComeWithoutTable(CommandArguments arguments)
        {
            // Any exception, whether from argument reading, the script build or the database, is
            // caught below and returned inside the BaseResult, so the caller gets no throw.
            try
            {
                // Arguments are positional: 0 is the request link, 1 the attribute type, 2 its
                // name, 3 its data.
                var link = arguments.GetArgument<int>(0);
                var type = arguments.GetArgument<string>(1);
                var name = arguments.GetArgument<string>(2);
                var data = arguments.GetArgument<string>(3);

                // A new (unsaved) link or any missing string rejects the call. The error is
                // returned, not thrown, and nothing reaches the database.
                if (DataUtils.IsNewLink(link)
                   || type.IsNullOrDBNullOrEmpty()
                   || name.IsNullOrDBNullOrEmpty()
                   || data.IsNullOrDBNullOrEmpty())
                {
                    // This returns the same message as SaveCome, so the error text does not show
                    // which of the two handlers rejected the input.
                    return new BaseResult(new Exception("Сохранение заявки. Неправильный формат входных данных."));
                }

                // The three strings are wrapped in a one-row DataSet, so this path shares the
                // temp-table script with SaveCome. The column names are lower case, but
                // DataColumnCollection.Contains and the DataRow string indexer look names up
                // case-insensitively. That lets GetTempTableScript still find TYPE, NAME and DATA.
                var dataSet = GetSaveDataSet(type, name, data);
                SaveComeInvernal(arguments, link, dataSet);
                return BaseResult.Empty;
            }
            catch (Exception e)
            {
                return new BaseResult(e);
            }
        }

        /// <summary>
        /// Сохранение заявки по дату data_export
        /// </summary>
        /// <param name="arguments">Параметры</param>
        public BaseResult SaveCome(CommandArguments arguments)
        {
            // Exceptions are turned into a BaseResult error here, the same way as in
            // SaveComeWithoutTable.
            try
            {
                var link = arguments.GetArgument<int>(0);
                // Argument 1 is a ready DataSet. Its first table must have TYPE, NAME and DATA
                // columns and may have LINK; GetTempTableScript checks this and throws otherwise.
                var dataSet = arguments.GetArgument<DataSet>(1);

                if (DataUtils.IsNewLink(link)
                   || dataSet == null)
                {
                    return new BaseResult(new Exception("Сохранение заявки. Неправильный формат входных данных."));
                }

                SaveComeInvernal(arguments, link, dataSet);
                return BaseResult.Empty;
            }
            catch (Exception e)
            {
                return new BaseResult(e);
            }
        }

        /// <summary>
        /// Сохранение заявки по дату data_export
        /// </summary>
        /// <param name="arguments">Параметры</param>
        private static void SaveComeInvernal(CommandArguments arguments, int link, DataSet data)
        {
            // The create, fill, procedure call and drop all run on this one client, so the
            // temporary table lives in the same session as the procedure call. If any step throws,
            // the later steps are skipped and the exception goes to the caller.
            using (var client = arguments.GetDbClient())
            {
                // The returned script drops and re-creates save_attr and inserts every row in a
                // single batch.
                var script = GetTempTableScript(client, data);
                client.ExecuteNonQueryText(script);

                // The parameter is added only after the script has run, so the text batch is
                // executed without it.
                client.AddParameter("linkCome", link);
                client.ExecuteNonQuerySp("dbo.r_come_doc_save");

                client.ExecuteNonQueryText(GetDropTempTableScript(client));
            }
        }

        /// <summary>
        /// Получение скрипта создания временной таблицы
        /// </summary>
        /// <param name="client">Клиент БД</param>
        /// <param name="data">Данные</param>
        /// <returns>Скрипт</returns>
        private static string GetTempTableScript(KsDbClient client, DataSet data)
        {
            // The DataSet must have at least one table, and the first table must have the three
            // required columns. Only the first table is read; any other tables are ignored.
            if (data == null
               || data.Tables.Count == 0
               || !data.Tables[0].Columns.Contains("TYPE")
               || !data.Tables[0].Columns.Contains("NAME")
               || !data.Tables[0].Columns.Contains("DATA"))
            {
                throw new Exception("Неверный формат входных данных.");
            }

            // When the first table has a LINK column, an extra int column is added to the
            // temporary table and filled per row. Without it, the table has only name, data and
            // type.
            var containsLink = data.Tables[0].Columns.Contains("LINK");

            var script = new StringBuilder();

            // If there is no link, the empty string passed in its column slot is handed to the
            // generator as is.
            script.AppendLine(client.SQLScriptGen.DropAndCreateTempTableScript(
                   "save_attr",
                    containsLink ? "[link] int" : string.Empty,
                    "[name] varchar(254)",
                    "[data] text",
                    "[type] varchar(30)"));

            // The physical temporary table name comes from the generator, so the insert targets
            // the same table that was just created.
            var tableName = client.SQLScriptGen.GetTempTableName("save_attr");
            var columns = containsLink ? "[link]," : string.Empty;

            // The insert is followed by one SELECT per row; the SELECTs are joined with the
            // generator's UNION_ALL separator below.
            script.AppendLine(string.Format(
                "insert into {0} ({1}[name],[data],[type])",
                tableName, columns));

            // Each row becomes a literal SELECT. For example, LINK=5, NAME="O'Neil", TYPE="str"
            // becomes select 5,'O''Neil',<data>,'str'. NAME and TYPE are quoted here after their
            // quotes are doubled, while DATA is rendered by GetSQLValue without added quotes.
            var values =
                from DataRow row in data.Tables[0].Rows
                select containsLink
                    ? string.Format(
                        "select {0},'{1}',{2},'{3}'",
                        GetSqlIntValue(row["LINK"]), EscapeSqlString(row["NAME"]), row["DATA"].GetSQLValue(), EscapeSqlString(row["TYPE"]))
                    : string.Format(
                        "select '{0}',{1},'{2}'",
                        EscapeSqlString(row["NAME"]), row["DATA"].GetSQLValue(), EscapeSqlString(row["TYPE"]));

            // All row SELECTs go into one statement, so the whole table is inserted in one pass.
            script.AppendLine(values.Join(SQLScriptGen.UNION_ALL));
            return script.ToString();
        }

        /// <summary>
        /// Экранирование значения для строкового литерала SQL
        /// </summary>
        /// <param name="value">Значение</param>
        /// <returns>Экранированная строка</returns>
        private static string EscapeSqlString(object value)
        {
            // Single quotes are doubled so the value can sit inside a '...' literal; for example,
            // ab'c becomes ab''c. Null becomes an empty string, but DBNull goes through ToString,
            // which also gives an empty string.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Получение целочисленного значения для SQL
        /// </summary>
        /// <param name="value">Значение</param>
        /// <returns>Целое число или null</returns>
        private static string GetSqlIntValue(object value)
        {
            // Null or DBNull gives the bare SQL null. Any other value goes through Convert.ToInt32
            // with the invariant culture, so "42" and 42L both give 42, while non-numeric text
            // throws a FormatException.
            return value == null || value == DBNull.Value
                ? "null"
                : Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Получение сета для сохранения десериализованного ответа на запрос
        /// </summary>
        /// <param name="type">Тип</param>
        /// <param name="name">Название</param>
        /// <param name="data">Данные</param>
        /// <returns></returns>
        private static DataSet GetSaveDataSet(string type, string name, string data)
        {
            // This builds an unnamed DataSet with one table of three string columns and exactly
            // one row, in the order type, name, data.
            var dataSet = new DataSet();
            var dataTable = new DataTable();
            dataTable.Columns.Add("type", typeof(string));
            dataTable.Columns.Add("name", typeof(string));
            dataTable.Columns.Add("data", typeof(string));

            dataSet.Tables.Add(dataTable);
            dataTable.Rows.Add(new object[]
                {
                    type, name, data
                });
            return dataSet;
        }

        /// <summary>
        /// Получение скрипта удаления временной таблицы
        /// </summary>
        /// <param name="client">Клиент БД</param>
        /// <returns>Скрипт</returns>
        private static string GetDropTempTableScript(KsDbClient client)
        {
            // The same save_attr name is used by GetTempTableScript, so this drops the table that
            // script created.
            return client.SQLScriptGen.DropTempTableScript("save_attr");
        }

        /// <summary>
        /// Проверка наличия документов у заявки
        /// </summary>
        /// <param name="arguments">Параметры</param>
        /// <returns>Результат проверки</returns>
        public CheckResult CheckComeDocsExists(CommandArguments arguments)
        {
            // Unlike the save handlers, this one throws on bad input instead of returning an error
            // result.
            var linkCome = arguments.GetArgument<int>(0);
            if (linkCome.IsNewLink())
            {
                throw new ArgumentException("Проверка наличия документов у заявки. Неправильный формат входных данных.");
            }

            string linkComeParameter;
            // The link is passed as a database parameter; only the parameter's placeholder name is
            // written into the script text.
            var linkComeDbParameter = arguments.CreateParameter("linkCome", linkCome, out linkComeParameter);

            // The script returns 1 when at least one r_come_doc row has link_up equal to the
            // request, and 0 otherwise.
            var script = string.Format(
                    "if exists(select * from dbo.r_come_doc where link_up = {0}) select 1 else select 0",
                    linkComeParameter);

            var count = arguments.ExecuteScalarText(script, linkComeDbParameter).To<int>();

            // The int is handed back as the CheckResult return value.
            return count;
        }

        /// <summary>
        /// Отклонение заявки
        /// </summary>
        /// <param name="arguments">Параметры</param>
        public EmptyResult RejectCome(CommandArguments arguments)
        {
            var link = arguments.GetArgument<int>(0);
            if (link.IsNewLink())
            {
                throw new Exception("Отклонение заявки. Неправильный формат входных данных.");
            }

            // Rejection only writes the fixed state name "Отклонена" through SetComeState; no
            // other data is changed here.
            SetComeState(arguments, link, "Отклонена");
            return EmptyResult.Result;
        }

        /// <summary>
        /// Подтверждение заявки и закрытие движения после создания всех документов
        /// </summary>
        /// <param name="arguments">Параметры</param>
        public EmptyResult CompleteCome(CommandArguments arguments)
        {
            var linkCome = arguments.GetArgument<int>(0);
            if (linkCome.IsNewLink())
            {
                throw new ArgumentException("Закрытие заявки. Неправильный формат входных данных.");
            }

            using (var client = arguments.GetDbClient())
            {
                // The parameter name here is "LinkCome", while the save path uses "linkCome".
                client.AddParameter("LinkCome", linkCome);
                client.ExecuteNonQuerySp("dbo.r_come_complete");
                // After dbo.r_come_complete, save_attr is dropped on this client. This is the same
                // drop script SaveComeInvernal uses.
                client.ExecuteNonQueryText(GetDropTempTableScript(client));
            }

            return EmptyResult.Result;
        }

        /// <summary>
        /// Восстановление заявки из отклоненной
        /// </summary>
        /// <param name="arguments">Параметры</param>
        public EmptyResult RestoreCome(CommandArguments arguments)
        {
            var linkCome = arguments.GetArgument<int>(0);
            if (linkCome.IsNewLink())
            {
                throw new ArgumentException("Восстановление заявки. Неправильный формат входных данных.");
            }

            // Restoring sets the state back to "В обработке", the same state name that
            // ComeIsSended inserts and GetSendComeLinks filters on.
            SetComeState(arguments, linkCome, "В обработке");
            return EmptyResult.Result;
        }

        /// <summary>
        /// Установка значения движения
        /// </summary>
        /// <param name="arguments">Параметры</param>
        public EmptyResult SetComeState(CommandArguments arguments)
        {
            var linkCome = arguments.GetArgument<int>(0);
            // Argument 1 is a free-form state name. It is only checked for being non-empty;
            // dbo.set_come_state decides what the name means.
            var stateField = arguments.GetArgument<string>(1);

            if (linkCome.IsNewLink()
                || stateField.IsNullOrDBNullOrEmpty())
            {
                throw new ArgumentException("Изменение статуса заявки. Неправильный формат входных данных.");
            }

            SetComeState(arguments, linkCome, stateField);
            return EmptyResult.Result;
        }

        /// <summary>
        /// Установка значения движения
        /// </summary>
        /// <param name="arguments">Параметры</param>
        /// <param name="link">Идентификатор заявки</param>
        /// <param name="state">Приватный статус</param>
        public static void SetComeState(CommandArguments arguments, int link, string state)
        {
            // This overload opens and disposes its own client. Callers that already hold a client
            // use the KsDbClient overload instead.
            using (var client = arguments.GetDbClient())
            {
                SetComeState(client, link, state);
            }
        }

        /// <summary>
        /// Установка значения движения
        /// </summary>
        /// <param name="client">Клиент БД</param>
        /// <param name="link">Идентификатор заявки</param>
        /// <param name="state">Приватный статус</param>
        public static void SetComeState(KsDbClient client, int link, string state)
        {
            // Parameters are cleared before the call so leftovers on a shared client do not reach
            // the procedure. They are cleared again afterward so comeLink and state do not leak
            // into the caller's next command.
            client.ClearParameters();
            client.AddParameter("comeLink", link);
            client.AddParameter("state", state);
            client.ExecuteNonQuerySp("dbo.set_come_state");
            client.ClearParameters();
        }

        /// <summary>
        /// Проверка возможности старта монитора
        /// </summary>
        /// <param name="arguments">Параметры</param>
        public CheckResult CheckCanStartComeMonitor(CommandArguments arguments)
        {
            try
            {
                // The scalar goes through object and To<int>. The resulting int becomes the
                // CheckResult value.
                return (arguments.ExecuteScalarSp("dbo.CanStartComeMonitor") as object).To<int>();
            }
            catch (Exception e)
            {
                // The exception is returned as the CheckResult rather than thrown.
                return e;
            }
        }

        /// <summary>
        /// Runs dbo.new_comes_list and returns its DataSet as a DataResult. A failure comes back as
        /// a DataResult holding the exception.
        /// </summary>
        public DataResult NewComeList(CommandArguments arguments)
        {
            try
            {
                return arguments.ExecuteDataSetSp("dbo.new_comes_list", 1);
            }
            catch (Exception e)
            {
                return new DataResult(e);
            }
        }

        /// <summary>
        /// Returns the ids of requests whose dictionary entry is the MSU_EXTRACT_SUBJECT adapter
        /// type and that have at least one r_state record of type "В обработке". Failures are
        /// returned inside the DataResult.
        /// </summary>
        public DataResult GetSendComeLinks(CommandArguments arguments)
        {
            try
            {
                var script =
                    @"
select come
from dbo.r_come_dict
where (come_dict = (select link from dbo.MsuAdapterType where code = 'MSU_EXTRACT_SUBJECT'))
  and (come in (select come from dbo.r_state where req_typ = (select link from dbo.r_type where name = 'В обработке')))";

                return arguments.ExecuteDataSetText(script, 1);
            }
            catch (Exception e)
            {
                return new DataResult(e);
            }
        }

        /// <summary>
        /// Marks a request as sent. It stores the given number, adds a "В обработке" state record,
        /// and stores the reference id as the REFERENCE_ORIGIN_REQUEST_ID attribute.
        /// </summary>
        public EmptyResult ComeIsSended(CommandArguments arguments)
        {
            var link = arguments.GetArgument<int>(0);
            var num = arguments.GetArgument<string>(1);
            var refId = arguments.GetArgument<string>(2);

            // The link is compared with 0 here rather than with IsNewLink. refId is not checked
            // and may be empty.
            if (link == 0 ||
                num.IsNullOrDBNullOrEmpty())
            {
                throw new Exception("Неверный набор входных параметров");
            }

            string linkParameter;
            // All three values are sent as parameters; only their placeholder names go into the
            // script.
            var linkDbParameter = arguments.CreateParameter("Link", link, out linkParameter);
            string numParameter;
            var numDbParameter = arguments.CreateParameter("Num", num, out numParameter);
            string refIdParameter;
            var refIdDbParameter = arguments.CreateParameter("RefId", refId, out refIdParameter);

            // With xact_abort on, an error in any statement rolls back the whole transaction. So
            // the number, the new state row and the reference attribute are saved together or not
            // at all. The attribute is updated if a row for this object already exists and
            // inserted otherwise, so a request keeps at most one such row added here.
            var script =
                $@"
set xact_abort on

begin transaction

update dbo.r_come
set num = {numParameter}
where link = {linkParameter}

insert into dbo.r_state (come, req_typ, date)
select
    come = {linkParameter},
    req_typ = (select link from dbo.r_type where name = 'В обработке'),
    date = getdate()

declare @REFERENCE_ORIGIN_REQUEST_ID int
set @REFERENCE_ORIGIN_REQUEST_ID = dbo.obj_id('REFERENCE_ORIGIN_REQUEST_ID')

if exists(select * from dbo.r_come_add where (link_up = {linkParameter}) and (object = @REFERENCE_ORIGIN_REQUEST_ID))
begin
    update dbo.r_come_add
    set value = {refIdParameter}
    where (link_up = {linkParameter})
      and (object = @REFERENCE_ORIGIN_REQUEST_ID)
end
    else
begin
    insert into dbo.r_come_add (link_up, value, object)
    select {linkParameter}, {refIdParameter}, @REFERENCE_ORIGIN_REQUEST_ID
end

commit transaction
";
            arguments.ExecuteNonQueryText(script, linkDbParameter, numDbParameter, refIdDbParameter);

            return EmptyResult.Result;
        }

        /// <summary>
        /// Копирование завки при продлении
        /// </summary>
        public ObjectResult<int> ComeCopy(CommandArguments arguments)
        {
            // Argument 0 is the link of the request to copy. Only 0 is rejected.
            var link = arguments.GetArgument<int>(0);
            if (link == 0)
            {
                throw new Exception("Неверный набор входных параметров");
            }

            using (var dbClient = arguments.GetDbClient())
            {
                dbClient.AddParameter("Link", link);

                // NewLink is an output Int32 parameter. dbo.MsuComeCopy fills it with the link of
                // the created copy.
                var outLink = dbClient.AddParameter("NewLink", DBNull.Value, ParameterDirection.Output, System.Data.DbType.Int32);

                dbClient.ExecuteNonQuerySp("dbo.MsuComeCopy");

                // The output value is read only after the procedure has run, and is unboxed
                // straight to int.
                return (int)outLink.Value;
            }
        }

        /// <summary>
        /// Calls dbo.NextState for the request and returns its scalar as a string.
        /// </summary>
        public ObjectResult<string> NextState(CommandArguments arguments)
        {
            var linkCome = arguments.GetArgument<int>(0);

            var linkComeDbParameter = arguments.CreateParameter("linkCome", linkCome);

            var result = arguments.ExecuteScalarSp("dbo.NextState", linkComeDbParameter).ToString();

            return result;
        }
        /// <summary>
        /// This mirrors NextState but calls dbo.ReturnPreState; the scalar is returned as a string.
        /// </summary>
        public ObjectResult<string> ReturnPreState(CommandArguments arguments)
        {
            var linkCome = arguments.GetArgument<int>(0);

            var linkComeDbParameter = arguments.CreateParameter("linkCome", linkCome);

            var result = arguments.ExecuteScalarSp("dbo.ReturnPreState", linkComeDbParameter).ToString();

            return result;
        }

        /// <summary>
        /// Reads the request link from argument 0 and passes it to the static overload.
        /// </summary>
        public DataResult GetComeImages(CommandArguments arguments)
        {
            var linkCome = arguments.GetArgument<int>(0);

            return (DataResult)GetComeImages(arguments, linkCome);
        }

        /// <summary>
        /// This static overload takes the link directly, so code that already has a link can list
        /// images without building positional arguments.
        /// </summary>
        public static DataSet GetComeImages(CommandArguments arguments, int linkCome)
        {
            var linkComeDbParameter = arguments.CreateParameter("linkCome", linkCome);

            return arguments.ExecuteDataSetSp("dbo.ComeImagesList", 0, linkComeDbParameter);
        }

        /// <summary>
        /// Получение информации о заявке по идентификатору сообщения СМЭВ
        /// </summary>
        /// <param name="arguments">Параметры</param>
        public ComeInfo GetComeInfo(CommandArguments arguments)
        {
            // Argument 0 is the message id; dbo.GetComeInfo maps it to a request.
            var messageId = arguments.GetArgument<string>(0);
            var messageIdDbParameter = arguments.CreateParameter("messageId", messageId);
            var ds = arguments.ExecuteDataSetSp("dbo.GetComeInfo", 0, messageIdDbParameter);
            // A missing DataSet, no tables or an empty first table all give null instead of an
            // error.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            // Only the first row of the first table is used; extra rows are ignored.
            var linkCome = DataSetUtils.GetCellValue(ds, 0, 0, "LINK").To<int>();
            var objCode = DataSetUtils.GetCellValue(ds, 0, 0, "ENTITY_ID").ToString();
            // A new link or an empty ENTITY_ID also gives null, so a non-null result always has a
            // saved link and a non-empty object code.
            if (linkCome.IsNewLink() || string.IsNullOrEmpty(objCode))
            {
                return null;
            }

            return new ComeInfo(linkCome, messageId, objCode);
        }

        /// <summary>
        /// Информация о заявке
        /// </summary>
        [Serializable]
        public class ComeInfo
        {
            /// <summary>
            /// Идентификатор заявки
            /// </summary>
            public int Link { get; }

            /// <summary>
            /// Идентификатор сообщения
            /// </summary>
            public string MessageId { get; }

            /// <summary>
            /// Код связанного объекта
            /// </summary>
            public string ObjCode { get; }

            /// <summary>
            /// Конструктор по умолчанию. Необходим для сериализации.
            /// </summary>
            public ComeInfo()
            {
            }

            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="link">Идентификатор заявки</param>
            /// <param name="messageId">Идентификатор сообщения</param>
            /// <param name="objCode">Код связанного объекта</param>
            public ComeInfo(int link, string messageId, string objCode)
            {
                // The three values are set only through this constructor. After the parameterless
                // constructor, Link stays 0 and MessageId and ObjCode stay null.
                Link = link;
                MessageId = messageId;
                ObjCode = objCode;
            }
        }
    }
}
