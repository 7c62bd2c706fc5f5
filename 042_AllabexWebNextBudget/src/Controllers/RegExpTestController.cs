/*
 * Runs submitted test strings through a Parser built from template and primitive tables and merges
 * the parse results into one table for the response. Parsing happens locally in the controller.
 * Loading and saving go to a DataPrimitivesAdapter, and template checking loads the primitives
 * dictionary through a separate DocumentListAdapter proxy. The private helpers all write to the
 * shared m_resultTable field, so ParseTemplate must create that table before calling them.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Budget.DataPrimitivesParser;
using Allabex.Budget.DomainObjects.Adapters;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Adapters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Utils;
using Allabex.Core.WebNext.Controllers;
using Allabex.Core.WebNext.Controllers.Core;
using Microsoft.AspNetCore.Mvc;
using Allabex.WebNext.Budget.Controllers.Attrs;
using Allabex.WebNext.Budget.Controllers.Dto;

namespace Allabex.WebNext.Budget.Controllers;

/// <summary>
/// Test scripts about regular expressions
/// </summary>
[Subsys("ocpb")]
public class RegExpTestController: BaseAdapterController<DataPrimitivesAdapter> {

    /// <summary>
    /// Accumulates ParseTemplate output across all test strings; the helpers below dereference it
    /// with the null-forgiving operator.
    /// </summary>
    DataTable? m_resultTable = null;

    /// <summary>
    /// Used only by CheckTemplate to load the primitives dictionary.
    /// </summary>
    readonly IProxy<DocumentListAdapter> _documentListProxy;

    public RegExpTestController(AdapterControllerDeps<DataPrimitivesAdapter> deps, IProxy<DocumentListAdapter> documentListProxy) : base(deps) {
        _documentListProxy = documentListProxy;
    }

    Parser CreateParser(DataTable templates, DataTable primitives) {
        return new Parser(templates, primitives, false);
    }

    DataTable CreateResultTable() {
        var res = new DataTable();
        res.Columns.Add("Template");
        return res;
    }

    /// <summary>
    /// Marks a test string the parser could not match: the row carries only a fixed message in
    /// Template, and every other column stays null.
    /// </summary>
    void AddResultTableEmptyRow() {
        var dr = m_resultTable!.NewRow();
        dr["Template"] = "Не найден шаблон";
        m_resultTable.Rows.Add(dr);
    }

    void AddResultTableParsedRows(DataRowCollection rows) {
        foreach (DataRow drSource in rows) {
            var dr = m_resultTable!.NewRow();
            MacroUtils.CopyRow(drSource, dr);
            m_resultTable.Rows.Add(dr);
        }
    }

    /// <summary>
    /// Builds a union of column names across the test strings. For example, if one string yields
    /// A,B and the next yields B,C, the table becomes Template,A,B,C. Earlier rows then hold null
    /// in C.
    /// </summary>
    void AddResultTableColumns(DataColumnCollection columns) {
        foreach (DataColumn col in columns) {
            if (m_resultTable!.Columns.IndexOf(col.ColumnName) < 0)
                m_resultTable.Columns.Add(col.ColumnName);
        }
    }

    [HttpPost(nameof(LoadOutcome))]
    public async Task<ActionResult<DocumentEditOutcome>> LoadOutcome(CancellationToken cancellationToken) {
        // Passes a null identifier, leaving the choice of what to load to the adapter.
        var outcome = await AdapterProxy.ExecuteAsync(a => a.LoadOutcomeAsync(null, cancellationToken), cancellationToken);
        return ActionResult(outcome);
    }

    [HttpPost(nameof(SaveOrders))]
    public async Task<ActionResult<SaveResult>> SaveOrders([FromBody] RegExpTestOrdersRequestDto requestDto, CancellationToken cancellationToken) {
        if (!ModelState.IsValid) return ModelStateError();
        var result = await AdapterProxy.ExecuteAsync(a => a.SaveOrdersAsync(requestDto.templatesData, cancellationToken), cancellationToken);
        return result;
    }

    [HttpPost(nameof(ParseTemplate))]
    public ActionResult ParseTemplate([FromBody] RegExpRequestDto requestDto) {
        if (!ModelState.IsValid) return ModelStateError();
        var outcome = requestDto.outcome;
        var arTestStrings = requestDto.testStrings;
        // The outcome must hold at least two tables: templates first, primitives second.
        var parser = CreateParser(outcome.Data.Tables[0], outcome.Data.Tables[1]);
        // Recreated on every call so that rows from a previous request never leak into this
        // response.
        m_resultTable = CreateResultTable();
        foreach (string str in arTestStrings) {
            DataTable? dt = parser.ParseAndReturnDataTable(str);
            if (dt is not null) {
                AddResultTableColumns(dt.Columns);
                AddResultTableParsedRows(dt.Rows);
            }
            else
                AddResultTableEmptyRow();
        }
        return ActionResult(new { Table = m_resultTable });
    }

    [HttpPost(nameof(CheckTemplate))]
    public async Task<ActionResult<ParserCheckTemplateResult>> CheckTemplate(string name, string value, string objCode, CancellationToken cancellationToken) {
        if (!ModelState.IsValid) return ModelStateError();
        var identifier = new DictionaryIdentifier { ObjectCode = "DICTIONARY_REGEXP_PRIMITIVES" };
        var outc = await _documentListProxy.ExecuteAsync(a => a.LoadOutcomeAsync(identifier, cancellationToken), cancellationToken);
        // For the templates dictionary an empty string goes in place of the name; for any other
        // object code the given name is passed unchanged.
        var parserCheckTemplateResult = Parser.CheckTemplate(value, outc.Data.Tables[0], objCode == "DICTIONARY_REGEXP_TEMPLATES" ? "" : name);
        return parserCheckTemplateResult;
    }

}
