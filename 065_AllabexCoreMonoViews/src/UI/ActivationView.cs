/*
 * Shows the activation state of program complexes from the ActivationOutcome held in OutcomeInfo.
 * It turns user actions into the ComplexActivate, RequestGenerate, PropsSave, PortalOpen and
 * BrokerEdit events, and the view itself only raises those events. Draw must run before the user
 * interacts: it hooks the handlers, builds the status-bar link panels and calls BindData, which
 * fills the organisation fields, the feature checkboxes and the complex grid. OnFormViewClosed
 * removes the handlers that Draw added. Before a request or portal action, SetCheck makes sure at
 * least one complex is marked CHECKED. OnRequestGenerated receives a request text back, refreshes
 * the fields, saves the text to a file and can open a mail draft.
 */
namespace Allabex.Core.MonoViews.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Data;
    using System.Text;
    using Abstract;
    using Controls;
    using Core.Configuration;
    using Core.DomainObjects;
    using Core.ResourceProvider;
    using Core.Views.UI;
    using Core.Views.ViewStates;
    using Core.Views.Events;
    using Core.Data.Client;
    using Core.MonoControls;
    using Core.MonoControls.Misc;
    using Core.MonoControls.Binding;
    using Utils;
    using Core.Utils;
    using Core.Utils.WindowsAPI;
    using Forms;
    using Core.MonoControls.Grid;
    using Core.MonoControls.MonoGtkEditors;
    using Core.MonoControls.MonoGtkStatusBar;
    using Core.MonoControls.Dialogs;

    /// <summary>
    /// Представление активации
    /// </summary>
    public class ActivationView : NestedFormView, IActivationView
    {
        #region Properties

        #region Outcome

        /// <summary>
        /// Результат получения информации об активации
        /// </summary>
        private ActivationOutcome Outcome { get { return (ActivationOutcome) OutcomeInfo.Outcome; } }

        #endregion

        #endregion

        #region  Vars

        /// <summary>
        /// Контейнер
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Ctor

        /// <summary>
        /// Конструктор
        /// </summary>
        public ActivationView()
        {
            // Creates every control and field used below, so it must run before the Icon
            // assignment and before Draw touches any control.
            InitializeComponent();
            this.Icon = ResourceProvider.LoadIcon("allabex");
        }

        #endregion

        #region IActivationView Implementation

        #region ComplexActivate

        /// <summary>
        /// Raised by btnActivate_Click with the integer ID of the active grid row; with no
        /// subscriber, the click returns at once.
        /// </summary>
        public event ViewEventHandler<IActivationView, ActivationSetKeyEventArgs> ComplexActivate;

        #endregion

        #region RequestGenerate

        /// <summary>
        /// Raised from the request link only after SetCheck succeeds, carrying the current INN,
        /// organisation name and region text; OnRequestGenerated is the public entry that takes a
        /// request text and mail address back.
        /// </summary>
        public event ViewEventHandler<IActivationView, ActivationRequestGenerateEventArgs> RequestGenerate;

        #endregion

        #region PropsSave

        /// <summary>
        /// Uses ActivationRequestGenerateEventArgs, so a save carries the same three requisite
        /// fields as a request generation.
        /// </summary>
        public event ViewEventHandler<IActivationView, ActivationRequestGenerateEventArgs> PropsSave;

        #endregion

        #region PortalOpen

        /// <summary>
        /// When this has no subscriber, OnLinkLabelPortalClicked treats the portal label as an
        /// ordinary link and passes it to OnLinkClicked.
        /// </summary>
        public event ViewEventHandler<IActivationView, ActivationPortalOpenEventArgs> PortalOpen;

        #endregion

        #region BrokerEdit

        /// <summary>
        /// Raised by the ubAdded button with empty arguments, and only when a handler is attached.
        /// </summary>
        public event ViewEventHandler<IActivationView, BrokerEditEventArgs> BrokerEdit;

        #endregion

        #endregion

        #region AbstractControlView Implementation

        #region Draw

        /// <summary>
        /// Reads Outcome throughout, so OutcomeInfo must already hold an ActivationOutcome; every
        /// handler subscribed here is removed in OnFormViewClosed, so any new subscription needs a
        /// matching removal there.
        /// </summary>
        public override void Draw(IViewState viewState)
        {
            base.Draw(viewState);

            FormUtils.SetPlatformSpecificFont(this);

            // Выделяем ссылку ЛК
            linkLabelPortal.Links.Add(0, linkLabelPortal.Text.Length, ResourceProvider.LoadString("Portal"));
            // The link added above spans the whole label text (start 0, full length) and carries
            // the "Portal" resource string, which is what OnLinkClicked receives when PortalOpen
            // has no subscriber.
            linkLabelPortal.LinkClicked += OnLinkLabelPortalClicked;

            // Заголовок окна и главной надписи
            Text = Outcome.ComplexName + " : Активация комплекса";
            // Appends to the designer text rather than replacing it: version 5 and build 12 give
            // "Версия программного комплекса: 5.12", and a second Draw call would append the
            // number again.
            labelVersion.Text += Outcome.ComplexVersion + "." + Outcome.ComplexBuild;
            labelVersion.Font = new Font(labelVersion.Font, FontStyle.Bold);
            // Unlike labelVersion, this replaces the designer text completely, so repeated calls
            // don't stack.
            labelVersionXpks.Text = String.Format("Версии модулей: xpks.dll: {0}, xpks01.dll: {1}", Outcome.XpksVersion, Outcome.XpksVersion01);
            labelVersionXpks.Font = new Font(labelVersionXpks.Font, FontStyle.Bold);

            // Сетка комплексов
            GridUtils.ConfigureLite(ugComplex);

            // Смена текущей активной строки в комплексах
            ugComplex.AfterRowActivate += OnGridComplexAfterRowActivate;

            // Создать инфо-панели
            CreateStatusPanels();

            // Настроить кнопку копирования кода
            MonoEditorButton button;
            // The designer adds no right-hand buttons to this editor, so this copy button becomes
            // index 0, which the next line and OnFormViewClosed both rely on.
            ultraTextEditorKey.ButtonsRight.Add(button = new MonoEditorButton("copy"));
            button.Appearance.Image = ResourceProvider.LoadImage("copy");

            ultraTextEditorKey.ButtonsRight[0].Click += OnKeyCopyClick;

            // Runs last, so the grid row-activation handler is already attached when BindData sets
            // the first active row.
            BindData();
        }

        #endregion

        #region OnFormViewClosed

        /// <summary>
        /// Закрытие контрола
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Параметры события</param>
        protected override void OnFormViewClosed(object sender, Allabex.Core.MonoControls.MonoFormClosedEventArgs e)
        {
            // Each removal here mirrors a subscription made in Draw, so the view holds no handlers
            // on its controls after closing.
            ugComplex.AfterRowActivate -= OnGridComplexAfterRowActivate;

            linkLabelPortal.LinkClicked -= OnLinkLabelPortalClicked;

            // The count check avoids indexing an empty button collection when the copy button was
            // never added.
            if (ultraTextEditorKey.ButtonsRight.Count > 0)
            {
                ultraTextEditorKey.ButtonsRight[0].Click -= OnKeyCopyClick;
            }

            // Отписка от событий LinkLabel в MonoStatusBar
            foreach (var panel in ultraStatusBar1.Panels.Cast<Allabex.Core.MonoControls.MonoGtkStatusBar.MonoStatusPanel>().Where(panel => panel.Control is MonoLinkLabel))
            {
                ((MonoLinkLabel)panel.Control).LinkClicked -= OnLinkClicked;
            }

            // The base close runs only after all handlers are detached.
            base.OnFormViewClosed(sender, e);
        }

        #endregion

        #endregion

        /// <summary>
        /// Обработка события запроса на активацию услуги
        /// </summary>
        public void OnRequestGenerated(string request, string mailto)
        {
            // Обновить реквизиты
            ultraTextEditorInn.Text = Outcome.OrgInn;
            ultraTextEditorOrgName.Text = Outcome.OrgName;
            ultraTextEditorRegion.Text = Outcome.Region;

            // The three requisite fields above are refreshed even for a null or empty request;
            // only the file and mail steps are skipped.
            if (String.IsNullOrEmpty(request))
                return;

            // The using block disposes the dialog on every path, including cancel.
            using (var dialog = new SaveFileDialog())
            {
                // The filter lists label|pattern pairs; the .txt pair comes first and is the
                // default choice.
                dialog.Filter = "Text files|*.txt|All files (*.*)|*.*";

                // Any result other than Ok writes no file and offers no mail.
                if (dialog.ShowDialog(this) == MonoDialogResult.Ok)
                {
                    // Записать в файл в кодировке Windows-1251
                    System.IO.File.WriteAllText(dialog.FileName, request, Encoding.GetEncoding(1251));

                    // A mail draft is offered only after the file has been written and only when a
                    // recipient address was supplied.
                    if (!string.IsNullOrEmpty(mailto))
                    {
                        // The prompt's caption is the UserApplicationName from the platform
                        // configuration.
                        var result = ChooseBox.Show("Сформировать письмо-заявку для отправки по почте?", CustomSettings<SystemSettings, PlatformConfigSection>.Config.UserApplicationName, ChooseBoxButtons.YesNo, ChooseIcons.Question);
                        if (result == ChooseBoxDialogResult.Yes)
                        {
                            // The recipient must be added before SendMailPopup; the subject is
                            // fixed and the body is the same request text written to the file.
                            var mapinativemethods = new SafeMAPINativeMethods();
                            mapinativemethods.AddRecipientTo(mailto); // кому
                            mapinativemethods.SendMailPopup("Заявка на активацию комплекса", request); // тема, тело сообщения
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Открытие окна Редактирования ответственных
        /// </summary>
        public void OpenBrokerEdit(ProjectClass projectClass)
        {
        }

        #region Bind Data

        /// <summary>
        /// Привязка данных аутентификации
        /// </summary>
        private void BindData()
        {
            // Привязка данных аутентификации
            ControlUtils.BindData(ultraTextEditorKey, "Text", Outcome, "Signature");

            // The signature goes through data binding to the read-only key editor, while the
            // requisite fields are set as plain text copies; user edits reach the presenter only
            // through event arguments, never back into Outcome.
            ultraTextEditorInn.Text = Outcome.OrgInn;
            ultraTextEditorOrgName.Text = Outcome.OrgName;
            ultraTextEditorRegion.Text = Outcome.Region;

            // Тип источника данных
            var sourceType = ApplicationContext.Current.ConnectionSettings.DataSourceType;
            // An unknown data-source type shows an empty string instead of indexing the dictionary
            // with a missing key.
            ultraTextEditorDataSource.Text = !DataProvider.AvailableDataSourceTypes.ContainsKey(sourceType) ? string.Empty : DataProvider.AvailableDataSourceTypes[sourceType];

            // When no PROJECT row is found, the three checkboxes keep their designer state:
            // unchecked and disabled.
            var row = Outcome.GetFirstRow("1", "ID_CODE='PROJECT'");
            if (row != null)
            {
                // DBNull counts as off and any value of 1 or more as on, so PRO = 2 checks the box
                // and 0 leaves it clear; a non-numeric value makes Convert.ToInt32 throw.
                uceProMode.Checked = !(row["PRO"] is DBNull) && Convert.ToInt32(row["PRO"]) >= 1;
                uceSmart.Checked = !(row["REMOTE"] is DBNull) && Convert.ToInt32(row["REMOTE"]) >= 1;
                uceWeb.Checked = !(row["WEB"] is DBNull) && Convert.ToInt32(row["WEB"]) >= 1;
            }

            // Данные для основной сетки
            ugComplex.DataSource = Outcome.Data;
            // SetGrid must follow the DataSource assignment, because it configures the columns and
            // rows that the binding creates.
            SetGrid(ugComplex);

            // An empty table leaves no active row, so btnActivate_Click returns early and SetCheck
            // returns false unless something is already checked.
            if (ugComplex.Rows.Count > 0)
            {
                ugComplex.ActiveRow = ugComplex.Rows[0];
            }
        }

        #endregion

        #region SetGrid

        /// <summary>
        /// Настройка грида
        /// </summary>
        private void SetGrid(MonoGridControl grid)
        {
            // Конфигурация грида
            foreach (MonoGridColumn column in grid.Columns)
            {
                // Every column starts as activate-only; the CHECKED case below is the only one
                // switched to AllowEdit.
                column.CellActivation = MonoActivation.ActivateOnly;

                // Keys are upper-cased before matching, so "Checked" and "CHECKED" behave the
                // same; any column not listed falls to default and is hidden, including new
                // columns added to Outcome.Data.
                switch (column.Key.ToUpper())
                {
                    case "CHECKED":
                        // Only CHECKED is explicitly un-hidden; the other named columns keep
                        // whatever Hidden state the grid gave them.
                        column.Hidden = false;
                        column.Header.Caption = "М";
                        column.Style = MonoGridColumnStyle.CheckBox;
                        column.Width = 20;
                        column.CellActivation = MonoActivation.AllowEdit;
                        break;

                    case "PROGNAME":
                        column.Header.Caption = "Наименование";
                        break;

                    case "CONNECTS_TEXT1":
                        column.Header.Caption = "Подключений";
                        break;

                    case "DATE_UPD":
                        column.Header.Caption = "Дата обновления";
                        break;

                    case "DATE_MAX":
                        column.Header.Caption = "Срок действия";
                        break;

                    default:
                        column.Hidden = true;
                        break;
                }
            }

            // Форматирование строк
            if (grid.Rows.Count > 0)
            {
                // Today is midnight of the current date, so a date equal to today is not in the
                // past: DATE_MAX today gives CompareTo 0 and stays uncoloured, while yesterday
                // gives a positive result and turns red.
                DateTime now = DateTime.Today;
                foreach (MonoGridRow row in grid.Rows)
                {
                    DateTime date;

                    // Both DATE_UPD and DATE_MAX columns must exist; text that doesn't parse under
                    // the current culture leaves the cell colour unchanged.
                    if (DateTime.TryParse(row.Cells["DATE_UPD"].Value.ToString(), out date) && now.CompareTo(date) > 0)
                    {
                        row.Cells["DATE_UPD"].ForeColor = Color.Red;
                    }
                    if (DateTime.TryParse(row.Cells["DATE_MAX"].Value.ToString(), out date) && now.CompareTo(date) > 0)
                    {
                        row.Cells["DATE_MAX"].ForeColor = Color.Red;
                    }
                }
            }

            // Перезагрузка грида
            grid.Update();
        }

        #endregion

        #region OnGridComplexAfterRowActivate

        /// <summary>
        /// Смена текущей строки в грид комплексов
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Параметры события</param>
        private void OnGridComplexAfterRowActivate(object sender, EventArgs e)
        {
            // Requires HTTP_SAIT and E_MAIL columns in Outcome.Data, or the cell lookup fails on
            // every row change.
            var url = ugComplex.ActiveRow.Cells["HTTP_SAIT"].Value.ToString();
            var url1 = ugComplex.ActiveRow.Cells["E_MAIL"].Value.ToString();
        }

        #endregion

        #region InfoPanels

        #region CreateStatusPanels

        /// <summary>
        /// Создание информационных панелей StatusBar
        /// </summary>
        private void CreateStatusPanels()
        {
            // The link offsets below are measured against label texts built from these two
            // constants.
            const string webSite = "www.vendor.example";
            const string mailTo = "support@vendor.example";

            // Панель web-сайта
            var panelSite = ultraStatusBar1.Panels.Add("web", MonoPanelStyle.Control);
            // Each of the two panels takes half of the view's Width as it stands when Draw runs.
            panelSite.Width = Width / 2;
            var linkLabelSite = new MonoLinkLabel
            {
                Text = "Официальный сайт компании Вендорсофт: " + webSite,
                BackColor = Color.Transparent,
            };
            panelSite.Control = linkLabelSite;
            // 38 is the length of the fixed prefix before the address, including its colon and
            // space, so only the address is clickable; changing the prefix text requires changing
            // this offset.
            linkLabelSite.Links.Add(38, webSite.Length, webSite);
            linkLabelSite.LinkClicked += OnLinkClicked;

            // Панель e-mail
            panelSite = ultraStatusBar1.Panels.Add("email", MonoPanelStyle.Control);
            panelSite.Width = Width / 2;
            linkLabelSite = new MonoLinkLabel
            {
                Text = "Email: " + mailTo,
                BackColor = Color.Transparent,
            };
            var mailToLink = linkLabelSite;
            // 7 is the length of "Email: ", so the link starts right after the prefix and covers
            // just the address.
            mailToLink.Links.Add(7, mailTo.Length, mailTo);
            mailToLink.LinkClicked += OnLinkClicked;

            // OnFormViewClosed finds these handlers by scanning panels whose Control is a
            // MonoLinkLabel, so a link label must be set as a panel's Control to be unhooked.
            panelSite.Control = mailToLink;
        }

        #endregion

        #region OnLinkClicked

        /// <summary>
        /// Обработка нажатия ссылки в нижней панели
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Параметры события</param>
        private void OnLinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
        {
            // Link data that isn't a string becomes null here.
            var url = e.Link.LinkData as string;
            // Text starting with "www" or "http" is opened as is; anything else, including the
            // portal resource string when it lacks those prefixes, gets a "mailto:" prefix, and
            // null becomes just "mailto:".
            if (url != null && (url.StartsWith("www") || url.StartsWith("http")))
            {
                System.Diagnostics.Process.Start(url);
            }
            else
            {
                System.Diagnostics.Process.Start("mailto:" + url);
            }
        }

        #endregion

        #endregion

        #region OnKeyCopyClick

        /// <summary>
        /// Обработка нажатия кнопки "Копировать в буфер"
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Параметры события</param>
        private void OnKeyCopyClick(object sender, MonoEditorButtonEventArgs e)
        {
        }

        #endregion

        #region OnHelpButtonClick

        /// <summary>
        /// Обработка нажатия кнопки "Справка"
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Параметры события</param>
        private void ActivationView_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Marks the help request as cancelled for whatever raised the event.
            e.Cancel = true;
        }

        #endregion

        #region Click активация

        #region btnHelpActivate_Click

        /// <summary>
        /// Обработка нажатия кнопки "Справка"
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Параметры события</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region btnActivate_Click

        /// <summary>
        /// Обработка нажатия кнопки "Активация"
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Параметры события</param>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            // Three guards: no subscriber, no active row, or an active row that isn't a data row;
            // any one of them makes the click do nothing.
            if (ComplexActivate == null || ugComplex.ActiveRow == null || !ugComplex.ActiveRow.IsDataRow)
                return;

            var name = ugComplex.ActiveRow.Cells["PROGNAME"].Value.ToString();
            // int.Parse throws a FormatException if the ID cell is empty or not numeric.
            var key = int.Parse(ugComplex.ActiveRow.Cells["ID"].Value.ToString());

            string signature = "";

            // The arguments carry the signature string and the integer ID of the active row.
            ComplexActivate(this, new ActivationSetKeyEventArgs(signature, key));
        }

        #endregion

        #region OnLinkLabelActivationRequestClicked

        private void OnLinkLabelPortalClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
        {
            // With no PortalOpen subscriber, the click is handled like a status-bar link, and
            // SetCheck is not run.
            if (PortalOpen == null)
            {
                OnLinkClicked(sender, e);
                return;
            }

            // SetCheck may mark the active row as CHECKED before the dialog opens, even if the
            // dialog is then cancelled.
            if (!SetCheck())
                return;

            // The dialog is pre-filled with the configured portal address and login; the password
            // comes only from what the user types.
            using (var fm = new FormPortalAddress(
                CustomSettings<SystemSettings, PlatformConfigSection>.Config.PortalAddress,
                CustomSettings<SystemSettings, PlatformConfigSection>.Config.PortalLogin))
            {
                // Any result other than Ok aborts without raising PortalOpen.
                if (fm.ShowDialog(this) != MonoDialogResult.Ok) return;

                // The values are read from the dialog before the using block disposes it.
                PortalOpen(this, new ActivationPortalOpenEventArgs(fm.PortalAddress, fm.PortalLogin, fm.PortalPassword));
            }
        }

        /// <summary>
        /// Отметка комплекса для участия в активации
        /// </summary>
        /// <returns>Проверка отмечен ли хотя бы один комплекс для участия в активации</returns>
        private bool SetCheck()
        {
            // Counts rows in the first DataTable of Outcome.Data whose CHECKED value is exactly 1;
            // DBNull and other values such as 2 are not counted. It reads the DataSet, not the
            // grid.
            var count = ((ActivationOutcome)OutcomeInfo.Outcome).Data.Tables[0].Rows.Cast<DataRow>().Count
                (row => !(row["CHECKED"] is DBNull) && Convert.ToInt32(row["CHECKED"]) == 1);

            // When nothing is checked, the active row is marked instead: if the user ticks
            // nothing, the first row activated by BindData becomes the checked complex.
            if (count == 0)
            {
                // With no active data row there is nothing to mark, so callers abort their action.
                if (ugComplex.ActiveRow == null || !ugComplex.ActiveRow.IsDataRow)
                    return false;

                ugComplex.ActiveRow.Cells["CHECKED"].Value = 1;
            }
            // Returns true either when at least one row was already checked or when the active row
            // has just been marked.
            return true;
        }

        #endregion

        #region OnRequestGeneratedLinkClicked

        private void linkLabelActivationRequest_LinkClicked(object sender, MonoLinkLabelLinkClickedEventArgs e)
        {
            // Uses the same SetCheck gate as the portal path, but has no fallback when
            // RequestGenerate has no subscriber.
            if (!SetCheck())
                return;

            if (RequestGenerate != null)
            {
                // The arguments take the current editor text, so user edits to INN, name and
                // region are included.
                RequestGenerate(this, new ActivationRequestGenerateEventArgs(ultraTextEditorInn.Text, ultraTextEditorOrgName.Text, ultraTextEditorRegion.Text));
            }
        }

        #endregion

        #endregion

        #region OnBrokerEdit

        /// <summary>
        /// Обработка нажатия кнопки "Дополнительно..." в разделе "Ведущий специалист"
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Параметры события</param>
        private void ubAdded_Click(object sender, EventArgs e)
        {
            if (BrokerEdit != null)
            {
                BrokerEdit(this, new BrokerEditEventArgs());
            }
        }

        #endregion

        #region OnActivationSave

        /// <summary>
        /// Обработка нажатия кнопки "Сохранить"
        /// </summary>
        /// <param name="sender">Объект вызвавший событие</param>
        /// <param name="e">Параметры события</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (PropsSave != null)
            {
                // Sends the same three fields as the request link, without the SetCheck gate.
                PropsSave(this, new ActivationRequestGenerateEventArgs(ultraTextEditorInn.Text, ultraTextEditorOrgName.Text, ultraTextEditorRegion.Text));
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Освобождение занятых ресурсов.
        /// </summary>
        /// <param name="disposing">Признак необхдимости освобождения управляемых ресурсов.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container stays null in InitializeComponent, so this branch is
            // skipped there, but base.Dispose always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelVersion = new Core.MonoControls.MonoLabel();
            this.btnHelp = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.label1 = new Core.MonoControls.MonoLabel();
            this.btnClose = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ultraTextEditorRegion = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraTextEditorKey = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraGroupBox1 = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
            this.linkLabel1 = new Core.MonoControls.MonoLinkLabel();
            this.ultraTextEditorDataSource = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.label4 = new Core.MonoControls.MonoLabel();
            this.uceWeb = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.uceSmart = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.uceProMode = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.ugComplex = new Core.MonoControls.Grid.MonoGridControl();
            this.linkLabelPortal = new Core.MonoControls.MonoLinkLabel();
            this.labelVersionXpks = new Core.MonoControls.MonoLabel();
            this.label5 = new Core.MonoControls.MonoLabel();
            this.ugParameters = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
            this.label2 = new Core.MonoControls.MonoLabel();
            this.ultraTextEditorOrgName = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraTextEditorInn = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.ubAdded = new Allabex.Core.MonoControls.Misc.MonoButton();
            this.ultraStatusBar1 = new Core.MonoControls.MonoGtkStatusBar.MonoStatusBar();
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelVersion.Location = new System.Drawing.Point(12, 8);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(217, 13);
            this.labelVersion.TabIndex = 18;
            this.labelVersion.Text = "Версия программного комплекса: ";
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnHelp.Location = new System.Drawing.Point(614, 507);
            this.btnHelp.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 22;
            this.btnHelp.Text = "Справка";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Наименование региона:";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.btnClose.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnClose.Location = new System.Drawing.Point(697, 507);
            this.btnClose.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 23;
            this.btnClose.Text = "Закрыть";
            // 
            // ultraTextEditorRegion
            // 
            this.ultraTextEditorRegion.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraTextEditorRegion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraTextEditorRegion.Location = new System.Drawing.Point(162, 20);
            this.ultraTextEditorRegion.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.ultraTextEditorRegion.Name = "uteRegion";
            this.ultraTextEditorRegion.Size = new System.Drawing.Size(589, 21);
            this.ultraTextEditorRegion.TabIndex = 1;
            // 
            // ultraTextEditorKey
            // 
            this.ultraTextEditorKey.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraTextEditorKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraTextEditorKey.Location = new System.Drawing.Point(11, 113);
            this.ultraTextEditorKey.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.ultraTextEditorKey.Name = "uteKey";
            this.ultraTextEditorKey.ReadOnly = true;
            this.ultraTextEditorKey.Size = new System.Drawing.Size(740, 21);
            this.ultraTextEditorKey.TabIndex = 25;
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this.linkLabel1);
            this.ultraGroupBox1.Controls.Add(this.ultraTextEditorDataSource);
            this.ultraGroupBox1.Controls.Add(this.label4);
            this.ultraGroupBox1.Controls.Add(this.uceWeb);
            this.ultraGroupBox1.Controls.Add(this.uceSmart);
            this.ultraGroupBox1.Controls.Add(this.uceProMode);
            this.ultraGroupBox1.Controls.Add(this.ugComplex);
            this.ultraGroupBox1.Controls.Add(this.linkLabelPortal);
            this.ultraGroupBox1.Location = new System.Drawing.Point(14, 186);
            this.ultraGroupBox1.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(758, 313);
            this.ultraGroupBox1.TabIndex = 21;
            this.ultraGroupBox1.Text = "Программные комплексы/подкомплексы";
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.Location = new System.Drawing.Point(220, 291);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(127, 13);
            this.linkLabel1.TabIndex = 33;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Ввести ключ активации";
            // 
            // ultraTextEditorDataSource
            // 
            this.ultraTextEditorDataSource.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.ultraTextEditorDataSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraTextEditorDataSource.Location = new System.Drawing.Point(56, 247);
            this.ultraTextEditorDataSource.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.ultraTextEditorDataSource.Name = "uteDataSource";
            this.ultraTextEditorDataSource.ReadOnly = true;
            this.ultraTextEditorDataSource.Size = new System.Drawing.Size(159, 21);
            this.ultraTextEditorDataSource.TabIndex = 32;
            // 
            // label4
            // 
            this.label4.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(8, 251);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 31;
            this.label4.Text = "СУБД:";
            // 
            // uceWeb
            // 
            this.uceWeb.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.uceWeb.AutoSize = true;
            this.uceWeb.Enabled = false;
            this.uceWeb.Location = new System.Drawing.Point(407, 270);
            this.uceWeb.Name = "uceWeb";
            this.uceWeb.Size = new System.Drawing.Size(120, 17);
            this.uceWeb.TabIndex = 30;
            this.uceWeb.Text = "Подключения Web";
            // 
            // uceSmart
            // 
            this.uceSmart.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.uceSmart.AutoSize = true;
            this.uceSmart.Enabled = false;
            this.uceSmart.Location = new System.Drawing.Point(407, 250);
            this.uceSmart.Name = "uceSmart";
            this.uceSmart.Size = new System.Drawing.Size(198, 17);
            this.uceSmart.TabIndex = 29;
            this.uceSmart.Text = "Удаленные подключения СМАРТ";
            // 
            // uceProMode
            // 
            this.uceProMode.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.uceProMode.AutoSize = true;
            this.uceProMode.Enabled = false;
            this.uceProMode.Location = new System.Drawing.Point(274, 250);
            this.uceProMode.Name = "uceProMode";
            this.uceProMode.Size = new System.Drawing.Size(81, 17);
            this.uceProMode.TabIndex = 28;
            this.uceProMode.Text = "Режим Про";
            // 
            // ugComplex
            // 
            this.ugComplex.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ugComplex.Location = new System.Drawing.Point(11, 19);
            this.ugComplex.Name = "ugComplex";
            this.ugComplex.Size = new System.Drawing.Size(740, 222);
            this.ugComplex.TabIndex = 2;
            this.ugComplex.Text = "ultraGrid1";
            // 
            // linkLabelPortal
            // 
            this.linkLabelPortal.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Left)));
            this.linkLabelPortal.AutoSize = true;
            this.linkLabelPortal.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelPortal.Location = new System.Drawing.Point(8, 291);
            this.linkLabelPortal.Name = "linkLabelPortal";
            this.linkLabelPortal.Size = new System.Drawing.Size(173, 13);
            this.linkLabelPortal.TabIndex = 24;
            this.linkLabelPortal.TabStop = true;
            this.linkLabelPortal.Text = "Отправить запрос на активацию";
            // 
            // labelVersionXpks
            // 
            this.labelVersionXpks.AutoSize = true;
            this.labelVersionXpks.BackColor = System.Drawing.Color.Transparent;
            this.labelVersionXpks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelVersionXpks.Location = new System.Drawing.Point(382, 8);
            this.labelVersionXpks.Name = "labelVersionXpks";
            this.labelVersionXpks.Size = new System.Drawing.Size(112, 13);
            this.labelVersionXpks.TabIndex = 19;
            this.labelVersionXpks.Text = "Версии модулей: ";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(8, 51);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(283, 13);
            this.label5.TabIndex = 22;
            this.label5.Text = "ИНН и Наименование организации пользователя ПО:";
            // 
            // ugParameters
            // 
            this.ugParameters.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ugParameters.Controls.Add(this.label2);
            this.ugParameters.Controls.Add(this.ultraTextEditorKey);
            this.ugParameters.Controls.Add(this.ultraTextEditorOrgName);
            this.ugParameters.Controls.Add(this.ultraTextEditorInn);
            this.ugParameters.Controls.Add(this.label5);
            this.ugParameters.Controls.Add(this.label1);
            this.ugParameters.Controls.Add(this.ultraTextEditorRegion);
            this.ugParameters.Location = new System.Drawing.Point(14, 35);
            this.ugParameters.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.ugParameters.Name = "ugParameters";
            this.ugParameters.Size = new System.Drawing.Size(758, 143);
            this.ugParameters.TabIndex = 20;
            this.ugParameters.Text = "Параметры активации";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(8, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 13);
            this.label2.TabIndex = 26;
            this.label2.Text = "Код сигнатуры:";
            // 
            // ultraTextEditorOrgName
            // 
            this.ultraTextEditorOrgName.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ultraTextEditorOrgName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraTextEditorOrgName.Location = new System.Drawing.Point(162, 68);
            this.ultraTextEditorOrgName.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.ultraTextEditorOrgName.Name = "uteOrgName";
            this.ultraTextEditorOrgName.Size = new System.Drawing.Size(589, 21);
            this.ultraTextEditorOrgName.TabIndex = 24;
            // 
            // ultraTextEditorInn
            // 
            this.ultraTextEditorInn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ultraTextEditorInn.Location = new System.Drawing.Point(11, 68);
            this.ultraTextEditorInn.Margin = new Allabex.Core.MonoControls.MonoPadding(4);
            this.ultraTextEditorInn.Name = "uteInn";
            this.ultraTextEditorInn.Size = new System.Drawing.Size(119, 21);
            this.ultraTextEditorInn.TabIndex = 23;
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ubAdded);
            this.ksPanel1.Controls.Add(this.labelVersion);
            this.ksPanel1.Controls.Add(this.btnHelp);
            this.ksPanel1.Controls.Add(this.btnClose);
            this.ksPanel1.Controls.Add(this.ultraGroupBox1);
            this.ksPanel1.Controls.Add(this.ugParameters);
            this.ksPanel1.Controls.Add(this.labelVersionXpks);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(784, 538);
            this.ksPanel1.TabIndex = 16;
            // 
            // ubAdded
            // 
            this.ubAdded.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ubAdded.Location = new System.Drawing.Point(491, 507);
            this.ubAdded.Name = "ubAdded";
            this.ubAdded.Size = new System.Drawing.Size(116, 23);
            this.ubAdded.TabIndex = 24;
            this.ubAdded.Text = "Дополнительно...";
            this.ubAdded.Click += new System.EventHandler(this.ubAdded_Click);
            // 
            // ultraStatusBar1
            // 
            this.ultraStatusBar1.Location = new System.Drawing.Point(0, 538);
            this.ultraStatusBar1.Name = "ultraStatusBar1";
            this.ultraStatusBar1.Size = new System.Drawing.Size(784, 23);
            this.ultraStatusBar1.TabIndex = 15;
            // 
            // ActivationView
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Size = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.ksPanel1);
            this.Controls.Add(this.ultraStatusBar1);
            this.Name = "ActivationView";
            this.Text = "Активация комплекса";
        }
        private MonoLabel label1;
        private MonoButton btnHelp;
        /// <summary>
        /// This button is both AcceptButton and CancelButton and returns Cancel, so Enter and
        /// Escape both close the view through it.
        /// </summary>
        private MonoButton btnClose;
        private MonoTextEditor ultraTextEditorRegion;
        /// <summary>
        /// Shows the bound Signature value and is read-only; its first right-hand button is the
        /// copy button added in Draw.
        /// </summary>
        private MonoTextEditor ultraTextEditorKey;
        private MonoGroupBox ultraGroupBox1;
        private MonoGroupBox ugParameters;
        private MonoLabel label2;
        private MonoTextEditor ultraTextEditorOrgName;
        private MonoTextEditor ultraTextEditorInn;
        /// <summary>
        /// Holds the two link panels built by CreateStatusPanels.
        /// </summary>
        private MonoStatusBar ultraStatusBar1;
        /// <summary>
        /// Wired in InitializeComponent to ubAdded_Click, which raises BrokerEdit.
        /// </summary>
        private MonoButton ubAdded;
        private MonoLabel label4;
        private MonoTextEditor ultraTextEditorDataSource;
        /// <summary>
        /// This and the next two checkboxes are disabled, display-only flags set from the PROJECT
        /// row in BindData.
        /// </summary>
        private MonoCheckEditor uceWeb;
        private MonoCheckEditor uceSmart;
        private MonoCheckEditor uceProMode;
        private MonoLinkLabel linkLabel1;
        #endregion

        private MonoLabel labelVersionXpks;

        private MonoLabel labelVersion;

        private MonoLabel label5;
        
        /// <summary>
        /// Bound to Outcome.Data; CHECKED is its only editable column, and its active row feeds
        /// btnActivate_Click and SetCheck.
        /// </summary>
        private MonoGridControl ugComplex;
        
        /// <summary>
        /// Its single link spans the whole label text; a click goes to PortalOpen, or to
        /// OnLinkClicked when PortalOpen has no subscriber.
        /// </summary>
        private MonoLinkLabel linkLabelPortal;

        private Controls.KSPanel ksPanel1;
    }
}
