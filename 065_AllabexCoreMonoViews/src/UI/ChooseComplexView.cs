/*
 * Shows a modal dialog with one check box per available complex and turns the user's picks into a
 * bit mask and a joined display name. Draw builds the check boxes from a ComplexSelection,
 * pre-checks them from its mask, sizes the form to fit, and shows it over the login view. On OK,
 * buttonOK_Click reads the check boxes back and stores ComplexMask and ComplexName. It then raises
 * a view event carrying them with the remember flag, and closes. The form is disposed as soon as
 * the dialog returns, so each instance serves one Draw call.
 */
using System;
using Allabex.Core.DomainModels;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using MonoGroupBox = Allabex.Core.MonoControls.Misc.MonoGroupBox;
using MonoGtkEditors = Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews.UI
{
    /// <summary>
    /// Mono представление выбора компонента
    /// </summary>
    public class ChooseComplexView : FormView, IChooseComplexView
    {
        #region Поля
        /// <summary>
        /// Компонент
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Представление входа
        /// </summary>
        private ILoginView _loginView;
        /// <summary>
        /// Имя комплекса
        /// </summary>
        private string _complexName;
        /// <summary>
        /// Маска комплекса
        /// </summary>
        private Int64 _complexMask;
        private MonoButton buttonCancel;
        private MonoButton buttonOK;
        /// <summary>
        /// Holds the per-complex check boxes; DrawInternal grows its height by 20 per box, and
        /// buttonOK_Click scans its Controls for the checked ones.
        /// </summary>
        private MonoGroupBox ultraGroupBox1;
        private MonoGtkEditors.MonoCheckEditor chkbSaveSelect;

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public ChooseComplexView()
        {
            InitializeComponent();
            this.Icon = ResourceProvider.ResourceProvider.LoadIcon("allabex32");
        }

        #region IChooseComplexView - Свойства
        /// <summary>
        /// Представление входа
        /// </summary>
        public ILoginView LoginView
        {
            set { _loginView = value; }
            get { return _loginView; }
        }

        /// <summary>
        /// Имя комплекса
        /// </summary>
        public string ComplexName
        {
            get { return _complexName; }
            private set { _complexName = value; }
        }

        /// <summary>
        /// Маска комплекса
        /// </summary>
        public Int64 ComplexMask
        {
            get { return _complexMask; }
            private set { _complexMask = value; }
        }

        /// <summary>
        /// Запоминать выбор
        /// </summary>
        public bool ComplexRememberSelection
        {
            get { return chkbSaveSelect.Checked; }
        }
        #endregion

        #region IChooseComplexView - Методы

        /// <summary>
        /// Отрисовка
        /// </summary>
        /// <param name="complexSelection">Доступные комплексы</param>
        public bool Draw(ComplexSelection complexSelection)
        {
            // Blocks until the dialog closes and returns true for any result other than Cancel.
            return DrawInternal(complexSelection);
        }

        #endregion

        /// <summary>
        /// Отрисовка контролов
        /// </summary>
        private bool DrawInternal(ComplexSelection complexSelection)
        {
            Int64 mask = complexSelection.Mask;

            MonoGtkEditors.MonoCheckEditor check;
            System.Drawing.Font font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            // Boxes stack 20 pixels apart from y 13, and the group box, starting 20 high, grows 20
            // per box: three complexes give y 13, 33, 53 and a height of 80.
            for (Int32 i = 0; i < complexSelection.Complex.Items.Count; i++)
            {
                var complexItem = complexSelection.Complex.Items[i];
                var newCheck = new MonoGtkEditors.MonoCheckEditor();
                newCheck.Location = new System.Drawing.Point(5, i * 20 + 13);
                newCheck.Name = "check_" + complexItem.Id;

                check = newCheck;
                ultraGroupBox1.Controls.Add(check);
                ultraGroupBox1.Height += 20;

                check.Font = font;
                check.Text = complexItem.Name;
                check.AutoSize = true;
                check.Tag = complexItem.Id;

                // Item Id selects bit Id of the mask, and a mask of 0 checks every box; mask 5
                // (binary 101) checks Id 0 and Id 2 and leaves Id 1 clear, since 5 & 2 is 0. C#
                // uses only the low six bits of a long shift count, so distinct bits need Ids 0 to
                // 63.
                Int64 newMask = 1L << complexItem.Id;
                if (mask == 0 || newMask == (mask & newMask))
                    check.CheckState = CheckState.Checked;
            }

            // With three complexes the height is 80 + 10 + 17 + 23 + 20 = 150; equal minimum and
            // maximum sizes then fix the form at that size.
            Size = new System.Drawing.Size(390, ultraGroupBox1.Height + 10 + chkbSaveSelect.Height + buttonOK.Height + 20);
            this.MinimumSize = this.Size;
            this.MaximumSize = this.Size;

            chkbSaveSelect.Location = new System.Drawing.Point(5, ultraGroupBox1.Height + 15 );

            // The OK and Cancel pair, 160 wide with its gap, is centred: (390 - 160) / 2 = 115 for
            // OK, and 115 + 75 + 10 = 200 for Cancel.
            buttonOK.Left = (Width - (buttonOK.Width + buttonCancel.Width + 10)) / 2;
            buttonOK.Top = chkbSaveSelect.Location.Y + 25;

            buttonCancel.Left = buttonOK.Location.X + buttonOK.Width + 10;
            buttonCancel.Top = buttonOK.Location.Y;

            // The direct cast throws if LoginView holds something that is not a MonoForm.
            MonoDialogResult res = ShowDialog((MonoForm)this.LoginView);

            // The shared bold font is released only after the dialog, because every check box uses
            // it while shown.
            Dispose();
            font.Dispose();
            return res != MonoDialogResult.Cancel;
        }

        /// <summary>
        /// Событие нажатия кнопки ОК
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аругменты</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Both values are rebuilt on each OK, so no checked box gives mask 0 and an empty
            // name; checked Ids 0 and 3 named A and B give mask 9 and "A + B", with the trailing "
            // + " cut by the Remove below.
            ComplexMask = 0;
            ComplexName = String.Empty;

            foreach (object ctrl in ultraGroupBox1.Controls)
            {
                if (ctrl is MonoGtkEditors.MonoCheckEditor)
                {
                    if (((MonoGtkEditors.MonoCheckEditor)ctrl).Checked)
                    {
                        ComplexMask |= 1L << (Int32)((MonoGtkEditors.MonoCheckEditor)ctrl).Tag;
                        ComplexName += ((MonoGtkEditors.MonoCheckEditor)ctrl).Text + " + ";
                    }
                }
            }

            if (!String.IsNullOrEmpty(ComplexName))
            {
                ComplexName = ComplexName.Remove(ComplexName.Length - 3, 3);
            }

            // The event carries mask, name and remember flag in that order, before the dialog
            // closes with OK.
            FireViewEvent(new ViewEventArgs2("HANDLER", new object[] { ComplexMask, ComplexName, ComplexRememberSelection }));
            DialogResult = MonoDialogResult.OK;
            Close();
        }

        /// <summary>
        /// Освобождение используемых ресурсов.
        /// </summary>
        /// <param name="disposing">
        /// true если управляемый ресурс должен быть удален; иначе false.
        /// </param>
        protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.buttonCancel = new MonoButton();
            this.buttonOK = new MonoButton();
            this.ultraGroupBox1 = new MonoGroupBox();
            this.chkbSaveSelect = new MonoGtkEditors.MonoCheckEditor();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.Visible = true;
            this.buttonCancel.DialogResult = MonoDialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            // 
            // buttonOK
            // 
            this.buttonOK.Text = "ОК";
            this.buttonOK.Visible = true;
            this.buttonOK.DialogResult = MonoDialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Location = new System.Drawing.Point(2, 10);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(386, 20);
            this.ultraGroupBox1.TabIndex = 52;
            this.ultraGroupBox1.Text = "Доступные комплексы";
            // 
            // chkbSaveSelect
            // 
            this.chkbSaveSelect.Name = "chkbSaveSelect";
            this.chkbSaveSelect.Size = new System.Drawing.Size(368, 17);
            this.chkbSaveSelect.TabIndex = 53;
            this.chkbSaveSelect.Text = "Запомнить выбор и не выводить это окно при следующем запуске";
            // 
            // ChooseComplexView
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.chkbSaveSelect);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Name = "ChooseComplexView";
            this.Text = "Выбор комплексов для работы";
            this.FormBorderStyle = Allabex.Core.MonoControls.MonoFormBorderStyle.FixedDialog;
            this.StartPosition = MonoFormStartPosition.CenterScreen;

		}
		#endregion
    }
}
