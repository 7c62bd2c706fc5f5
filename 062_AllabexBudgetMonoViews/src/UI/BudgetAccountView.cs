/*
 * Implements the edit form for a budget account record. Draw binds five text boxes to tables 0 and
 * 1 of the edit outcome's data. The Load handler gives the two editable boxes their dictionary
 * lookup and validation schemas. The OK button runs CheckDocument, raises SetBudgetAccount with
 * the current OutcomeInfo and closes the form. GetControlByCode maps the dictionary codes used in
 * those schemas back to the same two boxes.
 */
using System;
using Allabex.Budget.Views;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.Views.Events;
using Allabex.Meta.Views.Controls;
using Allabex.Core.DomainObjects;
using Allabex.Meta.MonoViews;
using Allabex.Budget.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.DomainObjects;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Budget.MonoViews.UI
{
    public class BudgetAccountView : Allabex.Meta.MonoViews.UI.BaseDocumentEditView, IBudgetAccountView
    {
        /// <summary>
        /// Raised only from utbOK_Click, and only after CheckDocument returns OK; the form closes
        /// right after it.
        /// </summary>
        public event ViewEventHandler<IBudgetAccountView, ViewEventArgs> SetBudgetAccount;

        public BudgetAccountView()
        {
            this.InitializeComponent();
            // Sets the window icon from an image resource, not from an icon file.
            this.Icon = ResourceProvider.LoadIconFromImage("baccount.png");
            FormUtils.SetPlatformSpecificFont(this);
        }

        public override void Draw(Core.Views.ViewStates.IViewState viewState)
        {
            // An explicit cast, so an outcome of any other type throws InvalidCastException before
            // any binding is made.
            Allabex.Core.DomainObjects.DocumentEditOutcome outcome = (Allabex.Core.DomainObjects.DocumentEditOutcome)OutcomeInfo.Outcome;

            this.Text = "Счет бюджета";

            // Table 0 holds the account's own fields (cbaccount, csumkind); table 1 holds the
            // budget fields bound on the following lines. The OnPropertyChanged mode writes each
            // edit into the row as the text changes.
            this.uteCbaccount.DataBindings.Add("Text", outcome.Data.Tables[0], "cbaccount").DataSourceUpdateMode = Core.MonoControls.MonoDataSourceUpdateMode.OnPropertyChanged;
            this.uteCsumkind.DataBindings.Add("Text", outcome.Data.Tables[0], "csumkind").DataSourceUpdateMode = Core.MonoControls.MonoDataSourceUpdateMode.OnPropertyChanged;
            // These three column names reappear in the second lookup's cColFields list in the Load
            // handler, which is how lookup results reach these boxes.
            this.uteBcorrBname.DataBindings.Add("Text", outcome.Data.Tables[1], "bcorr_bname").DataSourceUpdateMode = Core.MonoControls.MonoDataSourceUpdateMode.OnPropertyChanged;
            this.uteCbcorr.DataBindings.Add("Text", outcome.Data.Tables[1], "cbcorr").DataSourceUpdateMode = Core.MonoControls.MonoDataSourceUpdateMode.OnPropertyChanged;
            this.uteBcorrName.DataBindings.Add("Text", outcome.Data.Tables[1], "bcorr_name").DataSourceUpdateMode = Core.MonoControls.MonoDataSourceUpdateMode.OnPropertyChanged;

            base.Draw(viewState);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose; a finalizer call skips
            // it and still reaches the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void BudgetAccountView_Load(object sender, EventArgs e)
        {
            // Stays empty unless the identifier is a BudgetAccountIdentifier, and both schemas
            // below receive this value as DocumentSettings.ObjectCode.
            string objectCode = string.Empty;

            // Для опредения таблицы
            if (OutcomeInfo != null && OutcomeInfo.OutcomeIdentifier is BudgetAccountIdentifier)
            {
                objectCode = ((BudgetAccountIdentifier)OutcomeInfo.OutcomeIdentifier).DocCode;
            }

            // Account lookup. Both the dictionary code and the object code are
            // "DICTIONARY_BACCOUNT", the same string that GetControlByCode matches. The dictionary
            // field list and the column list have three entries each.
            this.uteCbaccount.Schema = new ControlSchema2
            {
                DictionaryCode = "DICTIONARY_BACCOUNT",
                ObjectCode = "DICTIONARY_BACCOUNT",
                ControlDictionaryMethod = new Core.DomainObjects.Functions
                {
                    Items = new Core.DomainObjects.FunctionsFunction[]{
                        new Core.DomainObjects.FunctionsFunction
                        {
                            // The array is declared with size 5, so adding or removing a parameter
                            // also means changing that number, or the code will not compile.
                            Name = "getDict",
                            Param = new FunctionsFunctionParam[5]{
                                new FunctionsFunctionParam{
                                    Name = "cDict", Type="string", Value="DICTIONARY_BACCOUNT"},
                                new FunctionsFunctionParam{
                                    Name = "cDictFields", Type="string", Value="CBACCOUNT,BACCOUNT,CSUMKIND"},
                                new FunctionsFunctionParam{
                                    Name = "cColFields", Type="string", Value="1.CBACCOUNT,1.BACCOUNT,1.CSUMKIND"},
                                new FunctionsFunctionParam{
                                    Name = "cConditionCl", Type="string", Value=""},
                                new FunctionsFunctionParam{
                                    Name = "bUseRefNastr", Type="int", Value="0"}}
                        }}
                },
                ControlLostFocusMethod = new Core.DomainObjects.Functions
                {
                    Items = new Core.DomainObjects.FunctionsFunction[]{
                        new Core.DomainObjects.FunctionsFunction{
                            // Named with no parameters. It is set as the control's lost-focus
                            // method.
                            Name = "Valid"}
                    }
                },
                DocumentSettings = new DocumentSettingsOutcome
                {
                    OpenCode = "CBACCOUNT",
                    ObjectCode = objectCode
                }
            };


            // Called only after Schema has been assigned, so the control is set up with the lookup
            // defined above.
            this.uteCbaccount.Initialize();
            this.uteCbaccount.DictionaryCallEvent += new EventHandler<Meta.Views.Objects.DictionaryArguments>(DictionaryCallEventHandler);

            // Budget lookup. Its four dictionary fields (BCORR_BN, CORR, CORR_NAME, CCORR) sit
            // beside four form columns prefixed "2.", three of which are the table 1 columns bound
            // in Draw.
            this.uteCbcorr.Schema = new ControlSchema2
            {
                DictionaryCode = "DICTIONARY_BUDJET_EXP",
                ObjectCode = "DICTIONARY_BUDJET_EXP",
                ControlDictionaryMethod = new Core.DomainObjects.Functions
                {
                    Items = new Core.DomainObjects.FunctionsFunction[1]{
                        new Core.DomainObjects.FunctionsFunction{
                            Name = "getDict",
                            Param = new FunctionsFunctionParam[5]{
                                new FunctionsFunctionParam{
                                    Name = "cDict", Type="string", Value="DICTIONARY_BUDJET_EXP"},
                                new FunctionsFunctionParam{
                                    Name = "cDictFields", Type="string", Value="BCORR_BN,CORR,CORR_NAME,CCORR"},
                                new FunctionsFunctionParam{
                                    Name = "cColFields", Type="string", Value="2.BCORR_BNAME,2.BCORR,2.BCORR_NAME,2.CBCORR"},
                                new FunctionsFunctionParam{
                                    Name = "cConditionCl", Type="string", Value=""},
                                new FunctionsFunctionParam{
                                    Name = "bUseRefNastr", Type="int", Value="0"}}
                        }}
                },
                ControlLostFocusMethod = new Core.DomainObjects.Functions
                {
                    Items = new Core.DomainObjects.FunctionsFunction[]{
                        new Core.DomainObjects.FunctionsFunction{
                            Name = "Valid"}
                    }
                },
                DocumentSettings = new DocumentSettingsOutcome
                {
                    OpenCode = "CCORR",
                    ObjectCode = objectCode
                }
            };
            // Uses the same order as the account box: Schema first, then Initialize, then the
            // dictionary event handler.
            this.uteCbcorr.Initialize();
            this.uteCbcorr.DictionaryCallEvent += new EventHandler<Meta.Views.Objects.DictionaryArguments>(DictionaryCallEventHandler);

        }

        private void utbOK_Click(object sender, EventArgs e)
        {
            // On failure the method returns before the event fires, so the form stays open for
            // correction.
            if (CheckDocument() != FormDocumentStatus.OK)
                return;

            if (SetBudgetAccount != null)
                SetBudgetAccount(this, new ViewEventArgs(OutcomeInfo));

            // Reached only after validation passes; Cancel closes the form through its
            // DialogResult and has no click handler.
            this.Close();
        }

        public FormDocumentStatus CheckDocument()
        {
            // GetControlStatus(true) is checked on the two lookup boxes only. Because ||
            // short-circuits, uteCbcorr is not queried when uteCbaccount already reports an error.
            if (uteCbaccount.GetControlStatus(true) == ControlStatus.Error || uteCbcorr.GetControlStatus(true) == ControlStatus.Error)
            {
                // A fixed HTML page whose only content is a red warning asking the user to check
                // the document. Its body does not say which field failed.
                const string body = @"<HTML><HEAD><META HTTP-EQUIV=CONTENT-TYPE CONTENT='TEXT/HTML; CHARSET=WINDOWS-1251'><STYLE>
                    BODY {
	                    FONT-FAMILY: COURIER NEW, COURIER;
	                    FONT-SIZE: X-SMALL;
	                    COLOR: BLACK;
                    }
                    TABLE.GRID_IN {
	                    FONT-FAMILY: COURIER NEW, COURIER;
	                    FONT-SIZE: X-SMALL;
	                    BORDER: 1 GRAY SOLID;
	                    WIDTH: 100%;
                    }
                    TR.TITLE TH {
	                    BACKGROUND: SILVER;
	                    COLOR: BLACK;
	                    BORDER-BOTTOM:1 GRAY SOLID;
	                    PADDING: 0 4 0 4;
                    }
                    #WARN {
	                    COLOR: RED;
	                    FONT-WEIGHT: BOLD;
                    }
                    </STYLE></HEAD><BODY>
                    <HR>
                    <BR><SPAN ID=WARN>Внимание! Проверьте правильность заполнения документа.</SPAN><BR><BR>
                    </BODY></HTML>";

                ErrorHelper.ShowError(body);
                // The caller treats any value other than OK as a reason to stop.
                return FormDocumentStatus.Error;
            }

            return FormDocumentStatus.OK;
        }


        /// <summary>
        /// Returns the box whose schema uses the given dictionary code, so "DICTIONARY_BUDJET_EXP"
        /// yields uteCbcorr. Any other code, including null, falls through to null.
        /// </summary>
        public override object GetControlByCode(string objectCode)
        {
            switch (objectCode)
            {
                case ("DICTIONARY_BACCOUNT"):
                    return this.uteCbaccount;
                case ("DICTIONARY_BUDJET_EXP"):
                    return this.uteCbcorr;
            }
            return null;
        }
        private Core.MonoControls.MonoLabel ultraLabel2;
        private Core.MonoViews.Controls.KSPanel ksPanel1;
        /// <summary>
        /// Read-only, like uteBcorrName and uteBcorrBname. Only uteCbaccount and uteCbcorr accept
        /// input, and only those two get schemas.
        /// </summary>
        private Meta.MonoViews.KSControls.KSTextBox2 uteCsumkind;
        private Meta.MonoViews.KSControls.KSTextBox2 uteCbaccount;
        private Core.MonoControls.MonoLabel ultraLabel1;
        private Core.MonoControls.Misc.MonoButton utbOK;
        private Core.MonoControls.Misc.MonoGroupBox ultraGroupBox1;
        private Meta.MonoViews.KSControls.KSTextBox2 uteBcorrName;
        private Meta.MonoViews.KSControls.KSTextBox2 uteCbcorr;
        private Meta.MonoViews.KSControls.KSTextBox2 uteBcorrBname;
        private Core.MonoControls.MonoLabel ultraLabel3;
        private Core.MonoControls.Misc.MonoButton utbCancel;

        /// <summary>
        /// Builds and lays out the controls and wires the Load and OK handlers.
        /// BudgetAccountView_Load runs on the form's Load event because of the subscription made
        /// here. Every schema starts as null, so the two lookups stay unconfigured until that
        /// handler runs.
        /// </summary>
        private void InitializeComponent() {
            Core.MonoControls.MonoAppearance monoAppearance1 = new Core.MonoControls.MonoAppearance();
            Core.MonoControls.MonoAppearance monoAppearance2 = new Core.MonoControls.MonoAppearance();
            Core.MonoControls.MonoAppearance monoAppearance3 = new Core.MonoControls.MonoAppearance();
            this.ultraLabel2 = new Core.MonoControls.MonoLabel();
            this.ksPanel1 = new Core.MonoViews.Controls.KSPanel();
            this.uteCsumkind = new Meta.MonoViews.KSControls.KSTextBox2();
            this.uteCbaccount = new Meta.MonoViews.KSControls.KSTextBox2();
            this.ultraLabel1 = new Core.MonoControls.MonoLabel();
            this.utbOK = new Core.MonoControls.Misc.MonoButton();
            this.ultraGroupBox1 = new Core.MonoControls.Misc.MonoGroupBox();
            this.uteBcorrName = new Meta.MonoViews.KSControls.KSTextBox2();
            this.uteCbcorr = new Meta.MonoViews.KSControls.KSTextBox2();
            this.uteBcorrBname = new Meta.MonoViews.KSControls.KSTextBox2();
            this.ultraLabel3 = new Core.MonoControls.MonoLabel();
            this.utbCancel = new Core.MonoControls.Misc.MonoButton();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteCsumkind)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteCbaccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteBcorrName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteCbcorr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteBcorrBname)).BeginInit();
            this.SuspendLayout();

            monoAppearance1.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.Appearance = monoAppearance1;
            this.ultraLabel2.Location = new System.Drawing.Point(8, 30);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(96, 13);
            this.ultraLabel2.TabIndex = 26;
            this.ultraLabel2.Text = "Наименование";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.uteCsumkind);
            this.ksPanel1.Controls.Add(this.uteCbaccount);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Controls.Add(this.utbOK);
            this.ksPanel1.Controls.Add(this.ultraGroupBox1);
            this.ksPanel1.Controls.Add(this.utbCancel);
            this.ksPanel1.Dock = Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(548, 179);
            this.ksPanel1.TabIndex = 1;
            // 
            // uteCsumkind
            // 
            this.uteCsumkind.AllowEmpty = false;
            this.uteCsumkind.AltVisible = false;
            this.uteCsumkind.DictionaryName = null;
            this.uteCsumkind.KSControls = null;
            this.uteCsumkind.LabelControl = null;
            this.uteCsumkind.Location = new System.Drawing.Point(253, 12);
            this.uteCsumkind.Name = "uteCsumkind";
            this.uteCsumkind.OutcomeInfo = null;
            this.uteCsumkind.ProfileKey = null;
            this.uteCsumkind.ReadOnly = true;
            this.uteCsumkind.Schema = null;
            this.uteCsumkind.Size = new System.Drawing.Size(286, 21);
            this.uteCsumkind.TabIndex = 2;
            this.uteCsumkind.VisibleFields = null;
            // 
            // uteCbaccount
            // 
            this.uteCbaccount.AllowEmpty = false;
            this.uteCbaccount.AltVisible = false;
            this.uteCbaccount.DictionaryName = null;
            this.uteCbaccount.KSControls = null;
            this.uteCbaccount.LabelControl = null;
            this.uteCbaccount.Location = new System.Drawing.Point(98, 12);
            this.uteCbaccount.Name = "uteCbaccount";
            this.uteCbaccount.OutcomeInfo = null;
            this.uteCbaccount.ProfileKey = null;
            this.uteCbaccount.Schema = null;
            this.uteCbaccount.Size = new System.Drawing.Size(149, 21);
            this.uteCbaccount.TabIndex = 1;
            this.uteCbaccount.VisibleFields = null;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(7, 16);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(80, 14);
            this.ultraLabel1.TabIndex = 34;
            this.ultraLabel1.Text = "Счет бюджета";
            // 
            // utbOK
            // 
            this.utbOK.Anchor = (Core.MonoControls.MonoAnchorStyles)(Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right);
            this.utbOK.Location = new System.Drawing.Point(383, 144);
            this.utbOK.Name = "utbOK";
            this.utbOK.Size = new System.Drawing.Size(75, 23);
            this.utbOK.TabIndex = 7;
            this.utbOK.Text = "ОК";
            this.utbOK.Click += new System.EventHandler(this.utbOK_Click);
            // 
            // ultraGroupBox1
            // 
            monoAppearance2.BackColorAlpha = Core.MonoControls.MonoAlpha.Opaque;
            this.ultraGroupBox1.Appearance = monoAppearance2;
            this.ultraGroupBox1.Controls.Add(this.uteBcorrName);
            this.ultraGroupBox1.Controls.Add(this.uteCbcorr);
            this.ultraGroupBox1.Controls.Add(this.uteBcorrBname);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Location = new System.Drawing.Point(7, 43);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(532, 94);
            this.ultraGroupBox1.TabIndex = 3;
            this.ultraGroupBox1.Text = "Бюджет";
            // 
            // uteBcorrName
            // 
            this.uteBcorrName.AllowEmpty = false;
            this.uteBcorrName.AltVisible = false;
            this.uteBcorrName.DictionaryName = null;
            this.uteBcorrName.KSControls = null;
            this.uteBcorrName.LabelControl = null;
            this.uteBcorrName.Location = new System.Drawing.Point(204, 58);
            this.uteBcorrName.Name = "uteBcorrName";
            this.uteBcorrName.OutcomeInfo = null;
            this.uteBcorrName.ProfileKey = null;
            this.uteBcorrName.ReadOnly = true;
            this.uteBcorrName.Schema = null;
            this.uteBcorrName.Size = new System.Drawing.Size(319, 21);
            this.uteBcorrName.TabIndex = 6;
            this.uteBcorrName.VisibleFields = null;
            // 
            // uteCbcorr
            // 
            this.uteCbcorr.AllowEmpty = false;
            this.uteCbcorr.AltVisible = false;
            this.uteCbcorr.DictionaryName = null;
            this.uteCbcorr.KSControls = null;
            this.uteCbcorr.LabelControl = null;
            this.uteCbcorr.Location = new System.Drawing.Point(104, 58);
            this.uteCbcorr.Name = "uteCbcorr";
            this.uteCbcorr.OutcomeInfo = null;
            this.uteCbcorr.ProfileKey = null;
            this.uteCbcorr.Schema = null;
            this.uteCbcorr.Size = new System.Drawing.Size(94, 21);
            this.uteCbcorr.TabIndex = 5;
            this.uteCbcorr.VisibleFields = null;
            // 
            // uteBcorrBname
            // 
            this.uteBcorrBname.AllowEmpty = false;
            this.uteBcorrBname.AltVisible = false;
            this.uteBcorrBname.DictionaryName = null;
            this.uteBcorrBname.KSControls = null;
            this.uteBcorrBname.LabelControl = null;
            this.uteBcorrBname.Location = new System.Drawing.Point(104, 26);
            this.uteBcorrBname.Name = "uteBcorrBname";
            this.uteBcorrBname.OutcomeInfo = null;
            this.uteBcorrBname.ProfileKey = null;
            this.uteBcorrBname.ReadOnly = true;
            this.uteBcorrBname.Schema = null;
            this.uteBcorrBname.Size = new System.Drawing.Size(419, 21);
            this.uteBcorrBname.TabIndex = 4;
            this.uteBcorrBname.VisibleFields = null;
            // 
            // ultraLabel3
            // 
            monoAppearance3.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel3.Appearance = monoAppearance3;
            this.ultraLabel3.Location = new System.Drawing.Point(8, 62);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(31, 13);
            this.ultraLabel3.TabIndex = 27;
            this.ultraLabel3.Text = "ИНН";
            // 
            // utbCancel
            // 
            this.utbCancel.Anchor = (Core.MonoControls.MonoAnchorStyles)(Core.MonoControls.MonoAnchorStyles.Bottom | Core.MonoControls.MonoAnchorStyles.Right);
            this.utbCancel.DialogResult = Core.MonoControls.MonoDialogResult.Cancel;
            this.utbCancel.Location = new System.Drawing.Point(464, 144);
            this.utbCancel.Name = "utbCancel";
            this.utbCancel.Size = new System.Drawing.Size(75, 23);
            this.utbCancel.TabIndex = 8;
            this.utbCancel.Text = "Отмена";
            // 
            // BudgetAccountView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Core.MonoControls.AutoScaleMode.Font;
            this.Caption = "BudgetAccountView";
            this.Size = new System.Drawing.Size(548, 179);
            this.Controls.Add(this.ksPanel1);
            this.FormBorderStyle = Core.MonoControls.MonoFormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(556, 213);
            this.MinimizeBox = false;
            this.Name = "BudgetAccountView";
            this.Text = "BudgetAccountView";
            this.Load += new System.EventHandler(this.BudgetAccountView_Load);



            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteCsumkind)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteCbaccount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uteBcorrName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteCbcorr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteBcorrBname)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
