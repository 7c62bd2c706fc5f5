/*
 * Shows a small dialog with one multiline text box and OK/Cancel buttons, where the text can be
 * typed or filled from a dictionary lookup. When a dictionary code is given, OnLoad attaches a
 * getDict call schema and a dictionary button to the text box. Pressing that button raises
 * DictionaryCallEvent, which starts a MacroSequence. When the sequence finishes, it runs the
 * "DictionaryComplete" task on this form. That task copies the chosen records into
 * SelectedRecords, SelectedText and Link, which the caller reads after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Core.DomainModels;
using Allabex.Core.Tasks;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Meta.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews;
using Allabex.Core.MonoViews.Controls;
using Allabex.Meta.Views.Objects;
using System.Drawing;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Utils;
using Allabex.Meta.DomainControllers;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;


namespace Allabex.Meta.MonoViews.Forms
{
    /// <summary>
    /// Dialog form whose result is read from SelectedText, Link and SelectedRecords. The OK and
    /// Cancel buttons carry DialogResult values.
    /// </summary>
    public class InputForm : MonoForm
    {
        /// <summary>
        /// Текст
        /// </summary>
        public string SelectedText
        {
            get => uteRecord.Text;
            set => uteRecord.Text = value;
        }

        /// <summary>
        /// Ссылка
        /// </summary>
        public string Link
        {
            get => link;
            set => link = value;
        }

        /// <summary>
        /// Выбранные записи
        /// </summary>
        public List<Dictionary<string, object>> SelectedRecords
        {
            get => selectedRecords;
            set => selectedRecords = value;
        }

        #region Параметры словаря

        /// <summary>
        /// Set only by the parameterised constructors. An empty or null dictionary code turns the
        /// dialog into a plain text input with no dictionary button.
        /// </summary>
        private string m_dictionaryCode;
        private string m_openCode;
        private string m_closeCode;
        private bool m_multiSelect;

        #endregion

        #region Приватные поля

        /// <summary>
        /// Stays null until a dictionary selection completes with records, and also stays null when
        /// no close code was given.
        /// </summary>
        private string link;
        private List<Dictionary<string, object>> selectedRecords;

        #endregion

        #region Элементы управления

        private KSPanel ksPanel1;
        private KSPanel ksPanel2;
        private MonoButton btnOK;
        private KSPanel ksPanel3;
        private KSControls.KSTextBox2 uteRecord;
        private MonoButton btnCancel;
        private System.ComponentModel.IContainer components = null;

        #endregion

       public InputForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Single-selection variant: passes multiSelect as false, so Mode is "0" and only the first
        /// record is used.
        /// </summary>
        public InputForm(string dictionaryCode, string openCode, string closeCode) : this(dictionaryCode, openCode, closeCode, false)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist before the fields
        /// are stored.
        /// </summary>
        public InputForm(string dictionaryCode, string openCode, string closeCode, bool multiSelect)
            : this()
        {
            m_dictionaryCode = dictionaryCode;
            m_openCode = openCode;
            m_closeCode = closeCode;
            m_multiSelect = multiSelect;
        }

        #region Приватные методы

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FormUtils.SetPlatformSpecificFont(this);
            // The schema, event handler and dictionary button are only set up when a dictionary
            // code was supplied.
            if (!string.IsNullOrEmpty(m_dictionaryCode))
            {

                uteRecord.Schema = new ControlSchema2
                {
                    ControlDictionaryMethod = new Functions
                    {
                        Items = new[]
                        {
                            new FunctionsFunction
                            {
                                // The same open code is passed as both cDictFields and cColFields.
                                // Mode becomes "1" when multi-select is on and "0" otherwise.
                                Name = "getDict",
                                Param = new[]
                                {
                                    new FunctionsFunctionParam
                                    {
                                        Name = "cDict",
                                        Type = "string",
                                        Value = m_dictionaryCode
                                    },
                                    new FunctionsFunctionParam
                                    {
                                        Name = "cDictFields",
                                        Type = "string",
                                        Value = m_openCode
                                    },
                                    new FunctionsFunctionParam
                                    {
                                        Name = "cColFields",
                                        Type = "string",
                                        Value = m_openCode
                                    },
                                    new FunctionsFunctionParam
                                    {
                                        Name = "Mode",
                                        Type = "string",
                                        Value = m_multiSelect?1.ToString():0.ToString()
                                    }
                                }
                            }
                        }
                    }
                };
                // Subscribed here and removed in OnClosed, so the handler lives only as long as
                // the form is open.
                uteRecord.DictionaryCallEvent += new EventHandler<DictionaryArguments>(uteRecord_DictionaryCallEvent);
                uteRecord.AddButtonDict();
            }
            // Puts focus in the text box whether or not the dictionary is enabled.
            uteRecord.Select();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            uteRecord.DictionaryCallEvent -= uteRecord_DictionaryCallEvent;

        }

        void uteRecord_DictionaryCallEvent(object sender, DictionaryArguments e)
        {
            // TaskHolder is this form, and PrepareCallbackTasks names the "DictionaryComplete"
            // task, which matches the Task attribute on OnStepComplete.
            MacroSequence macroSequence = new MacroSequence(null, e.Functions) { TaskHolder = this };
            PrepareDictionaryArguments(macroSequence, e);
            PrepareCallbackTasks(macroSequence);

            MacroFunctionsManager2.ExecuteNextStep(null, macroSequence);
        }

        /// <summary>
        /// Заполняет поля соответствующими параметрами для передачи в макрофункцию
        /// </summary>
        protected void PrepareDictionaryArguments(MacroSequence macroSequence, DictionaryArguments dictionaryArguments)
        {
            macroSequence.DoNotAnimate = dictionaryArguments.DoNotAnimate;
            // Falls back to row 0 when the control supplies no state info.
            macroSequence.DataIndex = dictionaryArguments.ControlStateInfo != null ? dictionaryArguments.ControlStateInfo.RowIndex : 0;
            // Stores the event arguments under CurrentControlState so OnStepComplete can read the
            // selection back from them.
            macroSequence.Arguments.Add(MacroSequenceArguments.CurrentControlState, dictionaryArguments);
        }

        protected void PrepareCallbackTasks(MacroSequence macroSequence)
        {
            macroSequence.OnCompleteStepTaskName = "DictionaryComplete";
        }

        [Task("DictionaryComplete")]
        public void OnStepComplete(MacroSequence macro)
        {
            DictionaryArguments arguments = (DictionaryArguments)macro.Arguments[MacroSequenceArguments.CurrentControlState];

            // An empty or null selection leaves the current text, link and records unchanged.
            if (arguments.SelectedRecords != null && arguments.SelectedRecords.Count != 0)
            {
                SelectedRecords = arguments.SelectedRecords;
                uteRecord.Text = GetRecordText(arguments, m_openCode);
                // The link always comes from the first selected record's close-code column, even
                // in multi-select mode.
                Link = string.IsNullOrEmpty(m_closeCode) ? null : arguments.GetRecordValue(0, m_closeCode);
            }
        }
      

        /// <summary>
        /// Builds the display text from the open-code column. For example, multi-select records
        /// with values " A " and "B" become "A, " and "B, ", and then "A, B" once the trailing
        /// comma and spaces are trimmed.
        /// </summary>
        private string GetRecordText(DictionaryArguments arguments, string openCode)
        {
            if (m_multiSelect)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (Dictionary<string, object> record in arguments.SelectedRecords)
                {
                    sb.AppendFormat("{0}, ", record[openCode].ToString().Trim());
                }
                return sb.ToString().TrimEnd(',', ' ');
            }
            else
            {
                // In single-select mode only the first record's value is shown.
                return arguments.GetRecordValue(0, openCode);
            }
        }

        #endregion

        #region Код конструктора формы

        /// <summary>
        /// Disposes the designer component container, if one exists, before the base form releases
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: a 36-pixel button panel is docked at the bottom, and a fill panel holds an inner
        /// panel with 5-pixel padding around the multiline text box. Escape triggers btnCancel
        /// through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            ksPanel1 = new KSPanel();
            btnCancel = new MonoButton();
            btnOK = new MonoButton();
            ksPanel2 = new KSPanel();
            ksPanel3 = new KSPanel();
            uteRecord = new KSControls.KSTextBox2();
            //
            // ksPanel1
            //
            ksPanel1.AutoScroll = false;
            ksPanel1.Controls.Add(btnCancel);
            ksPanel1.Controls.Add(btnOK);
            ksPanel1.Dock = MonoDockStyle.Bottom;
            ksPanel1.Location = new Point(0, 101);
            ksPanel1.Name = "ksPanel1";
            ksPanel1.Size = new Size(473, 36);
            ksPanel1.TabIndex = 0;
            //
            // btnCancel
            //
            btnCancel.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnCancel.DialogResult = MonoDialogResult.Cancel;
            btnCancel.Location = new Point(385, 6);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Отмена";
            //
            // btnOK
            //
            btnOK.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            btnOK.DialogResult = MonoDialogResult.OK;
            btnOK.Location = new Point(304, 6);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 0;
            btnOK.Text = "ОК";
            //
            // ksPanel2
            //
            ksPanel2.AutoScroll = false;
            ksPanel2.Controls.Add(ksPanel3);
            ksPanel2.Dock = MonoDockStyle.Fill;
            ksPanel2.Location = new Point(0, 0);
            ksPanel2.Name = "ksPanel2";
            ksPanel2.Size = new Size(473, 101);
            ksPanel2.TabIndex = 1;
            //
            // ksPanel3
            //
            ksPanel3.AutoScroll = false;
            ksPanel3.Controls.Add(uteRecord);
            ksPanel3.Dock = MonoDockStyle.Fill;
            ksPanel3.Location = new Point(0, 0);
            ksPanel3.Name = "ksPanel3";
            ksPanel3.Padding = new MonoPadding(5);
            ksPanel3.Size = new Size(473, 101);
            ksPanel3.TabIndex = 0;
            //
            // uteRecord
            //
            uteRecord.AllowEmpty = false;
            uteRecord.AltVisible = false;
            uteRecord.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            uteRecord.DictionaryEnabled = false;
            uteRecord.DictionaryName = null;
            uteRecord.DisableChangeBackColor = false;
            uteRecord.DoNotShowSelectForm = false;
            uteRecord.KSControls = null;
            uteRecord.LabelControl = null;
            uteRecord.Location = new Point(5, 5);
            uteRecord.Multiline = true;
            uteRecord.Name = "uteRecord";
            uteRecord.OutcomeInfo = null;
            uteRecord.ProfileKey = null;
            uteRecord.RealSelectionStart = 0;
            uteRecord.SaveTextInProfile = false;
            uteRecord.Schema = null;
            uteRecord.Size = new Size(463, 91);
            uteRecord.TabIndex = 1;
            uteRecord.VisibleFields = null;
            //
            // InputForm
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Size = new Size(473, 137);
            Controls.Add(ksPanel2);
            Controls.Add(ksPanel1);
            FormBorderStyle = MonoFormBorderStyle.SizableToolWindow;
            MinimumSize = new Size(480, 120);
            Name = "InputForm";
            ShowInTaskbar = false;
            StartPosition = MonoFormStartPosition.CenterParent;
            Text = "InputForm";
        }

        #endregion
    }
}
