/*
 * Bundles checked rows as a DataTable, along with value rows and links. CloseCode is not set by
 * the constructor.
 */
using System.Collections.Generic;
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.Data.DataSchema;

namespace Allabex.WebNext.Core.Models.List
{
  public class ListCheckedDto
  {
    public DataTable CheckedTable { get; set; }
    public List<string[]> Values { get; set; }
    public List<string> Links { get; set; }
    public string CloseCode { get; set; }

    public ListCheckedDto(SchemableRelationalOutcome? documentOutcome, List<string[]> values, List<string> links)
    {
      // A null outcome leaves CheckedTable null instead of throwing.
      CheckedTable = documentOutcome?.ToDataTable();
      Values = values;
      Links = links;
    }
  }
}
