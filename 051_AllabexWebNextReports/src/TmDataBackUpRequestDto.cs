/*
 * Request body for a data back-up call, binding the JSON keys address and book to an address
 * string and an MKS.Spreadsheet Workbook.
 */
using Allabex.WebNext.Reports;      using Allabex.WebNext.Core;using Newtonsoft.Json;using System.Text;using System.Collections.Generic;using System;using System.Linq;using System.Threading.Tasks;using MKS.Spreadsheet;                                                                                                                                       namespace Allabex.WebNext.Reports.Dto.TemplateManager
{

    public class TmDataBackUpRequestDto
    {
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// The whole Workbook is deserialized from the book value, so that value's shape must match
        /// what Newtonsoft can bind to Workbook.
        /// </summary>
        [JsonProperty("book")]
        public Workbook Book { get; set; }
    }
}
