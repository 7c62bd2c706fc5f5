/*
 * Read-only dialog that shows the server description passed to its constructor, with bare line
 * feeds turned into platform newlines on load so the multiline editor breaks the lines.
 */
using System;
using System.Windows.Forms;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
	public partial class FormServerProperties : Form
	{
		private String m_serverInfo;

		public FormServerProperties(String serverInfo)
		{
			InitializeComponent();
			m_serverInfo = serverInfo; 
		}

		private void FormRepairDataBase_Load(object sender, EventArgs e)
		{
			m_serverInfo = m_serverInfo.Replace("\n", Environment.NewLine);

			uteServerInfo.Value = m_serverInfo;
			uteServerInfo.SelectionStart = 1;
		}
	}
}
