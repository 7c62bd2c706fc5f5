using Allabex.Core.MonoControls.MonoGtkEditors;using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.ResourceProvider;
using System.ComponentModel;

namespace Allabex.Core.MonoViews.Controls 
{
    public class BriefRegistrationControl : MonoUserControl
    {
        private MonoLabel userLabel;
        
        private MonoLabel passwordLabel;
        internal MonoTextBox utePassword;
        internal MonoComboEditor UserName;
        internal MonoButton btnClear;
        internal MonoToolTip toolTip1;
        
        public BriefRegistrationControl() 
        {
            InitializeComponent();
            UserName.TextChanged += this.UserName_ValueChanged;
            UserName.SelectedValueChanged += this.UserName_ValueChanged;
            UserName.Enter += MonoViews.UI.LoginView.Control_Enter;
            utePassword.Enter += MonoViews.UI.LoginView.Control_Enter;

            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime) {
                btnClear.BackgroundImage = ResourceProvider.ResourceProvider.LoadImage("delete_8");
                this.ButtonClearVisible = false;
            }
        }
        
        public bool ButtonClearVisible {
            set {
                btnClear.Visible = value;
                UserName.Width = (!value
                                  ? utePassword.Width
                                  : utePassword.Width - btnClear.Width - 5);
            }
            get { return btnClear.Visible; }
        }

        private void UserName_ValueChanged(object sender, System.EventArgs e)
        {
            Core.Configuration.SystemSettings.Config.UserName = UserName.Text;
        }

        #region Component Designer generated code // Код, автоимпортированный из Windows-формы
        private void InitializeComponent() {
            this.userLabel = new Allabex.Core.MonoControls.MonoLabel();
            this.UserName = new Allabex.Core.MonoControls.MonoGtkEditors.MonoComboEditor();
            this.passwordLabel = new Allabex.Core.MonoControls.MonoLabel();
            this.utePassword = new Allabex.Core.MonoControls.MonoTextBox();
            this.btnClear = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.toolTip1 = new Allabex.Core.MonoControls.MonoToolTip();
            //
            // userLabel
            //
            this.userLabel.Text = "Пользователь:";
            this.userLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.userLabel.Location = new System.Drawing.Point(16, 0);
            this.userLabel.Name = "userLabel";
            this.userLabel.Size = new System.Drawing.Size(83, 13);
            this.userLabel.TabIndex = 71;
            this.userLabel.AutoSize = true;
            this.userLabel.BackColor = System.Drawing.Color.Transparent;
            // 
            // UserName
            // 
            this.UserName.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left;
            this.UserName.AutoCompleteMode = MonoAutoCompleteMode.SuggestAppend;
            this.UserName.AutoCompleteSource = MonoAutoCompleteSource.ListItems;
            this.UserName.Location = new System.Drawing.Point(115, 0);
            this.UserName.Name = "UserName";
            this.UserName.Size = new System.Drawing.Size(198, 21);
            this.UserName.TabIndex = 1;
            this.toolTip1.SetToolTip(this.UserName, "Имя пользователя");
            // 
            // passwordLabel
            // 
            this.passwordLabel.Text = "Пароль:";
            this.passwordLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.passwordLabel.Location = new System.Drawing.Point(16, 26);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(48, 13);
            this.passwordLabel.TabIndex = 72;
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
            // 
            // utePassword
            // 
            this.utePassword.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Left;
            this.utePassword.Location = new System.Drawing.Point(115, 27);
            this.utePassword.Name = "utePassword";
            this.utePassword.PasswordChar = '*';
            this.utePassword.Size = new System.Drawing.Size(222, 20);
            this.utePassword.TabIndex = 2;
            this.toolTip1.SetToolTip(this.utePassword, "Пароль");
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(317, 1);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(19, 19);
            this.btnClear.TabIndex = 74;
            this.btnClear.TabStop = false;
            this.toolTip1.SetToolTip(this.btnClear, "Очистить список пользователей");
            // 
            // BriefRegistrationControl
            // 
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.userLabel);
            this.Controls.Add(this.UserName);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.utePassword);
            this.Name = "BriefRegistrationControl";
            this.Size = new System.Drawing.Size(354, 51);
        }
        #endregion
    }
}
