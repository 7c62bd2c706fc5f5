using Newtonsoft.Json;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Tree;
using Allabex.Smeta.DomainObjects.Items;

namespace Allabex.Smeta.DomainObjects.Outcomes
{
	/// <summary>
	/// Список организаций доступных пользователю
	/// </summary>
	[System.SerializableAttribute()]
	public class UserOrganizationAccessOutcome : Outcome
	{
		/// <summary>
		/// Список организаций доступных пользователю
		/// </summary>
		[JsonConverter(typeof(TreeConverter<BudgetHierarchyItem>))]
		public ITree<BudgetHierarchyItem> TreeOrganizations { get; set; }

		/// <summary>
		/// Список организаций доступных пользователю для ЦБ
		/// </summary>
		[JsonConverter(typeof(TreeConverter<BudgetHierarchyItem>))]
		public ITree<BudgetHierarchyItem> TreeOrganizationsCb { get; set; }
	}
}
