/*
 * Shows an exception in a dialog. The constructor puts icons on the designer-built controls. The
 * Load handler fills the headline, the detail text and the optional recommendations from Error and
 * Message, then shrinks the text box and the form to fit the measured text. Each button passes
 * Message, Error and Parameters to a static ExceptionMsgBox helper. Error must be set before the
 * form loads.
 */
using System;
using Allabex.Core.Exceptions;
using Allabex.Core.MonoControls;
using Allabex.Core.ResourceProvider;
using Allabex.WCF.Common;
namespace Allabex.Core.MonoViews.Utils
{
	public partial class ExceptionMessageBoxForm2 : MonoForm
    {
		#region Properties

		/// <summary>
		/// If this is still null when the form loads, the Load handler returns at once and fills
		/// none of the text.
		/// </summary>
		public Exception Error { get; set; }
        /// <summary>
        /// When null or empty, the headline is instead taken from the first line of the first
        /// exception that AllExceptions returns.
        /// </summary>
        public string Message { get; set; }
        public ExceptionMsgBoxParams Parameters { get; set; }

		#endregion Properties
		#region Costructor

		public ExceptionMessageBoxForm2()
        {
            InitializeComponent();

            Icon = ResourceProvider.ResourceProvider.LoadIcon("allabex");

            pbLineL.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("lineL1");
            btnSendByEmail.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("email1");
            btnCopyToClipboard.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("copy1");
            btnSaveToFile.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("save1");
            btnOpenToNotepad.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("edit1");
            btnSendICQ.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("icq1");
            
            lblRecommendations.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);    
        }

		#endregion

		#region Win foorm events handlers

		private void ExceptionForm_Load(object sender, EventArgs e)
		{
			if (Error == null)
				return;

			if (string.IsNullOrEmpty(Message))
			{
				// Empty entries are dropped, so "Timeout\r\n\r\nat server" splits into ["Timeout",
				// "at server"] and the headline becomes "Timeout".
				string[] exceptionMessages = (Error.AllExceptions()[0].Message).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

				if (exceptionMessages.Length > 0)
					lblExeptionMessage.Text = exceptionMessages[0];
			}
			else
				lblExeptionMessage.Text = Message;

			txtExeptionMessage.Text = string.Empty;

			ExceptionInfo exceptionInfo = ExceptionInfo.GetExceptionInfo(Error);

			// Warnings get the warning icon and no type-name prefix; errors get a prefix such as
			// "InvalidOperationException: " ahead of the message.
			if (exceptionInfo.TreatAsWarning)
				pbError.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("warning32");
			else
			{
				pbError.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("error2X32");
				txtExeptionMessage.Text = Error.GetType().Name + ": ";
			}

			//Add recommendations to view
			if (exceptionInfo.HasRecommendations)
			{
				ksSeparatorLine2.Visible = true;
				lblRecommendations.Visible = true;
				lblRecommendations.Text = exceptionInfo.Recommendations;

				// The form grows by the label height plus a 20-pixel margin so the recommendations
				// below the separator stay visible.
				Height += lblRecommendations.Height + 20;
			}
			else
			{
				ksSeparatorLine2.Visible = false;
				lblRecommendations.Visible = false;
			}

			txtExeptionMessage.Text += Error.Message;

			//Calc the size of the string for edit control 
			System.Drawing.SizeF sizeF;
			using (System.Drawing.Graphics g = txtExeptionMessage.CreateGraphics())
			{
				sizeF = g.MeasureString(txtExeptionMessage.Text, txtExeptionMessage.Font);
				// Converts the measured size to 96-DPI units; at 120 DPI a width of 600 becomes
				// 480.
				sizeF.Width *= (96F / g.DpiX);
				sizeF.Height *= (96F / g.DpiY);
			}

			// This estimates the number of wrapped lines: a measured width of 900 over a box width
			// of 422 gives 2 + 1 = 3.
			int j = (int)(sizeF.Width / txtExeptionMessage.Width) + 1;
			// Adds twice the font size in points per line as padding: a height of 15, 3 lines and
			// 8.25 pt give 15 + 49.5, truncated to 64.
			int c = (int)(sizeF.Height + (j * txtExeptionMessage.Font.SizeInPoints * 2));

			// The box only ever shrinks. With 71 against 64, delta is 7, so the separator and the
			// recommendations move up 7 and the form loses 7.
			if (txtExeptionMessage.Height > c)
			{
				int delta = (txtExeptionMessage.Height - c);
				ksSeparatorLine2.Top -= delta;
				lblRecommendations.Top -= delta;

				Height -= delta;
				txtExeptionMessage.Height = c;
			}
		}

		private void btnDetails_Click(object sender, EventArgs e)
        {
            // Uses the same helper as the hidden notepad button.
            ExceptionMsgBox.OpenToNotepad(Message, Error, Parameters);
        }

        private void btnSendByEmail_Click(object sender, EventArgs e)
        {
            btnClose.Focus();
            ExceptionMsgBox.SendByEmail(Message, Error, Parameters);
        }

        private void btnCopyToClipboard_Click(object sender, EventArgs e)
        {
            btnClose.Focus();
            ExceptionMsgBox.CopyToClipboard(Message, Error, Parameters);
        }

        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            btnClose.Focus();
            ExceptionMsgBox.SaveToFile(Message, Error, Parameters);
        }

        private void btnOpenToNotepad_Click(object sender, EventArgs e)
        {
            btnClose.Focus();
            ExceptionMsgBox.OpenToNotepad(Message, Error, Parameters);
        }

        private void btnSendICQ_Click(object sender, EventArgs e)
        {
            btnClose.Focus();
            ExceptionMsgBox.SendICQ(Message, Error, Parameters);
        }

		#endregion
    }
}
