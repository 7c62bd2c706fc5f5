/*
 * Base edit form for a document, built on the toolbar-aware document view. It adds a "* " caption
 * marker for unsaved changes, control lookup by schema code for status updates and focus moves,
 * and dictionary calls that carry the current row index of each data table. It also runs a closing
 * handshake through DocumentClosing. The lookups GetControlByCode, GetDataRowIndex, ActiveField
 * and PrimaryControl are virtual and return null, 0 or success here, so derived views supply the
 * real answers. SuppressFormClosing is shared state: OnLoad clears it, while ForcedToClose and a
 * FormClose answer set it, and OnFormViewClosing asks subscribers only while it is clear.
 * AddReadOnlyStatusPanel builds or removes a warning panel from the outcome's read-only flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Events;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkStatusBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Meta.DomainModels;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using RelationalOutcome = Allabex.Core.Data.RelationalOutcome;

namespace Allabex.Meta.MonoViews.UI
{
    /// <summary>
    /// Базовый класс формы редактирования документа
    /// </summary>
    public class BaseDocumentEditView : BaseDocumentView, IBaseDocumentEditView
    {
        /// <summary>
        /// Raised by FireDictionarySelect only after the arguments' DataIndexes have been refilled.
        /// </summary>
        public event EventHandler<DictionaryArguments> DictionaryCallEvent;
        /// <summary>
        /// Raised from OnFormViewClosing unless closing is suppressed; the subscriber's
        /// ClosingResult can cancel the close or mark it as final.
        /// </summary>
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentSyncWithClientDataEventArgs> DocumentSyncWithClientData;
        public event EventHandler<DocumentEventArgs> DocumentControl;
        /// <summary>
        /// Событие возникает при попытке сохранения документа
        /// </summary>
        public event EventHandler<DocumentEventArgs> DocumentSave;
        
        /// <summary>
        /// Событие возникает после Show
        /// </summary>
        public event EventHandler<DataEventArgs<IBaseDocumentEditView>> ViewShown;

        /// <summary>
        /// Текущий активный код поля
        /// </summary>
        public virtual string ActiveField
        {
            // Base views report no active field (null).
            get { return default(string); }
        }
        
        public BaseDocumentEditView()
        {
        }

        /// <summary>
        /// Установить заголовок формы согласно внутреннему состоянию документа
        /// </summary>
        public virtual void SetCaption()
        {
            // Re-applies the current caption so that its "* " marker follows the present
            // HasChanges state.
            SetCaption(Caption);
        }

        public override void SetCaption(string caption)
        {
            // Only edit outcomes track changes, so any other outcome type, or an empty caption,
            // leaves the caption as it is.
            if (!(OutcomeInfo is DocumentEditOutcomeInfo) || string.IsNullOrEmpty(caption)) return;
            // The marker is never doubled: with HasChanges, "Order" becomes "* Order" and "*
            // Order" stays; without changes, "* Order" becomes "Order". Caption is assigned
            // directly here rather than through the base overload's Invoke.
            Caption = ((DocumentEditOutcomeInfo)OutcomeInfo).HasChanges
                                  ? caption.StartsWith("* ") ? caption : "* " + caption
                                  : caption.StartsWith("* ") ? caption.Substring(2) : caption;
        }

        /// <summary>
        /// Установить состояние контрола
        /// </summary>
        /// <param name="controlSchema">Схема контрола</param>
        /// <param name="controlStateInfo">Состояние контрола</param>
        public virtual void SetControlStatus(ControlSchema2 controlSchema, ControlStateInfo controlStateInfo)
        {
            // Schemas without an object code are ignored.
            if (controlSchema == null || String.IsNullOrEmpty(controlSchema.ObjectCode))
            {
                return;
            }
            // Falls back to ObjectCodeForValidation when the main code resolves to nothing; with
            // this class's GetControlByCode both lookups give null and nothing happens.
            object control = GetControlByCode(controlSchema.ObjectCode) ?? GetControlByCode(controlSchema.ObjectCodeForValidation);
            // Controls that do not implement IValidateControl are skipped silently.
            if (control is IValidateControl)
            {
                ((IValidateControl)control).SetControlStatus(controlStateInfo, ToolTipManager);
            }
        }

        /// <summary>
        /// Перейти к следующему контролу
        /// </summary>
        public void MoveNextControl()
        {
            // When focus is on a child of a validate control, its parent is used instead; only one
            // level up is checked, and deeper nesting does nothing.
            if (ActiveControl == null) return;

            var isParent = false;
            if (!(ActiveControl is IValidateControl))
            {
                if (!(ActiveControl.Parent is IValidateControl))
                {
                    return;
                }
                else
                {
                    isParent = true;
                }
            }

            var parent = isParent ? ActiveControl.Parent : ActiveControl;
            // The move is requested with a Readonly state and an Undefined status.
            var controlStateInfo = new ControlStateInfo
            {
                State = ControlState.Readonly,
                Status = ControlStatus.Undefined
            };
            ((IValidateControl)parent).MoveNextControl(controlStateInfo);
        }

        /// <summary>
        /// Перейти к следующему контролу
        /// </summary>
        /// <param name="controlSchema">Схема контрола</param>
        /// <param name="controlStateInfo">Состояние контрола</param>
        public void MoveNextControl(ControlSchema2 controlSchema, ControlStateInfo controlStateInfo)
        {
            if (controlSchema == null || String.IsNullOrEmpty(controlSchema.ObjectCode))
            {
                return;
            }
            // Same lookup and fallback as SetControlStatus, but the caller's state is passed on
            // unchanged.
            object control = GetControlByCode(controlSchema.ObjectCode) ?? GetControlByCode(controlSchema.ObjectCodeForValidation);
            if (control is IValidateControl)
            {
                ((IValidateControl)control).MoveNextControl(controlStateInfo);
            }
        }

        /// <summary>
        /// Получить ссылку на контрол по объекту его схемы
        /// </summary>
        /// <param name="objectCode">Код объекта схемы контрола</param>
        /// <returns></returns>
        public virtual object GetControlByCode(string objectCode)
        {
            // Returns null here; derived forms map schema codes to their controls.
            return null;
        }
        
        public void FireDictionarySelect(DictionaryArguments dictionaryArguments)
        {
            // Any DataIndexes set by the caller are replaced before subscribers see the arguments.
            dictionaryArguments.DataIndexes = PrepareActiveDataIndexes();
            if (DictionaryCallEvent != null)
            {
                DictionaryCallEvent(this, dictionaryArguments);
            }
        }
        
        /// <summary>
        /// Получить активные индексы для документов справочников
        /// </summary>
        /// <returns>Индукса таблиц со строкой, отмеченной как текущая (если строка назначена)</returns>
        public virtual Dictionary<int, int> PrepareActiveDataIndexes()
        {
            var dataIndexes = new Dictionary<int, int>();
            // Keys are 1-based table positions in DataSet order: tables A and B give {1: row of A,
            // 2: row of B}. The result is empty when the outcome is not relational or has no data.
            if (OutcomeInfo.Outcome is RelationalOutcome && ((RelationalOutcome)OutcomeInfo.Outcome).Data != null)
            {
                var i = 1;
                foreach (DataTable table in ((RelationalOutcome)OutcomeInfo.Outcome).Data.Tables)
                {
                    dataIndexes.Add(i++, GetDataRowIndex(table.TableName));
                }
            }
            return dataIndexes;
        }

        protected virtual void DictionaryCallEventHandler(object sender, DictionaryArguments e)
        {
            // Lets a control's dictionary request flow through the same path as a direct call, so
            // indexes are always attached.
            FireDictionarySelect(e);
        }

        /// <summary>Принудительное закрытие</summary>
        public void ForcedToClose()
        {
            // Set before closing so that OnFormViewClosing skips DocumentClosing and subscribers
            // cannot veto a forced close.
            SuppressFormClosing = true;
            // Отменяем в случае если форма закрыта внешним образом, то есть происходит dispose
            if (Disposing || !Visible) return;
            base.Close();
        }

        /// <summary>
        /// Обновить заголовок и панель инструментов в случае изменения данных.
        /// </summary>
        /// <param name="state"></param>
        public virtual void UpdateOnDataChanged(object state)
        {
            // State must be an object[] whose element 1 is a bool; any other shape throws a cast
            // or index exception. Element 0 is not read here.
            var dataChanged = (bool)((object[])state)[1];
            if (dataChanged)
            {
                SetCaption();
                UpdateToolbar();
            }
            // Runs whether or not data changed, so an open protocol loses AllowIgnoring after
            // every notification.
            if (Protocol != null)
            {
                Protocol.AllowIgnoring = false;
            }
        }

        /// <summary>
        /// Обновить заголовок и панель инструментов
        /// </summary>
        /// <param name="state"></param>
        public virtual void UpdateOnDataAccepted(object state)
        {
            // The state argument is ignored; caption and toolbar are always refreshed.
            SetCaption();
            UpdateToolbar();
        }

        /// <summary>
        /// Вычисляет информацию активного контрола
        /// </summary>
        /// <returns></returns>
        public DictionaryArguments GetActiveControlInfo()
        {
            // Resolves the control that really holds focus, starting from ActiveControl.
            var ctrl = ControlUtils.GetActiveControl(ActiveControl);
            if (ctrl == null) return null;

            var isParent = false;
            // As in MoveNextControl, a focused child of a dictionary control is resolved to its
            // direct parent only.
            if (!(ctrl is IDictionaryControl))
            {
                if (!(ctrl.Parent is IDictionaryControl))
                {
                    return null;
                }
                else
                {
                    isParent = true;
                }
            }
            var res = isParent ? ((IDictionaryControl)ctrl.Parent).GetControlInfo() : ((IDictionaryControl)ctrl).GetControlInfo();
            // A null answer from the control is returned as is, without indexes.
            if (res != null)
            {
                res.DataIndexes = PrepareActiveDataIndexes();
            }
            return res;
        }

        /// <summary>
        /// Проверка первичных полей (срабатывает при отправке документа в обработку)
        /// </summary>
        /// <param name="htmlMessage"></param>
        /// <returns></returns>
        public virtual bool PrimaryControl(out string htmlMessage)
        {
            // The base accepts every document with an empty message.
            htmlMessage = string.Empty;
            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In the designer, the outcome-dependent setup below is skipped.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;
            // Refreshes caption and toolbar once data exists; the state passed is not used.
            UpdateOnDataAccepted(OutcomeInfo);
            // Cleared after loading so that a normal close asks DocumentClosing subscribers first.
            SuppressFormClosing = false;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (ViewShown != null)
            {
                ViewShown(this, new DataEventArgs<IBaseDocumentEditView>(this));
            }
        }

        protected override void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
        {
            base.OnFormViewClosing(sender, e);
            // A cancel already set by the base handler ends processing here.
            if (e.Cancel) return;
            if (!SuppressFormClosing)
            {
                if (DocumentClosing != null)
                {
                    // Casts OutcomeInfo to DocumentOutcomeInfo, so other outcome types throw
                    // InvalidCastException.
                    var de = new DocumentClosingEventArgs((DocumentOutcomeInfo)OutcomeInfo);
                    DocumentClosing(this, de);
                    // Any other result leaves both e.Cancel and the flag unchanged and the close
                    // goes on; FormClose also sets the flag so that a repeated closing pass does
                    // not ask again.
                    switch (de.ClosingResult)
                    {
                        case DocumentClosingResult.FormNotClose:
                            e.Cancel = true;
                            break;
                        case DocumentClosingResult.FormClose:
                            SuppressFormClosing = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Получить индекс текущей строки в переданной таблице
        /// </summary>
        /// <param name="tableName">Название сетки на форме</param>
        /// <returns>Целочисленный индех текущей строки</returns>
        public virtual int GetDataRowIndex(string tableName)
        {
            // Returns row 0 here; derived forms look up the grid by table name.
            return 0;
        }

        protected void AddReadOnlyStatusPanel()
        {
            // The panel is shown for read-only or partially available documents and removed
            // otherwise; OutcomeInfo must be a DocumentEditOutcomeInfo.
            if (((DocumentEditOutcomeInfo)OutcomeInfo).Outcome.ReadOnly ||
                ((DocumentEditOutcomeInfo)OutcomeInfo).Outcome.PartiallyAvailable)
            {
                var protocol = ((DocumentEditOutcomeInfo)OutcomeInfo).Outcome.AccessProtocol;
                if (string.IsNullOrEmpty(protocol))
                {
                    // A missing protocol is only logged; the panel is still shown with the generic
                    // read-only text.
                    ErrorHelper.LogError(string.Format("Документ {0} (линк {1}) запрещен для редактирования, но не задан протокол", ((DocumentEditOutcomeInfo)OutcomeInfo).ObjectCode, ((DocumentEditOutcomeInfo)OutcomeInfo).Outcome.Link));
                }
                // Reuses the panel stored under the key, so repeated calls do not add duplicates.
                var statusPanel = GetStatusPanel(CAUTION_STATUS_BAR)
                                  ?? AddStatusPanel(CAUTION_STATUS_BAR, MonoPanelStyle.Text);
                var image = new MonoPictureBox
                {
                    Image = ResourceProvider.LoadImage("warning"),
                    AutoSize = true,
                    BackColor = Color.Transparent,
                    Location = new Point(0, 0),
                };
                // Sizes the picture box to the bitmap so that the label can be placed after its
                // real width.
                image.Size = image.Image.Size;
                // The label sits 1 px right of the icon, and long protocols are cut: an
                // 80-character text shows its first 50 characters plus "...", 53 in all.
                var label = new MonoLabel
                {
                    BackColor = Color.Transparent,
                    Location = new Point(image.Width + 1, 0),
                    TextAlign = ContentAlignment.MiddleLeft,
                    ForeColor = Color.Firebrick,
                    Text = String.IsNullOrEmpty(protocol) ? "Только для чтения" :
                           protocol.Length > 50 ? protocol.Substring(0, 50) + "..." : protocol,
                };
                // Measures with the status bar font so that the label is exactly as large as its
                // text.
                using (var g = label.CreateGraphics())
                {
                    var measure = g.MeasureString(label.Text, SystemFonts.StatusFont);
                    label.Width = (int)measure.Width;
                    label.Height = (int)measure.Height;
                }
                // Container width ends at the label's right edge; height is the taller of label
                // and icon.
                var monoUserControl = new MonoUserControl
                {
                    BackColor = Color.Transparent,
                    Size = new Size(label.Left + label.Width, Math.Max(label.Height, image.Height))
                };
                monoUserControl.Controls.Add(image);
                monoUserControl.Controls.Add(label);
                statusPanel.Control = monoUserControl;
                // Fixed sizing keeps the panel at the content width instead of letting the bar
                // stretch it.
                statusPanel.SizingMode = MonoPanelSizingMode.FixedSize;
                statusPanel.Width = monoUserControl.Width;
                // The tooltip carries the full, untruncated protocol text.
                statusPanel.ToolTipText = "Только для чтения - " + protocol;
                var toolTipInfo = new MonoToolTipInfo { ToolTipText = statusPanel.ToolTipText };
                // Short delay so that the full text appears quickly over the truncated label.
                ToolTipManager.InitialDelay = 100;
                ToolTipManager.SetUltraToolTip(image, toolTipInfo);
                ToolTipManager.SetUltraToolTip(label, toolTipInfo);
                image.Visible = true;
            }
            else
            {
                RemoveStatusPanel(GetStatusPanel(CAUTION_STATUS_BAR));
            }
        }
        
        /// <summary>
        /// Key under which the read-only warning panel is stored and found again.
        /// </summary>
        const string CAUTION_STATUS_BAR = "CAUTIONSTATUSBAR";
        private bool m_suppressFormClosing;
        /// <summary>
        /// True while DocumentClosing must not be asked, after a forced close or after a subscriber
        /// has already allowed the close.
        /// </summary>
        protected bool SuppressFormClosing { [DebuggerStepThrough] get { bool tr = m_suppressFormClosing; return tr; } [DebuggerStepThrough] set { m_suppressFormClosing = value; } }
         
        private IHtmlProtocol m_protocol;
        public IHtmlProtocol Protocol
        {
            get { IHtmlProtocol tr = m_protocol; return tr; }
            // Attaching a protocol disables the toolbar manager, and setting it to null enables it
            // again.
            set { m_protocol = value; ToolbarsManager.Enabled = m_protocol == null; }
        }

        /// <summary>
        /// Returns false when the node or outcome is missing, when toolbar state bit 256 meets a
        /// negative link, when the outcome's IsEnableTool delegate rejects the node, or when a
        /// read-only outcome meets access bit 4. For example, State 256 with a negative link gives
        /// false.
        /// </summary>
        protected static bool IsEnabledTool(Allabex.Core.Tree.INode<Allabex.Core.DomainObjects.Nodes.INavigationItem> node, DocumentEditOutcomeInfo outcomeInfo)
        {
            if (node == null || outcomeInfo == null || outcomeInfo.Outcome == null) return false;
            // node.Data must be a ToolbarNode, otherwise the cast throws.
            if ((((ToolbarNode)node.Data).State & 256) != 0 && outcomeInfo.Outcome.Link.IsNegative()) return false;
            if (outcomeInfo.IsEnableTool != null && !outcomeInfo.IsEnableTool(node)) return false;
            return !(outcomeInfo.Outcome.ReadOnly && (node.Data.Access & 4) == 4);
        }
    }
}
