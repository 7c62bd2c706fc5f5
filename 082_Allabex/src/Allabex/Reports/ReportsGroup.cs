/*
 * Holds one report group control: its link, its name and the selected link. The selected link
 * starts equal to the link and can be replaced from variant property rows through
 * SetSqueryProperty.
 */
using System;
using System.Data;
namespace Allabex.Reports
{
	[Serializable]
	public class ReportsGroup
	{
		private bool fill;
		private int m_link;
		private string m_name;
		private string m_group_links;
		private int m_group_selected;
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
		private bool m_enabled = true;
		public ReportsGroup(DataRow group)
		{
			if (group == null)
			{
				ReportProject.Logger.Error("Данные по контролу отчета незаполнены!");
				return;
			}
			this.m_link = Convert.ToInt32(group["link"]);
			this.m_group_selected = this.m_link;
			this.m_name = group["name"].ToString();
			this.fill = true;
		}
		public void SetSqueryProperty(DataRow group, DataRow[] drr)
		{
			if (group == null)
			{
				ReportProject.Logger.Error("В варианте данные по контролу отчета незаполнены!");
				return;
			}
			// The first row's value wins when it is present and non-empty; otherwise the selection
			// falls back to the group row's link. Only drr[0] is read.
			if (drr.Length > 0 && drr[0]["value"] != DBNull.Value && drr[0]["value"].ToString() != "")
			{
				this.m_group_selected = Convert.ToInt32(drr[0]["value"]);
				return;
			}
			this.m_group_selected = Convert.ToInt32(group["link"]);
		}
		public string Name()
		{
			return this.m_name;
		}
		public int Link()
		{
			return this.m_link;
		}
		public int SelectedLink()
		{
			return this.m_group_selected;
		}
	}
}
