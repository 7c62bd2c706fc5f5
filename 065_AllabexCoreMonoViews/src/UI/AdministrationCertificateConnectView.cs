/*
 * When the view is refreshed and its outcome reports the server as not active, the view reacts to
 * the code in the outcome's HTML result. Codes 1 and 3 show the HTML body as a message. Code 2
 * opens the login dialog, prefilled with the last IIS credentials, to retry. Any other code opens
 * the full HTML protocol. A retry builds a new identifier and fires a reloading event, and the
 * resulting outcome comes back through RefreshView.
 */
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;


namespace Allabex.Core.MonoViews.UI
{
    public class AdministrationCertificateConnectView : NestedFormView
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public AdministrationCertificateConnectView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		

		public void ErrorConnect(AdministrationCertificateOutcome outcome)
		{
			// With no HTML result the view shows nothing, even though the server is inactive.
			if (outcome.HtmlResult != null)
			{
				// The current identifier supplies the connection settings and the last credentials
				// that are reused for a retry.
				AdministrationCertificateIdentifier ide = (AdministrationCertificateIdentifier)OutcomeInfo.OutcomeIdentifier;
				switch(outcome.HtmlResult.Result)
				{
					case 1:
					case 3:
						ChooseBox.Show(outcome.HtmlResult.HtmlBody, "Подключение к IIS", ChooseIcons.Information);
						break;
					case 2:
						// Passing false hides the repeat-password field, so the dialog checks only
						// that a login was entered.
						using (AdministrationCertificateLoginView dialog = new AdministrationCertificateLoginView(false))
						{
							dialog.Login = ide.IISUserName;
							dialog.Password = ide.IISUserPassword;
							dialog.Text = "Подключение к IIS";
							dialog.Note = "Укажите имя и пароль учетной записи сервера, которой предоставлены права для настройки IIS";
							// On Cancel nothing is reloaded; on OK the same connection is
							// requested again with the entered credentials and no selected site.
							if (dialog.ShowDialog(this) == MonoDialogResult.OK)
								RefreshOutcome(ide.Host, ide.AppServer, ide.AppServerName, ide.Port, null, dialog.Login, dialog.Password);
						}
						break;
					default:
						ShowProtocol("Сертификаты", outcome.HtmlResult, false);
						break;
				}
			}
		}

		public void RefreshOutcome(string host, string server, string appServerName, int? port, string selectedSite, string login, string password)
		{
			var oi = this.OutcomeInfo;
			var ident = new AdministrationCertificateIdentifier();
			ident.Host = host;
			ident.AppServer = server;
			ident.AppServerName = appServerName;
			ident.Port = port;
			ident.SelectedSite = selectedSite;
			ident.IISUserName = login;
			ident.IISUserPassword = password;
			ident.GetSites = true;
            // CurrentSite is copied from the outcome being shown, so Outcome must already be an
            // AdministrationCertificateOutcome when a retry starts.
            ident.CurrentSite = ((AdministrationCertificateOutcome)this.OutcomeInfo.Outcome).CurrentSite;
			FireViewEvent(new ReloadingViewEventArgs(oi, ident));
		}

		public bool ShowProtocol(string caption, HtmlResult htmlResult, bool allowIgnoring)
		{
			// A null or empty caption falls back to a default title.
			using(HtmlForm dialog = new HtmlForm(!string.IsNullOrEmpty(caption) ? caption : "Отчет", htmlResult.HtmlCode, allowIgnoring))
			{
				MonoDialogResult result = dialog.ShowDialog(this);
				// Every result except Cancel counts as accepted.
				return result != MonoDialogResult.Cancel;
			}
		}

		public override void RefreshView(Allabex.Core.Views.ViewStates.IViewState viewState)
		{
			base.RefreshView(viewState);

			AdministrationCertificateOutcome outcome = (AdministrationCertificateOutcome)this.OutcomeInfo.Outcome;
			// An active server needs no further action here.
			if (!outcome.ActiveServer)
			{
				ErrorConnect(outcome);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = MonoControls.AutoScaleMode.Font;
			this.Text = "AdministrationCertificateConnectView";
		}
		#endregion
	}
}
