/*
 * Runs ad hoc SQL against a server named in each request. Every action first calls
 * ChangeConnection on the shared SqlQueryManagerInnerModel with the server, login, password and
 * type from the request, then queries through it, so the switch must happen before any query.
 * Results come back in one of two forms. One is a DTO holding tables, messages and counts for
 * display. The other is a text file written to a temp folder, which is deleted after it is sent.
 */
using System.Data;
using Allabex.WebNext.Core;
using FileActionResult = Allabex.Core.WebNext.Models.FileActionResult;
using Allabex.WebNext.DbAdmin.Dto;
using Allabex.WebNext.DbAdmin.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;


namespace Allabex.WebNext.DbAdmin.Controllers
{
	public class SqlQueryManagerController : BaseSqlAdminController
	{
		private readonly SqlQueryManagerInnerModel m_sqlQueryManagerInnerModel;

		/// <summary>
		/// Upper bound on the rows sent per table in the grid form of ExecuteQuery. Larger tables
		/// are cut to this many rows, while their reported row count stays the full count.
		/// </summary>
		private const int MAX_ROWS_TO_RETURN = 100_000;

		public SqlQueryManagerController(SqlQueryManagerInnerModel sqlQueryManagerInnerModel
			, SqlAdminDataSourceStorage sqlAdminDataSourceStorage, ILoggerFactory loggerFactory,
            IUserSessionAccessor userSessionAccessor) : base(sqlAdminDataSourceStorage, loggerFactory, userSessionAccessor)
		{
			m_sqlQueryManagerInnerModel = sqlQueryManagerInnerModel;
            
		}

		public async Task<GetDbListDto> GetDbList([FromBody] AuthRequestDto requestDto)
		{
			// The connection switch sits outside the try block, so its failures propagate instead
			// of becoming an error response.
			await m_sqlQueryManagerInnerModel.ChangeConnection(requestDto.dbServer, requestDto.dbLogin, requestDto.dbPassword, requestDto.dbType);

            try
			{
				var dbList = await m_sqlQueryManagerInnerModel.GetDbList();

				// Each database name becomes one DbListItem. An empty list still gives a success
				// response, just with no items.
				var dbObjDictionary = dbList.ConvertAll(dbName => new DbListItem() { name = dbName});
                return ProxyStoreResponse<List<DbListItem>, ErrorInfo, GetDbListDto>.CreateSuccessResponse(dbObjDictionary);
			}
			catch(Exception ex)
			{
				var error = await CreateAndLogError(ex, "Ошибка выполнения операции", "");
				return ProxyStoreResponse<List<DbListItem>, ErrorInfo, GetDbListDto>.CreateErrorResponse(error);
            }
        }

       

		public async Task<GetDboTablesSchemaDto> GetDboTablesSchema([FromBody] AuthRequestDto requestDto, CancellationToken cancellationToken)
		{
			await m_sqlQueryManagerInnerModel.ChangeConnection(requestDto.dbServer, requestDto.dbLogin, requestDto.dbPassword, requestDto.dbType, cancellationToken);
            var schema = await m_sqlQueryManagerInnerModel.GetDboTablesSchema(requestDto.dbName, cancellationToken);

			return new GetDboTablesSchemaDto() { schema = schema };
		}

