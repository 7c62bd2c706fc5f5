using System;
using System.Data;
namespace Allabex.Reports
{
	/// <summary>
	/// One detail field (tree) of a report, built from its SQUERY_LINK_TREE row. Until a variant or
	/// the user's own row overrides it, the selected tree row is the tree itself.
	/// </summary>
	[Serializable]
	public class ReportTree
	{
		private bool fill;
		private int m_link;
		private int m_orders;
		private int m_tree_selected;
		private bool m_enabled = true;
		public bool Enabled
		{
			get
			{
				return this.m_enabled;
			}
			set
			{
				this.m_enabled = value;
			}
		}
		public ReportTree(DataRow tree, DataRow[] treeProperties, DataTable links)
		{
			if (tree == null)
			{
				ReportProject.Logger.Error("Данные по контролу отчета незаполнены!");
				return;
			}
			this.m_link = Convert.ToInt32(tree["link"]);
			this.m_orders = Convert.ToInt32(tree["orders"]);
			this.m_tree_selected = this.m_link;
			this.fill = true;
		}
		//частичный конструктор, для сравнения коллекций
		public ReportTree(int link)
		{
			this.m_link = link;
		}
		/// <summary>
		/// Applies a saved variant: the link of the given row becomes the selected tree row.
		/// </summary>
		public void SetSqueryProperty(DataRow tree)
		{
			this.m_tree_selected = Convert.ToInt32(tree["link"]);
		}
		/// <summary>
		/// Applies the user's own saved tree row outside any variant.
		/// </summary>
		public void SetSqueryPropertyNoVariant(DataRow tree)
		{
			this.m_tree_selected = Convert.ToInt32(tree["link"]);
		}
		public int Orders()
		{
			return this.m_orders;
		}
		public int Link()
		{
			return this.m_link;
		}
	}
}
