/*
 * A document editing view that shows a grid of documents next to form fields bound to the same
 * data, plus a second grid of analytic attributes. Draw stores the draft flag, lets the base class
 * build the controls, looks up both grids by control code and then syncs the fields to the active
 * row. IsEnabledTool filters toolbar commands in order: limited mode, per-button access flags,
 * then bit flags of the active row, and only then the base rules. The grid-based methods need Draw
 * to have assigned m_listGrid first; until then GetActiveRowIndex returns -1.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Allabex.Meta.MonoViews.UI;
using Allabex.Core.Data;
using Allabex.Budget.DomainObjects;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Objects;
using Allabex.Budget.Views.ViewStates;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Tree;
using Allabex.Core.Views;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

#endregion

using Allabex.Core.Views.UI;
using Allabex.Meta.Views;

namespace Allabex.Budget.MonoViews.UI
{
    /// <summary>
    ///   UI представления <see cref="IPrimaryImageView" />.
    /// </summary>
    public class PrimaryImageView : DocumentEditView, IPrimaryImageView
    {
        #region Поля

        /// <summary>
        /// Пометка документа черновиком
        /// </summary>
        private bool m_documentDraft;

        /// <summary>
        ///   Грид списка отображаемых документов.
        /// </summary>
        private MonoGridControl m_listGrid;

        /// <summary>
        /// Грид аналитических признаков документов
        /// </summary>
        private MonoGridControl m_kbkGrid;

        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Конец Поля

        #region Конструкторы

        public PrimaryImageView()
        {
            // Creates the components container that Dispose later releases.
            InitializeComponent();
        }

        #endregion Конец construct

        #region override IView

        /// <summary>
        /// Отрисовывает форму выходного документа.
        /// Отрисовывает представление <see cref="IPrimaryImageView"/>.
        /// </summary>
        public override void Draw(Core.Views.ViewStates.IViewState viewState)
        {
            // Any other view state makes Draw return at once, so base.Draw never runs and both
            // grid fields stay unassigned.
            var primaryViewState = viewState as PrimaryImageViewState;
            if (primaryViewState == null) return;
            
            // Saved here because SetToolbarToolsVisible reads it at the end of Draw.
            m_documentDraft = primaryViewState.DocumentDraft;
            
            // The base draw creates the controls that GetControlByCode searches in the next lines,
            // so the lookups must come after it.
            base.Draw(viewState);

            // If the lookup returns null, the cast yields null and reading MonoGrid throws a
            // NullReferenceException.
            m_kbkGrid = ((KSCtrlGrid2)GetControlByCode("CDX401002_SHOW_KBK_GRID")).MonoGrid;
            m_listGrid = ((KSCtrlGrid2)GetControlByCode("COLUMN_DOC_X401002_SHOW_GRID")).MonoGrid;
            // The handler is detached before it is attached, so a repeated Draw leaves it attached
            // only once and it runs once for each row change.
            m_listGrid.AfterRowActivate -= PrimaryImageViewUI_AfterRowActivate;
            m_listGrid.AfterRowActivate += PrimaryImageViewUI_AfterRowActivate;
            // Called directly with null arguments so the bound fields move to the row already
            // active after drawing, without waiting for a row change; the handler ignores both
            // arguments.
            PrimaryImageViewUI_AfterRowActivate(null, null);

            // Runs last so it sees the draft flag stored above and the toolbar built by the base
            // draw.
            SetToolbarToolsVisible();
        }

        #endregion

        #region overrade DocumentView

        /// <summary>
        /// После выбора строки, обновляем данные справа.
        /// </summary>        
        private void PrimaryImageViewUI_AfterRowActivate(object sender, EventArgs e)
        {
            // Returns -1 and stops here when there is no grid, no active row, or the active row is
            // not a data row, such as a group row.
            int activeRowIndex = GetActiveRowIndex();
            if (activeRowIndex < 0) return;
            string docLink = m_listGrid.ActiveRow.Cells["link"].Value.ToString();

            // Each bindable control's first binding has its BindingManagerBase position set to the
            // active grid row's index, so the form fields show that row's record.
            foreach (IKSControl control in m_linearControlsCollection)
                if (control.IsBindable)
                {
                    // A failure for one control is swallowed and the loop goes on. This covers a
                    // control that is not a MonoControl, has no bindings, or rejects the position.
                    try
                    {
                        var hbinding = ((MonoControlBindingsCollection) ((MonoControl) control).DataBindings)[0];
                        hbinding.BindingManagerBase.Position = m_listGrid.ActiveRow.Index;
                    }
                    catch (Exception)
                    {
                    }
                }

            int tabInFlag = Convert.ToInt32(((RelationalOutcome)((PrimaryImageOutcomeInfo)OutcomeInfo).Outcome).GetValue("cAlias", "excl_doc", activeRowIndex));

            if (ultraToolbarsManager.Tools.IndexOf("PRIMARY_IMAGE_BUTTON_BACK2DRAFT") >= 0)
            {
            }

            if (ultraToolbarsManager.Tools.IndexOf("PRIMARY_IMAGE_BUTTON_FAILED~~2") >= 0)
            {
            }
        }

        /// <summary>
        /// Установка видимости доступных панелей кнопок в различных режимах
        /// </summary>
        private void SetToolbarToolsVisible()
        {
            if (!m_documentDraft && ultraToolbarsManager.Tools.IndexOf("PRIMARY_IMAGE_BUTTON_DRAFT") >= 0)
            {
            }

            if (m_documentDraft && ultraToolbarsManager.Tools.IndexOf("PRIMARY_IMAGE_BUTTON_BACK2DRAFT") >= 0)
            {
            }
        }


        /// <summary>
        /// Определяет доступность папок меню.
        /// </summary>
        /// <param name="node">
        /// Узел контекстной команды модели представления.
        /// </param>
        /// <returns>
        ///   <c>true</c> - папка меню доступна.
        /// </returns>
        public override bool IsEnabledTool(INode<INavigationItem> node)
        {
            // A null node is always disabled.
            if (node == null)
                return false;

            // In limited mode these six gate codes are disabled whatever the access flags or row
            // state.
            if (((PrimaryImageOutcomeInfo)OutcomeInfo).LimitedMode)
            {
                if (((ToolbarNode)node.Data).GateCode == "REFORM"      ||
                    ((ToolbarNode) node.Data).GateCode == "EDIT"       ||
                    ((ToolbarNode) node.Data).GateCode == "DO_FAILED"  ||
                    ((ToolbarNode) node.Data).GateCode == "VIEW_FAILED"||
                    ((ToolbarNode) node.Data).GateCode == "BACK2DRAFT" ||
                    ((ToolbarNode) node.Data).GateCode == "ANALITIC"
                   )
                    return false;
            }
            
            // Each access flag disables only its own gate code. For example, ButtonAcceptAccess
            // false disables ACCEPT but leaves DO_FAILED to the later checks.
            if ((!((PrimaryImageOutcomeInfo)OutcomeInfo).ButtonFailedAccess && ((ToolbarNode)node.Data).GateCode == "DO_FAILED") ||
                (!((PrimaryImageOutcomeInfo)OutcomeInfo).ButtonViewFailedAccess && ((ToolbarNode)node.Data).GateCode == "VIEW_FAILED") ||
                (!((PrimaryImageOutcomeInfo)OutcomeInfo).ButtonDraftAccess && ((ToolbarNode)node.Data).GateCode == "BACK2DRAFT") ||
                (!((PrimaryImageOutcomeInfo)OutcomeInfo).ButtonAcceptAccess && ((ToolbarNode)node.Data).GateCode == "ACCEPT"))
            {
                return false;
            }

            //блокируем кнопки в случае если документ уже отклонен или отозван
            int activeRowIndex = GetActiveRowIndex();
            if (activeRowIndex >= 0)
            {
                // The active row's excl_doc value in cAlias is read as bit flags. Bit 1 disables
                // BACK2DRAFT and bit 2 disables DO_FAILED. For example, 3 disables both, and 2
                // disables only DO_FAILED. With no active row these checks are skipped.
                int tabInFlag = Convert.ToInt32(((RelationalOutcome)((PrimaryImageOutcomeInfo)OutcomeInfo).Outcome).GetValue("cAlias", "excl_doc", activeRowIndex));
                if ((tabInFlag & 1) == 1 && ((ToolbarNode)node.Data).GateCode == "BACK2DRAFT")
                    return false;

                if ((tabInFlag & 2) == 2 && ((ToolbarNode)node.Data).GateCode == "DO_FAILED")
                    return false;
            }

            // A command that passes every check here still has to pass the base class's rules.
            return base.IsEnabledTool(node);
        }

        /// <summary>
        /// Возвращает ссылки отмеченных в гриде документов.
        /// </summary>
        public override List<string> GetCheckedLinks()
        {
            // Reads the "link" column of the checked rows in the document list grid.
            return GridUtils.GetCheckedLinks(m_listGrid, "link");
        }

        /// <summary>
        /// Возвращает значения колонок OBJECT и LINK отмеченных в гриде документов.
        /// </summary>
        public List<string[]> GetCheckedValues()
        {
            // Reads the OBJECT and LINK columns of the checked rows, then turns each row's value
            // sequence into an array, keeping its order.
            return
                GridUtils.GetCheckedValues(m_listGrid, new[] {"OBJECT", "LINK"}, true)
                    .Select(values => values.ToArray())
                    .ToList();
        }

        /// <summary>
        /// Получить индекс активной строки грида.
        /// </summary>
        public override int GetActiveRowIndex()
        {
            // Reports the grid's own row index only for a data row, so callers can treat any
            // negative value as "no current document".
            return m_listGrid != null && m_listGrid.ActiveRow != null && m_listGrid.ActiveRow.IsDataRow
                       ? m_listGrid.ActiveRow.Index
                       : -1;
        }

        /// <summary>
        /// Действия перед обработкой нажатия кнопки панели управления.
        /// </summary>
        protected override void OnBeforeToolClick()
        {
            ((DocumentOutcomeInfo)OutcomeInfo).ActiveLink = new DocumentLink(GridUtils.GetActiveLink(m_listGrid, "link"));
            ((DocumentOutcomeInfo)OutcomeInfo).CheckedLinks =
                GridUtils.GetCheckedLinks(m_listGrid, "link").Select(link => new DocumentLink(link)).ToList();
        }

        /// <summary>
        /// Отметить все записи в гриде.
        /// </summary>
        public override void CheckGrid(CheckingMode mode)
        {
            // Checking is done on the document list grid only, never on the analytic attributes
            // grid.
            GridUtils.CheckGrid(m_listGrid, mode);
        }

        #endregion overrade DocumentView

        #region Dispose

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit dispose, and only if it exists; the
            // base dispose runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and sets the form caption. The constructor
        /// calls it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Text = "PrimaryImageView";
        }

        #endregion Конец dispose
    }
}
