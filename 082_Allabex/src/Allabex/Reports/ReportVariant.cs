/*
 * Holds a report variant's link, name and user strings, each returned by its own method.
 */
using System;

namespace Allabex.Reports
{
	[Serializable]
	public class ReportVariant
	{
		private string m_link;
		private string m_name;
		private string m_user;
		public ReportVariant(string link, string name, string user)
		{
			this.m_link = link;
			this.m_name = name;
			this.m_user = user;
		}
		public string Link()
		{
			return this.m_link;
		}
		public string Name()
		{
			return this.m_name;
		}
		public string User()
		{
			return this.m_user;
		}
	}
}