		public async Task<ExecuteQueryDto> ExecuteQuery([FromBody] SqlManagerExecuteRequestDto requestDto, CancellationToken cancellationToken)
		{
			await m_sqlQueryManagerInnerModel.ChangeConnection(requestDto.dbServer, requestDto.dbLogin, requestDto.dbPassword, requestDto.dbType, cancellationToken);
            var executionResult = await m_sqlQueryManagerInnerModel.SqlQueryExecuteAsync(requestDto.sqlQuery, requestDto.dbName, cancellationToken);
			// Each console output entry becomes one message, with its two parts joined by a
			// newline.
			var messages = executionResult.ConsoleOutput.ConvertAll(tuple => tuple.Item1 + "\n" + tuple.Item2);
			// Total rows across all result tables; for example, tables of 3 and 5 rows give 8.
			var rowsCount = executionResult.DataSet.Tables.Cast<DataTable>().Sum(table => table.Rows.Count);

			var result = new ExecuteQueryDto()
			{
				hasError = executionResult.ErrorExecute,
				messages = messages,
				executionTime = executionResult.ExecutionTime,
				tablesCount = executionResult.DataSet.Tables.Count,
				rowsCount = rowsCount,
				tables = new List<TableInfo>()
			};

			foreach (DataTable table in executionResult.DataSet.Tables)
			{
				// In text form each table becomes its cell strings, with < and > replaced by HTML
				// entities so angle brackets in the data show as literal characters.
				if (requestDto.asText)
				{
					var text = DataUtilities.GetCellStrings(table, true).Select(str => str.Replace("<", "&lt;").Replace(">", "&gt;")).ToArray();
					result.tables.Add(new TableInfo()
					{
						rowsCount = table.Rows.Count,
						text = text,
					});
				}
				else
				{
					List<Column> columns = table.Columns.Cast<DataColumn>().Select(column => new Column()
					{
						name = column.ColumnName,
						type = column.DataType.Name
					}).ToList();
					result.tables.Add(new TableInfo()
                    {
                        rowsCount = table.Rows.Count,
                        columns = columns,
                        table = table.Rows.Count > MAX_ROWS_TO_RETURN ? table.Select().Take(MAX_ROWS_TO_RETURN).CopyToDataTable() : table
					});
                }
			}

			return result;
		}
		public async Task<IActionResult> ExecuteQueryAndSaveToFile([FromBody] SqlManagerExecuteRequestDto requestDto, CancellationToken cancellationToken)
		{
            await m_sqlQueryManagerInnerModel.ChangeConnection(requestDto.dbServer, requestDto.dbLogin, requestDto.dbPassword, requestDto.dbType, cancellationToken);
            var executionResult = await m_sqlQueryManagerInnerModel.SqlQueryExecuteAsync(requestDto.sqlQuery, requestDto.dbName, cancellationToken);

            var sw = new StringWriter();
            // Writes the cell strings of every table in the data set, in order, into one text
            // buffer with no separators added between them.
            foreach (var str in DataUtilities.GetCellStrings(executionResult.DataSet, true))
            {
                await sw.WriteAsync(str);
            }

            // Backslashes become forward slashes so the folder path uses one separator style.
            var tempFolder = $"{Allabex.Core.WebNext.Models.PathProvider.PhysicalPath}/temp/DbAdmin/SqlQueryEdit/".Replace(@"\", "/");
            if (!Directory.Exists(tempFolder))
            {
	            Directory.CreateDirectory(tempFolder);
            }

            var tempRoot = Path.GetFullPath(tempFolder);
            // The file is named after the requested database name, which comes from the client, with a
            // unique suffix, so exports of one database at the same time do not share a file.
            string fullPath = Path.GetFullPath(Path.Combine(tempFolder, requestDto.dbName) + "." + Guid.NewGuid().ToString("N"));
            // The resolved path must stay under the temp folder. A dbName whose relative segments
            // lead elsewhere is refused with 400 before anything is written.
            if (!fullPath.StartsWith(tempRoot, StringComparison.Ordinal))
            {
	            return BadRequest();
            }
            // The text is saved in the windows-1251 code page.
            await System.IO.File.WriteAllTextAsync(fullPath, sw.ToString(), Encoding.GetEncoding("windows-1251"), cancellationToken);

            // The client gets only the file-name part of dbName, without the unique suffix. The
            // temporary file is removed once the transfer finishes.
            return new FileActionResult(fullPath, Path.GetFileName(requestDto.dbName), "application/octet-stream", Logger){ DeleteFileAfterTransfer = true };

        }

    }
}
