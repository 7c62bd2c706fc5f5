namespace Allabex.WebNext.Reports.Dto;

using Allabex.Core.DomainObjects.Report;
using Allabex.Reports.Core.Enums;
using Newtonsoft.Json;
using System;

/// <summary>
/// Request to export several layouts in one call; with no links given the list is empty, and the
/// default format is Htm.
/// </summary>
public class BatchExportMaketRequestDto {
	[JsonProperty("code")]
	public String Code;


	[JsonProperty("links")]
	public String [] Links { get; set; } = Array.Empty<String>();


	[JsonProperty("printFormat")]
	public ReportFormatEnum PrintFormat { get; set; } = ReportFormatEnum.Htm;


	/// <summary>
	/// Параметры отчета в формате JSON
	/// </summary>
	[JsonProperty("reportObjectUser")]
	public ReportObjectUser ReportObjectUser;


	/// <summary>
	/// Полная строка для вызова метода печати
	/// </summary>
	[JsonProperty("reportXml")]
	public String ReportXml { get; set; }


	/// <summary>
	/// Идентификатор запроса
	/// </summary>
	[JsonProperty("rid")]
	public String Rid { get; set; }
}
