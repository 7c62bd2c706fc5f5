/*
 * Shows a nested form for switching a locked-day setting on or off, and lists the locked days from
 * the form's relational outcome in a grid. Draw reads the Enabled flag from the view state into
 * m_enabled and checks the matching option. Changing the option rewrites the label and enables OK
 * only when the choice differs from m_enabled. OK asks for confirmation, then raises SaveChanges
 * with the chosen flag and one array per outcome row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Allabex.Budget.Views;
using Allabex.Budget.Views.Events;
using Allabex.Budget.Views.ViewStates;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using RelationalOutcome = Allabex.Core.Data.RelationalOutcome;

namespace Allabex.Budget.MonoViews.UI
{
    public partial class LockedDayDetalizationSettingsView : Core.MonoViews.UI.Abstract.NestedFormView, ILockedDayDetalizationSettingsView
    {
        /// <summary>
        /// Flag from the last drawn view state; the option handler compares the current choice
        /// against it to decide whether there is anything to save.
        /// </summary>
        bool m_enabled;

        public LockedDayDetalizationSettingsView()
        {
            InitializeComponent();
            
            Icon = ResourceProvider.LoadIconFromImage("settings");
            Text = "Изменение настройки использования данных закрытых дней в контролях";
            this.SetPlatformSpecificFont();
        }

        public override void Draw(IViewState viewState)
        {
            // Any other view-state type returns at once, so neither the grid nor base drawing is
            // refreshed.
            if (!(viewState is LockedDayDetalizationSettingsViewState)) return;
            m_enabled = ((LockedDayDetalizationSettingsViewState)viewState).Enabled;
            // Index 0 is the "Да" item and index 1 is "Нет", as set up in the designer.
            ultraOptionSet.CheckedIndex = m_enabled ? 0 : 1;

            ultraGrid.Configure();

            var table = ((RelationalOutcome)OutcomeInfo.Outcome).ToDataTable();
            table.Columns["DATE"].Caption = "Дата закрытия";
            table.Columns["BACCOUNT"].Caption = "~H_" + table.Columns["BACCOUNT"].Caption;
            table.Columns["CBACCOUNT"].Caption = "Счет бюджета";
            table.Columns["LEVELS"].Caption = "Уровень закрытия";
            ultraGrid.DataSource = table;
            ultraGrid.SetColumnProperties(true, true);

            ultraStatusBar.Text = string.Format("Количество дней - {0}", table.Rows.Count);

            base.Draw(viewState);
        }

        #region LockedDayDetalizationSettingsView Members

        /// <summary>
        /// Событие сохранения изменений.
        /// </summary>
        public event ViewEventHandler<ILockedDayDetalizationSettingsView, LockedDaySaveDetalizationSettingsEventArgs> SaveChanges;

        #endregion

        private void ultraOptionSet_ValueChanged(object sender, EventArgs e)
        {
            ultraLabel.Text = string.Format("Информация о закрытых днях, по которым будут {0} данные разрезов", ultraOptionSet.CheckedIndex != 0 ? "удалены" : "сформированы");
            // Example: with m_enabled true (index 0), choosing index 1 enables OK, and choosing
            // index 0 again disables it.
            utbOK.Enabled = ultraOptionSet.CheckedIndex != (m_enabled ? 0 : 1);
        }

        private void utbOK_Click(object sender, EventArgs e)
        {
            if (!ConfirmLongOperation())
                return;

            // With no subscriber, nothing happens after the user confirms.
            if (SaveChanges != null)
                SaveChanges(this, new LockedDaySaveDetalizationSettingsEventArgs { Enabled = ultraOptionSet.CheckedIndex == 0, Changes = GetChanges() });
        }

        /// <summary>
        /// Reads the rows from OutcomeInfo rather than from the grid and packs each one as date,
        /// BACCOUNT, LEVELS, CBACCOUNT, in that order.
        /// </summary>
        Object[][] GetChanges()
        {
            var list = new List<Object[]>();
            foreach (DataRow row in ((RelationalOutcome)OutcomeInfo.Outcome).ToDataTable().Rows)
                list.Add(new Object[] { row["DATE"], row["BACCOUNT"], row["LEVELS"], row["CBACCOUNT"] });

            return list.ToArray();
        }

        bool ConfirmLongOperation()
        {
            return ChooseBox.Show("Процесс закрытия/открытия дней может занять много времени, в течении которого может быть заблокирован Центр Контролей. Вы действительно хотите продолжить?",
                                  "Внимание", ChooseBoxButtons.YesNo, ChooseIcons.Warning) == ChooseBoxDialogResult.Yes;
        }

        public void ShowProtocol(HtmlResult htmlResult)
        {
        }

        #region Overrides of MonoForm

        protected override void OnFormClosing(MonoFormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Whatever the base handler decided, closing is cancelled whenever
            // ViewContext.IsAnimated is true and allowed otherwise.
            e.Cancel = ViewContext.IsAnimated;
        }

        #endregion
    }
}
