/*
 * Shows an HTML report inside a nested form view, with a close button and an optional continue
 * button. The HTML text, data source and failure state are passed straight through to an
 * HtmlBrowser control. On the view path, Draw reads the ProtocolModel from OutcomeInfo, fills the
 * form through ShowProtocol and then sets the data source before base drawing. When the form has
 * no parent, it loads its saved profile once its handle is created and saves the profile on
 * closing unless the close is cancelled. After closing it raises ProtocolClosed with a flag that
 * is true unless the dialog ended with Ignore.
 */
using System;
using Allabex.Core.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UI.Abstract;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.ViewRenderMode;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using System.ComponentModel;
using Unity;

namespace Allabex.Core.MonoViews.Forms
{
    /// <summary>
    /// Форма отчета
    /// </summary>
    [ViewRenderMode(ViewRenderMode.Html)]
    public class HtmlForm : NestedFormView, IHtmlProtocol
    {
        #region Designer fields

        private KSPanel ksPanel1;
        private KSPanel ksPanel3;
        private MonoButton btnClose;
        private MonoButton btnIgnore;
        private HtmlBrowser htmlBrowser1;
        private IContainer components = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Создает новый экземпляр класса.
        /// </summary>
        [InjectionConstructor]
        public HtmlForm()
        {
            // AutoScaleMode is turned off before the controls are built, which leaves scaling to
            // the FormUtils.ScaleForm call that follows.
            this.AutoScaleMode = AutoScaleMode.None;

            this.InitializeComponent();

            FormUtils.ScaleForm(this);
            FormUtils.SetPlatformSpecificFont(this);
            
            this.Icon = Allabex.Core.ResourceProvider.ResourceProvider.LoadIcon("allabex");
        }

        /// <summary>
        /// For example, HtmlForm("X") becomes HtmlForm("X", string.Empty, false): no HTML and no
        /// continue button.
        /// </summary>
        public HtmlForm(string caption)
            : this(caption, false)
        { }

        public HtmlForm(string caption, bool allowIgnoring)
            : this(caption, string.Empty, allowIgnoring)
        { }

        /// <summary>
        /// Shows the given HTML with only the close button.
        /// </summary>
        public HtmlForm(string caption, string htmlText)
            : this(caption, htmlText, false)
        { }

        /// <summary>
        /// The parameterless constructor runs first, so the browser and buttons exist before these
        /// properties touch them.
        /// </summary>
        public HtmlForm(string caption, string htmlText, bool allowIgnoring)
            : this()
        {
            this.Text = caption;
            this.HtmlText = htmlText;
            this.AllowIgnoring = allowIgnoring;
        }

        #endregion

        #region Public members

        /// <summary>
        /// Получает или задает флаг, указывающий на то, отображается ли кнопка игнорирования
        /// </summary>
        public bool AllowIgnoring
        {
            get 
            {
                // The flag is stored only as the continue button's visibility.
                return this.btnIgnore.Visible;
            }
            set 
            {
                // True shows both buttons labelled as continue and cancel; false hides the
                // continue button and labels the remaining one as close.
                if (value)
                {
                    this.btnIgnore.Visible = true;
                    this.btnIgnore.Text = "Продолжить";
                    this.btnClose.Visible = true;
                    this.btnClose.Text = "Отменить";
                }
                else
                {
                    this.btnIgnore.Visible = false;
                    this.btnClose.Visible = true;
                    this.btnClose.Text = "Закрыть";
                }
            }
        }

        /// <summary>
        /// Получает или устанавливает DataSource HTML мои навигации и действий с отчетом,
        /// функциональность
        /// </summary>
        public DataSource DataSource
        {
            get 
            {
                return this.htmlBrowser1.DataSource;
            }
            set 
            {
                this.htmlBrowser1.DataSource = value;
            }
        }

        /// <summary>
        /// Получает или устанавливает сообщение о сохранении перед закрытием и возвращает ли метод значение
        /// </summary>
        public string MessageToSaveBeforeClosing { get; set; }

        /// <summary>
        /// Получает или устанавливает строку, содержащую HTML-текст.
        /// </summary>
        public string HtmlText
        {
            get 
            {
                return this.htmlBrowser1.HtmlText;
            }
            set 
            {
                this.htmlBrowser1.HtmlText = value;
            }
        }

        /// <summary>
        /// Read-only; it reports the browser's own failure state.
        /// </summary>
        public bool IsFailed
        {
            get { return this.htmlBrowser1.IsFailed; }
        }

        #endregion

        #region Public events
        /// <summary>
        /// Raised from OnFormViewClosed once the form has closed.
        /// </summary>
        public event System.EventHandler<HtmlProtocolEventArgs> ProtocolClosed;
        #endregion

        #region Protected methods

        /// <summary>
        /// Обработчик события создания дескриптора окна.
        /// Загружает профиль формы, если у нее нет родителя.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // A null Parent means the form stands as its own window; embedded forms skip profile
            // loading.
            base.OnHandleCreated(e);

            if (this.Parent == null)
                FormUtils.LoadProfile(this, this.Name);
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Метод загружает данную html-страницу из указанного файла
        /// </summary>
        public void OpenHtmlFile(string fileName)
        {
            this.htmlBrowser1.OpenHtmlFile(fileName);
        }

        #endregion

        #region Private handlers

        /// <summary>
        /// Обработчик события <see cref="MonoControl.Click"/>.
        /// Устанавливает свойств <see cref="MonoForm.DialogResult">форму</see>
        /// в <see cref="MonoDialogResult.Ignore"/> и закрывает форму.
        /// </summary>
        private void btnIgnore_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so OnFormViewClosed sees Ignore and ProtocolClosed
            // reports false.
            this.DialogResult = MonoDialogResult.Ignore;
            this.Close();
        }

