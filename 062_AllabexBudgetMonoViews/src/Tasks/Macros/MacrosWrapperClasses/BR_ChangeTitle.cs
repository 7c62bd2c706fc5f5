/*
 * Sets the header captions of grid columns from values on the edit form: year-based captions come
 * from the date control, and period captions come from the period control. Execute finds the grid
 * and both controls and stores them in fields. It then runs one or both caption modes. Each mode
 * writes the captions once and attaches a handler that rewrites them later. The fields are shared
 * by Execute and the handlers, so Execute must run before any handler fires.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.Logging;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Core.Views.Objects;
using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.Collections;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Core.Utils;

namespace Allabex.Budget.MonoViews.Tasks.Macros.MacrosWrapperClasses
{
  public class BR_ChangeTitle
  {
    public BR_ChangeTitle()
    {

    }

    /// <summary>
    /// Grid found through grid alias "2". All caption methods write its column headers.
    /// </summary>
    private KSGrid2 m_targetGrid = null;
    /// <summary>
    /// The period control comes from alias "1.period" and the date control from "1.date". Either
    /// may be null, and Mode2 or Mode1 then does nothing.
    /// </summary>
    private MonoControl m_periodControl = null;
    private MonoControl m_dateControl = null;

    public void Execute(MacroSequence macro)
    {
      string mode = macro.TryGetStringArgument("X_MODE");

      string targetGridCode = ((IDocumentEditView)((BaseViewableOutcomeInfo)macro.DocumentOutcomeInfo).View).GetGridCodeByAlias("2");

      m_targetGrid = ((DocumentEditView)((BaseViewableOutcomeInfo)macro.DocumentOutcomeInfo).View).GetControlByCode(targetGridCode) as KSGrid2;
      
      // With no grid there is nothing to retitle, so the step is reported complete and no handler
      // is attached.
      if (m_targetGrid == null)
      {
        MacroFunctionsManager2.InvokeStepComplete(macro);
        return;
      }

      m_periodControl = ((DocumentEditView)((BaseViewableOutcomeInfo)macro.DocumentOutcomeInfo).View).
        GetControlByAlias("1.period");
      m_dateControl = ((DocumentEditView)((BaseViewableOutcomeInfo)macro.DocumentOutcomeInfo).View).
        GetControlByAlias("1.date");

      // A null mode matches no case and falls to default. Like "1", the empty string and unknown
      // values, it runs Mode1. "3" runs both modes.
      switch (mode)
      {
        case "1":
        case "":
          Mode1();
          break;

        case "2":
          Mode2();
          break;

        case "3":
          Mode1();
          Mode2();
          break;

        default:
          Mode1();
          break;
      }

      MacroFunctionsManager2.InvokeStepComplete(macro);
    }

    void Mode1()
    {
      if (m_dateControl == null) return;

      SetColumnTitlesMode1();

      // Hooking Validating makes the year captions recompute whenever the date control validates.
      m_dateControl.Validating += new CancelEventHandler(UserControl_TextChangedMode1);
    }

    void UserControl_TextChangedMode1(object sender, EventArgs e)
    {
      SetColumnTitlesMode1();
    }

    void SetColumnTitlesMode1()
    {
      DateTime fromDateTime = new DateTime();
      // If the text is not in dd.MM.yyyy form, TryParseExact fails and leaves fromDateTime at
      // DateTime.MinValue, so the base year becomes 1.
      DateTime.TryParseExact(m_dateControl.Text, "dd.MM.yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out fromDateTime);

      string listOfColumns = "summa, sum_y01, sum_y02, sum_y03";
      int yearIndex = 0;

      // The offset comes from the column name. summa and sum_y01 take the base year Y, sum_y02
      // takes Y+1 and sum_y03 takes Y+2, even when an earlier column is missing.
      foreach (string t in listOfColumns.Split(','))
      {
        if (string.Compare(t.Trim(), "summa", true) == 0 ||
          string.Compare(t.Trim(), "sum_y01", true) == 0)
        {
          yearIndex = 0;
        }
        else
          if (string.Compare(t.Trim(), "sum_y02", true) == 0)
          {
            yearIndex = 1;
          }
          else
            if (string.Compare(t.Trim(), "sum_y03", true) == 0)
            {
              yearIndex = 2;
            }

        if (m_targetGrid.MonoGrid.Columns.Exists(t.Trim()))
        {
          m_targetGrid.MonoGrid.Columns[t.Trim()].Header.Caption = string.Format("Сумма на {0} год", (fromDateTime.Year + yearIndex));
        }
      }

      listOfColumns = "rst_y01, rst_y02, rst_y03";
      yearIndex = 0;

      // Here the offset grows only for columns that exist. If rst_y01 is absent, rst_y02 is
      // captioned with Y rather than Y+1.
      foreach (string t in listOfColumns.Split(','))
      {
        if (m_targetGrid.MonoGrid.Columns.Exists(t.Trim()))
        {
          m_targetGrid.MonoGrid.Columns[t.Trim()].Header.Caption = string.Format("Остаток {0} года", (fromDateTime.Year + yearIndex));
          yearIndex++;
        }
      }

      // The total column always shows the base year, with no offset.
      if (m_targetGrid.MonoGrid.Columns.Exists("sum_tot"))
      {
        m_targetGrid.MonoGrid.Columns["sum_tot"].Header.Caption = string.Format("Итого на {0} год", (fromDateTime.Year));
      }

      // The plan and limit columns count offsets the same way as the remainder loop, by existing
      // columns only.
      listOfColumns = "cur_y01, cur_y02, cur_y03";
      yearIndex = 0;

      foreach (string t in listOfColumns.Split(','))
      {
        if (m_targetGrid.MonoGrid.Columns.Exists(t.Trim()))
        {
          m_targetGrid.MonoGrid.Columns[t.Trim()].Header.Caption = string.Format("{0} на {1} год", @"План", fromDateTime.Year + yearIndex);
          yearIndex++;
        }
      }

      listOfColumns = "lbo_y01, lbo_y02, lbo_y03";
      yearIndex = 0;

      foreach (string t in listOfColumns.Split(','))
      {
        if (m_targetGrid.MonoGrid.Columns.Exists(t.Trim()))
        {
          m_targetGrid.MonoGrid.Columns[t.Trim()].Header.Caption = string.Format("{0} на {1} год", @"Лимит", fromDateTime.Year + yearIndex);
          yearIndex++;
        }
      }


      listOfColumns = "lbo_q01, lbo_q02, lbo_q03, lbo_q04";
      yearIndex = 0;

      foreach (string t in listOfColumns.Split(','))
      {
        if (m_targetGrid.MonoGrid.Columns.Exists(t.Trim()))
        {
          // Quarter columns take quarter numbers from 1, shifting by one per existing column.
          m_targetGrid.MonoGrid.Columns[t.Trim()].Header.Caption = string.Format("{0} на {1} квартал", @"Лимит", yearIndex + 1);
          yearIndex++;
        }
      }

    }

    void Mode2()
    {
      if (m_periodControl == null) return;

      SetColumnTitlesMode2();

      // TextChanged fires on every edit, so both period captions follow the period text as it is
      // typed.
      m_periodControl.TextChanged += new EventHandler(UserControl_TextChanged2);
    }

    void UserControl_TextChanged2(object sender, EventArgs e)
    {
      SetColumnTitlesMode2();
    }

    void SetColumnTitlesMode2()
    {

      // cur_per shows the period text unchanged, while rst_per wraps it in a remainder caption.
      // Either column may be absent.
      if (m_targetGrid.MonoGrid.Columns.Exists("cur_per"))
      {
        m_targetGrid.MonoGrid.Columns["cur_per"].Header.Caption = m_periodControl.Text;
      }

      if (m_targetGrid.MonoGrid.Columns.Exists("rst_per"))
      {
        m_targetGrid.MonoGrid.Columns["rst_per"].Header.Caption =
          string.Format("Остаток за {0}", m_periodControl.Text);
      }
    }
  }
}
