/*
 * Wraps a report outcome for a maket view and, when built from one, prepares its settings: it
 * creates an empty maket if needed, builds descriptions, hashes the structure's JSON and fills a
 * default unit and round from the divide value.
 */
using Allabex.Core.DomainObjects.Report;
using Allabex.Reports.DomainObjects;
using Allabex.WebNext.Reports.Utils.MaketUtils;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Allabex.WebNext.Reports.Models;

public class ReportMaketViewModel
{
	public string ObjCode { get; set; }

	public string Mode { get; set; }

	public string Link => Outcome?.MaketSettingsOutcome?.ReportObjectUser?.Variant?.Link;

	public ReportOutcome Outcome { get; set; }

	public MaketDescriptions Descriptions { get; set; }

	public int ReportObjectStructHash { get; set; } = 0;

	public ReportMaketViewModel() { }

	public ReportMaketViewModel(ReportOutcome reportOutcome, bool isMaket = false, bool hasDesc = false, int rosHash = 0)
	{
		Outcome = reportOutcome;
		Init(Outcome.MaketSettingsOutcome, isMaket, hasDesc, rosHash);
	}

	private void Init(MaketSettingsOutcome maketSettingsOutcome, bool isMaket = true, bool hasDesc = false, int rosHash = 0)
	{
		if (maketSettingsOutcome == null)
		{
			return;
		}

		var rou = maketSettingsOutcome.ReportObjectUser;
		var ros = maketSettingsOutcome.ReportObjectStruct;
		if (rou == null || ros == null)
		{
			return;
		}

		if (isMaket && rou.Maket == null)
		{
			rou.Maket = new ReportObjectMaket()
			{
				Diagram = new ReportObjectDiagram()
			};
		}

		if (!hasDesc)
		{
			Descriptions = new MaketDescriptions(maketSettingsOutcome, isMaket);
		}
		
		// The variant code is cleared while serializing and then restored, so the hash ignores it.
		var code = ros.Variant.Code;
		ros.Variant.Code = null;
		ReportObjectStructHash = JsonConvert.SerializeObject(ros).GetHashCode();
		ros.Variant.Code = code;

		// Zero means no hash was passed; a match drops the structure from the outcome.
		if (rosHash != 0 && rosHash == ReportObjectStructHash)
		{
			maketSettingsOutcome.ReportObjectStruct = null;
		}

		// Defaults are set only when unit and round are both zero; divide 3, for example, gives
		// unit 2 and round 2, and other divide values leave both at zero.
		if (rou.Variant.Unit != 0 || rou.Variant.Round != 0)
		{
			return;
		}

		switch (rou.Variant.Divide)
		{
			case 1:
				rou.Variant.Unit = 1;
				rou.Variant.Round = 1;
				break;
			case 2:
				rou.Variant.Unit = 2;
				rou.Variant.Round = 1;
				break;
			case 3:
				rou.Variant.Unit = 2;
				rou.Variant.Round = 2;
				break;
		}
	}
}
