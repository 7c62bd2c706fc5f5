/*
 * Edits the settings of a scheduled currency-rate loading task. The constructor sets up the
 * currency box to call the "getDict" function on the DICTIONARY_CURRENCY dictionary. Draw takes a
 * TaskSettingsViewState and keeps its LoadCurrencySettings. It binds the holiday checkbox and the
 * proxy fields both ways to that object and fills the currency text by hand. SetCurrency later
 * replaces the currency map on the same settings object, so Draw must run first. The proxy group's
 * Enabled state always follows the use-proxy checkbox.
 */
using System;
using System.Collections.Generic;
using Allabex.Core.MonoControls;
using Allabex.Core.Views.UI;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.Views;
using Allabex.Budget.Views;
using Allabex.Budget.DomainObjects;
using Allabex.Core.Collections;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Views.ViewStates.TaskScheduler;
using Allabex.Core.DomainObjects;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Budget.MonoViews.UI
{
    public class LoadCurrencySettingsView : Allabex.Meta.MonoViews.UI.BaseDocumentEditView, Allabex.Budget.Views.ILoadCurrencySettingsView
    {
        /// <summary>
        /// Настройки задачи
        /// </summary>
        private LoadCurrencySettings m_triggerSettings;

        /// <summary>
        /// Конструктор
        /// </summary>
        public LoadCurrencySettingsView()
        {
            // Dispose skips disposing the container while components is null, so it stays null
            // unless InitializeComponent assigns it.
            components = null;
            InitializeComponent();

            //Workaround: использовать шрифт в редакторах и 
            //указывать в соответствии со свойствами системы. Requerement Cb00090556
            FormUtils.SetPlatformSpecificFont(this);

            // Set after InitializeComponent, which assigns AutoScaleMode.Font; placed earlier, the
            // designer value would win.
            AutoScaleMode = AutoScaleMode.None;
            // Subscribed after InitializeComponent so the checkbox already exists.
            uceUseProxy.CheckedChanged += Control_CheckedChanged;

            // The designer leaves Schema null, so the dictionary call is defined here. It passes
            // the dictionary code plus a Mode of "2" and a CacheOff of "true", all as string
            // parameters.
            uteCurrency.Schema = new ControlSchema2 
            { 
                DictionaryCode = "DICTIONARY_CURRENCY", 
                ControlDictionaryMethod = new Functions 
                {
                    Items = new []
                    {
                        new FunctionsFunction
                        {
                            Name = "getDict",
                            Param = new []
                            {
                                new FunctionsFunctionParam()
                                {
                                    Name = "cDict",
                                    Type =  "string",
                                    Value = "DICTIONARY_CURRENCY"
                                },
                                new FunctionsFunctionParam()
                                {
                                    Name = "Mode",
                                    Type =  "string",
                                    Value = 2.ToString()
                                },
                            new FunctionsFunctionParam()
                            {
                                Name = "CacheOff",
                                Type = "string",
                                Value = "true"
                            }
                            }
                        }
                    }
                }
            };

            // Called only after Schema is assigned above.
            uteCurrency.Initialize();

            uteCurrency.DictionaryCallEvent += DictionaryCallEventHandler;
        }

        /// <summary>
        /// Обработчик события isCheckedChanged всех CheckBox-ов
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы события</param>
        private void Control_CheckedChanged(object sender, EventArgs e)
        {
            // Also fires when the data binding in Draw pushes UseProxy into the checkbox.
            FixEnabledState();
        }

        /// <summary>
        /// Фикс состояния активности контролов
        /// </summary>
        private void FixEnabledState()
        {
            ugbProxy.Enabled = uceUseProxy.Checked;
        }

        /// <summary>
        /// Отображение выбранной задачи
        /// </summary>
        /// <param name="viewState">Состояние задачи</param>
        public override void Draw(IViewState viewState)
        {
            // Any other state type makes Draw return early, without binding anything or calling
            // base.Draw.
            var state = viewState as TaskSettingsViewState;

            if (state == null)
            {
                return;
            }

            // Checkboxes are disabled, while the text and numeric editors are only made read-only.
            // The currency box's dictionary button is disabled as well.
            if (state.ReadOnlySettings)
            {
                uceUseProxy.Enabled = false;
                uceIgnoreHolidays.Enabled = false;
                uteCurrency.ReadOnly =
                    uneProxyTimeout.ReadOnly =
                    uteProxyPassword.ReadOnly =
                    uteProxyLogin.ReadOnly =
                    uneProxyServerPort.ReadOnly =
                    uteProxyServer.ReadOnly = true;

                uteCurrency.DisableButtonDict(true);
            }

            // The cast throws InvalidCastException if Settings is not a LoadCurrencySettings. The
            // stored reference is what SetCurrency later modifies.
            m_triggerSettings = (LoadCurrencySettings)state.Settings;

            // Currency is not data-bound: the text is rebuilt from the map here and again in
            // SetCurrency.
            uteCurrency.Text = GetCurrency(m_triggerSettings.Currency);
            // OnPropertyChanged writes each change into the settings object as it happens, not
            // when the control is validated.
            uceIgnoreHolidays.DataBindings.Add("Checked", m_triggerSettings, "IgnoreHolidays").DataSourceUpdateMode =
                MonoDataSourceUpdateMode.OnPropertyChanged;

            uceUseProxy.DataBindings.Add("Checked", m_triggerSettings, "UseProxy").DataSourceUpdateMode =
                MonoDataSourceUpdateMode.OnPropertyChanged;

            uteProxyServer.DataBindings.Add("Text", m_triggerSettings, "ProxyServer").DataSourceUpdateMode =
                MonoDataSourceUpdateMode.OnPropertyChanged;

            uneProxyServerPort.DataBindings.Add("Value", m_triggerSettings, "ProxyServerPort")
                .DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;

            uteProxyLogin.DataBindings.Add("Text", m_triggerSettings, "ProxyLogin").DataSourceUpdateMode =
                MonoDataSourceUpdateMode.OnPropertyChanged;

            // The editor works on the DecryptedProxyPassword property, not on a ProxyPassword
            // property.
            uteProxyPassword.DataBindings.Add("Text", m_triggerSettings, "DecryptedProxyPassword")
                .DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;

            uneProxyTimeout.DataBindings.Add("Value", m_triggerSettings, "ProxyTimeout").DataSourceUpdateMode =
                MonoDataSourceUpdateMode.OnPropertyChanged;

            // Run after the bindings so the group state matches the bound UseProxy value, even if
            // binding raised no CheckedChanged.
            FixEnabledState();

            base.Draw(viewState);
        }

        /// <summary>
        /// Получение валют
        /// </summary>
        /// <param name="currency">Коллекция валют</param>
        /// <returns>Строка валют</returns>
        private static string GetCurrency(Dictionary<int, string> currency)
        {
            // Joins the values in dictionary enumeration order with ";" plus a line break. For
            // example, {1:"USD", 2:"EUR"} gives "USD;\r\nEUR", an empty map gives "", and a null
            // map throws.
            var currencies = string.Empty;

            foreach (var value in currency.Values)
            {
                // The separator depends on the text built so far, not on the position. So {1:"",
                // 2:"EUR"} gives "EUR" with no leading separator.
                if (!string.IsNullOrEmpty(currencies))
                {
                    currencies += ";\r\n";
                }

                currencies += value;
            }
            
            return currencies;
        }

        /// <summary>
        /// Добавление категорий в настройки
        /// </summary>
        /// <param name="currency">Категории</param>
        public void SetCurrency(SerializableDictionary<int, string> currency)
        {
            // m_triggerSettings is set only in Draw. Calling this before Draw throws
            // NullReferenceException.
            m_triggerSettings.Currency = currency;

            uteCurrency.Text = GetCurrency(m_triggerSettings.Currency);
        }

        /// <summary>
        /// Освобождение занятых ресурсов
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components may still be null here, hence the check before disposing it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Allabex.Core.MonoControls.MonoAppearance monoAppearance3 = new Allabex.Core.MonoControls.MonoAppearance();
            Allabex.Core.MonoControls.MonoAppearance monoAppearance4 = new Allabex.Core.MonoControls.MonoAppearance();
            this.ksPanel1 = new Allabex.Core.MonoViews.Controls.KSPanel();
            this.uceIgnoreHolidays = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.ugbProxy = new Allabex.Core.MonoControls.Misc.MonoGroupBox();
            this.uneProxyTimeout = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericEditor();
            this.ultraLabel7 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel6 = new Allabex.Core.MonoControls.MonoLabel();
            this.uneProxyServerPort = new Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericEditor();
            this.uteProxyPassword = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.uteProxyLogin = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.uteProxyServer = new Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor();
            this.ultraLabel5 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel4 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel3 = new Allabex.Core.MonoControls.MonoLabel();
            this.ultraLabel2 = new Allabex.Core.MonoControls.MonoLabel();
            this.uceUseProxy = new Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor();
            this.ksSeparatorLine2 = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
            this.uteCurrency = new Allabex.Meta.MonoViews.KSControls.KSTextBox2();
            this.ultraLabel1 = new Allabex.Core.MonoControls.MonoLabel();
            this.ksSeparatorLine1 = new Allabex.Core.MonoViews.Controls.KSSeparatorLine();
            this.ksPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uceIgnoreHolidays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbProxy)).BeginInit();
            this.ugbProxy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneProxyTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneProxyServerPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteProxyPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteProxyLogin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteProxyServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uceUseProxy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteCurrency)).BeginInit();
            this.SuspendLayout();
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.ksSeparatorLine1);
            this.ksPanel1.Controls.Add(this.uceIgnoreHolidays);
            this.ksPanel1.Controls.Add(this.ugbProxy);
            this.ksPanel1.Controls.Add(this.uceUseProxy);
            this.ksPanel1.Controls.Add(this.ksSeparatorLine2);
            this.ksPanel1.Controls.Add(this.uteCurrency);
            this.ksPanel1.Controls.Add(this.ultraLabel1);
            this.ksPanel1.Dock = Allabex.Core.MonoControls.MonoDockStyle.Fill;
            this.ksPanel1.Location = new System.Drawing.Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new System.Drawing.Size(471, 287);
            this.ksPanel1.TabIndex = 0;
            // 
            // uceIgnoreHolidays
            // 
            this.uceIgnoreHolidays.Location = new System.Drawing.Point(12, 120);
            this.uceIgnoreHolidays.Name = "uceIgnoreHolidays";
            this.uceIgnoreHolidays.Size = new System.Drawing.Size(447, 20);
            this.uceIgnoreHolidays.TabIndex = 68;
            this.uceIgnoreHolidays.Text = "Не учитывать выходные и праздничные дни";
            // 
            // ugbProxy
            // 
            this.ugbProxy.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            monoAppearance3.BackColorAlpha = Allabex.Core.MonoControls.MonoAlpha.UseAlphaLevel;
            this.ugbProxy.Appearance = monoAppearance3;
            this.ugbProxy.Controls.Add(this.uneProxyTimeout);
            this.ugbProxy.Controls.Add(this.ultraLabel7);
            this.ugbProxy.Controls.Add(this.ultraLabel6);
            this.ugbProxy.Controls.Add(this.uneProxyServerPort);
            this.ugbProxy.Controls.Add(this.uteProxyPassword);
            this.ugbProxy.Controls.Add(this.uteProxyLogin);
            this.ugbProxy.Controls.Add(this.uteProxyServer);
            this.ugbProxy.Controls.Add(this.ultraLabel5);
            this.ugbProxy.Controls.Add(this.ultraLabel4);
            this.ugbProxy.Controls.Add(this.ultraLabel3);
            this.ugbProxy.Controls.Add(this.ultraLabel2);
            this.ugbProxy.Location = new System.Drawing.Point(12, 172);
            this.ugbProxy.Name = "ugbProxy";
            this.ugbProxy.Size = new System.Drawing.Size(447, 105);
            this.ugbProxy.TabIndex = 67;
            // 
            // uneProxyTimeout
            // 
            this.uneProxyTimeout.Location = new System.Drawing.Point(131, 70);
            this.uneProxyTimeout.MaskDisplayMode = Allabex.Core.MonoControls.MonoWinMaskedEdit.MonoMaskMode.KeepLiterals;
            this.uneProxyTimeout.MaxValue = ((System.IComparable)(3600));
            this.uneProxyTimeout.MinValue = ((System.IComparable)(0));
            this.uneProxyTimeout.Name = "uneProxyTimeout";
            this.uneProxyTimeout.NullText = "0";
            this.uneProxyTimeout.PromptChar = ' ';
            this.uneProxyTimeout.Size = new System.Drawing.Size(72, 21);
            this.uneProxyTimeout.SpinButtonDisplayStyle = Allabex.Core.MonoControls.MonoButtonDisplayStyle.OnMouseEnter;
            this.uneProxyTimeout.TabIndex = 95;
            // 
            // ultraLabel7
            // 
            this.ultraLabel7.Location = new System.Drawing.Point(218, 74);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(100, 23);
            this.ultraLabel7.TabIndex = 94;
            this.ultraLabel7.Text = "секунд";
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.Location = new System.Drawing.Point(6, 74);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(119, 23);
            this.ultraLabel6.TabIndex = 93;
            this.ultraLabel6.Text = "Таймаут сервера:";
            // 
            // uneProxyServerPort
            // 
            this.uneProxyServerPort.Location = new System.Drawing.Point(301, 12);
            this.uneProxyServerPort.MaskDisplayMode = Allabex.Core.MonoControls.MonoWinMaskedEdit.MonoMaskMode.KeepLiterals;
            this.uneProxyServerPort.MaxValue = ((System.IComparable)(65535));
            this.uneProxyServerPort.MinValue = ((System.IComparable)(0));
            this.uneProxyServerPort.Name = "uneProxyServerPort";
            this.uneProxyServerPort.NullText = "0";
            this.uneProxyServerPort.PromptChar = ' ';
            this.uneProxyServerPort.Size = new System.Drawing.Size(55, 21);
            this.uneProxyServerPort.SpinButtonDisplayStyle = Allabex.Core.MonoControls.MonoButtonDisplayStyle.OnMouseEnter;
            this.uneProxyServerPort.TabIndex = 89;
            // 
            // uteProxyPassword
            // 
            this.uteProxyPassword.Location = new System.Drawing.Point(259, 41);
            this.uteProxyPassword.Name = "uteProxyPassword";
            this.uteProxyPassword.Size = new System.Drawing.Size(97, 21);
            this.uteProxyPassword.TabIndex = 87;
            // 
            // uteProxyLogin
            // 
            this.uteProxyLogin.Location = new System.Drawing.Point(72, 41);
            this.uteProxyLogin.Name = "uteProxyLogin";
            this.uteProxyLogin.Size = new System.Drawing.Size(109, 21);
            this.uteProxyLogin.TabIndex = 86;
            // 
            // uteProxyServer
            // 
            this.uteProxyServer.Location = new System.Drawing.Point(72, 12);
            this.uteProxyServer.Name = "uteProxyServer";
            this.uteProxyServer.Size = new System.Drawing.Size(166, 21);
            this.uteProxyServer.TabIndex = 85;
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.Location = new System.Drawing.Point(253, 16);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(42, 23);
            this.ultraLabel5.TabIndex = 84;
            this.ultraLabel5.Text = "Порт:";
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Location = new System.Drawing.Point(191, 43);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(62, 23);
            this.ultraLabel4.TabIndex = 83;
            this.ultraLabel4.Text = "Пароль:";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Location = new System.Drawing.Point(7, 45);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(59, 23);
            this.ultraLabel3.TabIndex = 82;
            this.ultraLabel3.Text = "Имя:";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Location = new System.Drawing.Point(6, 16);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(60, 23);
            this.ultraLabel2.TabIndex = 81;
            this.ultraLabel2.Text = "Сервер:";
            // 
            // uceUseProxy
            // 
            this.uceUseProxy.Location = new System.Drawing.Point(12, 146);
            this.uceUseProxy.Name = "uceUseProxy";
            this.uceUseProxy.Size = new System.Drawing.Size(342, 20);
            this.uceUseProxy.TabIndex = 66;
            this.uceUseProxy.Text = "Использовать прокси-сервер для связи с сервисом ЦБ";
            // 
            // ksSeparatorLine2
            // 
            this.ksSeparatorLine2.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ksSeparatorLine2.Location = new System.Drawing.Point(360, 158);
            this.ksSeparatorLine2.Name = "ksSeparatorLine2";
            this.ksSeparatorLine2.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
            this.ksSeparatorLine2.Size = new System.Drawing.Size(99, 2);
            this.ksSeparatorLine2.TabIndex = 65;
            this.ksSeparatorLine2.TabStop = false;
            // 
            // uteCurrency
            // 
            this.uteCurrency.AllowEmpty = false;
            this.uteCurrency.AltVisible = false;
            this.uteCurrency.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.uteCurrency.DictionaryEnabled = false;
            this.uteCurrency.DictionaryName = null;
            this.uteCurrency.DisableChangeBackColor = false;
            this.uteCurrency.DoNotShowSelectForm = false;
            this.uteCurrency.KSControls = null;
            this.uteCurrency.LabelControl = null;
            this.uteCurrency.Location = new System.Drawing.Point(12, 41);
            this.uteCurrency.Multiline = true;
            this.uteCurrency.Name = "uteCurrency";
            this.uteCurrency.OutcomeInfo = null;
            this.uteCurrency.ProfileKey = null;
            this.uteCurrency.ReadOnly = true;
            this.uteCurrency.SaveTextInProfile = false;
            this.uteCurrency.Schema = null;
            this.uteCurrency.Size = new System.Drawing.Size(447, 73);
            this.uteCurrency.TabIndex = 11;
            this.uteCurrency.VisibleFields = null;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            monoAppearance4.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Appearance = monoAppearance4;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 12);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(447, 23);
            this.ultraLabel1.TabIndex = 12;
            this.ultraLabel1.Text = "Валюта для загрузки курсов:";
            // 
            // ksSeparatorLine1
            // 
            this.ksSeparatorLine1.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)(((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
            | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
            this.ksSeparatorLine1.Location = new System.Drawing.Point(304, 132);
            this.ksSeparatorLine1.Name = "ksSeparatorLine1";
            this.ksSeparatorLine1.Orientation = Allabex.Core.MonoControls.MonoOrientation.Horizontal;
            this.ksSeparatorLine1.Size = new System.Drawing.Size(155, 2);
            this.ksSeparatorLine1.TabIndex = 69;
            this.ksSeparatorLine1.TabStop = false;
            // 
            // LoadCurrencySettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
            this.Controls.Add(this.ksPanel1);
            this.Name = "LoadCurrencySettingsView";
            this.Size = new System.Drawing.Size(471, 287);
            this.Text = "LoadCurrencySettingsView";
            this.ksPanel1.ResumeLayout(false);
            this.ksPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uceIgnoreHolidays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbProxy)).EndInit();
            this.ugbProxy.ResumeLayout(false);
            this.ugbProxy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uneProxyTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneProxyServerPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteProxyPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteProxyLogin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteProxyServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uceUseProxy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uteCurrency)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private Allabex.Core.MonoViews.Controls.KSPanel ksPanel1;
        /// <summary>
        /// Multiline and read-only by design, so the user does not type currencies into it. Its
        /// text comes only from GetCurrency.
        /// </summary>
        private Allabex.Meta.MonoViews.KSControls.KSTextBox2 uteCurrency;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel1;
        private Allabex.Core.MonoViews.Controls.KSSeparatorLine ksSeparatorLine2;
        /// <summary>
        /// Holds the proxy server, port, login, password and timeout editors. FixEnabledState
        /// enables or disables the group as a whole.
        /// </summary>
        private Allabex.Core.MonoControls.Misc.MonoGroupBox ugbProxy;
        /// <summary>
        /// The designer limits the port to the range 0–65535, with "0" shown for a null value.
        /// </summary>
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericEditor uneProxyServerPort;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteProxyPassword;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteProxyLogin;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteProxyServer;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel5;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel4;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel3;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel2;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor uceUseProxy;
        /// <summary>
        /// The designer limits the timeout to 0–3600, and the label next to it reads "секунд".
        /// </summary>
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoNumericEditor uneProxyTimeout;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel7;
        private Allabex.Core.MonoControls.MonoLabel ultraLabel6;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoCheckEditor uceIgnoreHolidays;
        private Allabex.Core.MonoViews.Controls.KSSeparatorLine ksSeparatorLine1;
        #endregion

    }
}
