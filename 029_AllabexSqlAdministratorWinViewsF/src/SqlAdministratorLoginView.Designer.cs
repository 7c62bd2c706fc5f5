using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.UI;
using Allabex.Core.WinViews.Utils;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Exceptions;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.Resources;

namespace Allabex.SqlAdministrator.WinViews.Forms {
	public class SqlAdministratorLoginView : LoginView {
		#region Fields

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor m_serverTypeCombo;
		private bool m_ntlmState;
		private bool m_useAppServerState;
		const string ID_REGISTRATION = "260301";
		const string ID_REGISTRATION_SUВDIV = "260301{0}";
		
		#endregion


		#region IDisposable Members

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "SqlAdministratorLoginView";
			this.Load += new System.EventHandler(this.FormLoginSqlAdmin_Load);
		}
		#endregion
		#region Properties

		static string UserProfilesPath {
			get { return Path.Combine(Application.StartupPath, "Profiles.xml"); }
		}
		#endregion

		#region Constructors

		public SqlAdministratorLoginView() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Event handlers and Delegates
		private void FormLoginSqlAdmin_Load(object sender, System.EventArgs e) {
			this.Text = string.Format("{0} {1}", SystemSettings.Instance.UserApplicationName, PathHelper.Version);
			Icon = Properties.Resources.ks_sql;
		}
		#endregion


		#region Overriden Methods

		protected override Allabex.Core.WinViews.Controls.LoginSettingsControl ResolveLoginSettingsControl()
		{
			var result = base.ResolveLoginSettingsControl();
			result.SetPropertyGridFilterAttributes(new AttributeCollection(new SqlAdminBrowsableAttribute(true)));
			return result;
		}

		protected override void AncestorAccept()
		{
			SQLAdminSettings.BuildConnectionString();
		}
		#endregion

	}
}
