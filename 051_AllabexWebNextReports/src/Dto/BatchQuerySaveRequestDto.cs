/*
 * Request body for a batch query save, made of a main query tree and a queries tree.
 */
namespace Allabex.WebNext.Reports.Dto;

using Allabex.Reports.DomainModels.QueryEdit;
using System.Collections.Generic;

public class BatchQuerySaveRequestDto {
	public List<TreeElement> mainQueryTree { get; set; }

	public List<TreeElement> queriesTree { get; set; }
}
