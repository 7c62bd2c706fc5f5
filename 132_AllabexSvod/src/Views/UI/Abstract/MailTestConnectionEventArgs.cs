using System;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Send a test letter to <see cref="MailEMail"/> with the mail settings on the screen.
    /// </summary>
    public class MailTestConnectionEventArgs : EventArgs
    {
        public string MailEMail { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }
    }
}