        /// <summary>
        /// Обработчик события <see cref="MonoControl.Click"/>.
        /// Устанавливает свойств <see cref="MonoForm.DialogResult">форму</see> 
        /// в <see cref="MonoDialogResult.Cancel"/> и закрывает форму.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Cancel is not Ignore, so closing this way makes ProtocolClosed report true.
            this.DialogResult = MonoDialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region IMessageBoxHost implementation

        /// <summary>
        /// Отображает протокол. 
        /// Если <paramref name="caption"/> пуста, то заголовком отображаемого окна
        /// становится строка <c>"Отчет"</c>, иначе становится <paramref name="caption"/>.
        /// Выставляет свойства <see cref="MonoForm.MinimizeBox"/> и <see cref="MonoForm.ShowInTaskbar"/>
        /// в <c>true</c> и <c>false</c> соответственно.
        /// </summary>
        /// <param name="caption">Заголовок</param>
        /// <param name="htmlResult">HTML-данные</param>
        /// <param name="allowIgnoring">
        /// Нужно ли показывать кнопку игнорирования
        /// </param>
        /// 
        /// <returns>Обьект, реализующий <see cref="IHtmlProtocol"/></returns>
        public IHtmlProtocol ShowProtocol(string caption, HtmlResult htmlResult, bool allowIgnoring)
        {
            // A null or empty caption falls back to the default title; for example, "" gives
            // "Отчет".
            this.Caption = !string.IsNullOrEmpty(caption) ? caption : "Отчет";
            // htmlResult is dereferenced without a check, so a null argument throws
            // NullReferenceException.
            this.HtmlText = htmlResult.HtmlCode;
            this.AllowIgnoring = allowIgnoring;
            this.MinimizeBox = true;
            this.ShowInTaskbar = false;

            // Returns the form itself, so the caller holds it through IHtmlProtocol.
            return this; 
        }

        #endregion

        public override void Draw(IViewState viewState)
        {
            // Both casts throw if OutcomeInfo is not a ProtocolModel or its Outcome is not an
            // HtmlResult, and Draw always passes false, so this path never shows the continue
            // button.
            this.ShowProtocol(((ProtocolModel)OutcomeInfo).Title, (HtmlResult)OutcomeInfo.Outcome, false);
            this.DataSource = OutcomeInfo.DataSource;
            base.Draw(viewState);
        }

        protected override void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
        {
            // The base handler runs first so e.Cancel reflects its decision, and the profile is
            // saved only when the close goes ahead and the form has no parent.
            base.OnFormViewClosing(sender, e);

            if(!e.Cancel && this.Parent == null)
                FormUtils.SaveProfile(this, this.Name);
        }

        protected override void OnFormViewClosed(object sender, MonoFormClosedEventArgs e)
        {
            base.OnFormViewClosed(sender, e);
            // The null check skips raising when nothing is subscribed; otherwise Ignore gives
            // false, and Cancel or any other result gives true.
            if (this.ProtocolClosed != null)
            {
                this.ProtocolClosed(this, new HtmlProtocolEventArgs(this.DialogResult != MonoDialogResult.Ignore));
            }
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both buttons start visible and btnClose is the CancelButton, so until AllowIgnoring is
        /// set the parameterless constructor leaves the continue button showing.
        /// </summary>
        private void InitializeComponent()
        {
            this.ksPanel1 = new KSPanel();
            this.ksPanel3 = new KSPanel();
            this.btnClose = new MonoButton();
            this.btnIgnore = new MonoButton();
            this.htmlBrowser1 = new HtmlBrowser();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.htmlBrowser1);
            this.ksPanel1.Controls.Add(this.ksPanel3);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.TabIndex = 0;
            // 
            // ksPanel3
            // 
            this.ksPanel3.AutoScroll = false;
            this.ksPanel3.Controls.Add(this.btnClose);
            this.ksPanel3.Controls.Add(this.btnIgnore);
            this.ksPanel3.Dock = MonoDockStyle.Bottom;
            this.ksPanel3.Location = new System.Drawing.Point(0, 454);
            this.ksPanel3.Name = "ksPanel3";
            this.ksPanel3.Size = new System.Drawing.Size(524, 48);
            this.ksPanel3.TabIndex = 26;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnClose.DialogResult = MonoDialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(442, 13);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 11;
            this.btnClose.Text = "Закрыть";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnIgnore
            // 
            this.btnIgnore.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnIgnore.DialogResult = MonoDialogResult.Ignore;
            this.btnIgnore.Location = new System.Drawing.Point(356, 13);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(80, 23);
            this.btnIgnore.TabIndex = 10;
            this.btnIgnore.Text = "Продолжить";
            this.btnIgnore.Click += new EventHandler(this.btnIgnore_Click);
            // 
            // htmlBrowser1
            // 
            this.htmlBrowser1.Dock = MonoDockStyle.Fill;
            this.htmlBrowser1.Location = new System.Drawing.Point(0, 0);
            this.htmlBrowser1.Name = "htmlBrowser1";
            this.htmlBrowser1.TabIndex = 27;
            // 
            // HtmlForm
            // 
            this.CancelButton = this.btnClose;
            this.Size = new System.Drawing.Size(524, 502);
            this.Controls.Add(this.ksPanel1);
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "HtmlForm";
            this.Text = "Отчет";
        }

        #endregion
    }
}
