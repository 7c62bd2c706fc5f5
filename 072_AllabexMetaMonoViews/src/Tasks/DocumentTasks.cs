using System;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Meta.DomainControllers.Presenters;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoViews.Controls;
using BindingSource = System.Windows.Forms.BindingSource;
using MonoBindingsCollection = Allabex.Core.MonoControls.MonoControlBindingsCollection;

namespace Allabex.Meta.MonoViews.Tasks
{
	/// <summary>
	/// Tasks for document edit and list views: moving the current record across linked grids and
	/// switching tree mode.
	/// </summary>
	static public class DocumentTasks
	{
		#region Grid

		/// <summary>
		/// Установка текущей записи для указанного мастер-грида не равной текущей записи выбранного грида для macro=ChangeDSCurRec
		/// </summary>
		/// <param name="outcomeInfo">Данные исходящего отчёта с документом</param>
		/// <param name="masterGridCode">Код грида, который необходимо проверить</param>
		/// <param name="dsNum">№ датасета (MAIN, DOCUMENT, G0 - G10)</param>
		/// <param name="condition">условия выбора записей</param>
		[Task("Meta.Document.ChangeDSCurRec")]
		public static void ChangeDSCurRec(DocumentEditOutcomeInfo outcomeInfo, string masterGridCode, string dsNum, string condition)
		{
			if (outcomeInfo == null)
			{
				return;
			}

			// The control must be a KSGrid2. Any other control, or none, makes this a no-op.
			var c = ((DocumentEditView)outcomeInfo.View).GetControlByCode(masterGridCode);
			if (!(c is KSGrid2))
			{
				return;
			}

			// A group or other non-data row has no record to follow, so nothing moves.
			if (!((KSGrid2)c).MonoGrid.ActiveRow.IsDataRow)
			{
				return;
			}
			var gridIndex = ((KSGrid2)c).MonoGrid.ActiveRow.Index;
			// With no condition, the grid's row index is used unchanged as the position in the
			// target dataset.
			var index = gridIndex;
			var ctrls = ((DocumentEditView)outcomeInfo.View).GetControlsByTableIndex(dsNum);
			if (!string.IsNullOrEmpty(condition))
			{
				// The grid source is either a DataSet or a BindingSource wrapping one. The filter
				// is built from the active row's values.
				var filter = MacroUtils.GetFilterStringFromCondition(condition, ((KSGrid2)c).MonoGrid.DataSource is System.Data.DataSet
				                                                                ? (System.Data.DataSet)((KSGrid2)c).MonoGrid.DataSource
				                                                                : (System.Data.DataSet)((BindingSource)((KSGrid2)c).MonoGrid.DataSource).DataSource, gridIndex);
				var tableIndex = MacroUtils.GetTableIndex(dsNum);
				var rows = outcomeInfo.Outcome.Data.Tables[tableIndex].Select(filter);
				// The condition must match exactly one row. Zero or several matches leave every
				// position unchanged.
				if (rows.Length != 1)
				{
					return;
				}

				// Converts the matched row into its position in the target table for the binding
				// managers.
				index = outcomeInfo.Outcome.Data.Tables[tableIndex].Rows.IndexOf(rows[0]);
			}

			// Controls without bindings have no position to move. Only the first binding of each
			// control is used.
			foreach (var ctrl in ctrls.Where(ctrl => ctrl.DataBindings.Count != 0))
			{
				// A failure on one control must not stop the others from being moved.
				try
				{
					var binding = ((MonoBindingsCollection)ctrl.DataBindings)[0];
					binding.BindingManagerBase.Position = index;
				}
				catch (Exception)
				{
					//ошибка биндинга или несовпадение интерфейса у элемента управления

				}
			}
		}

		/// <summary>
		/// Переключить отображение иерархии для маракоса SwitchTreeMode
		/// </summary>
		/// <param name="outcomeInfo">Данные исходящего отчёта с списком документов</param>
		[Task("Meta.Document.SwitchTreeMode")]
		public static void SwitchTreeMode(DocumentListOutcomeInfo outcomeInfo)
		{
			// A view without list support is ignored.
			if (outcomeInfo.View is IDocumentListView)
			{
				((IDocumentListView)outcomeInfo.View).SwitchMode();
			}
		}

		#endregion

		#region Управляющие макросы

		/// <summary>
		/// Установка маски ввода на колонку в документе для указанного грида
		/// </summary>
		/// <param name="macro">Параметры макроса <see cref="MacroSequence" />
		/// <para>X_CTRLFORVALUE - путь колонки из которой выбирается маска. если не указано - по умолчанию значение поля из грида <b>X_FOCUSEDCTRL, </b>а если оно до этого не указано - то по умолчанию курсирующая строка</para>
		/// <para>X_ALLROWS - <see cref="Boolean" />(<see cref="StringHelper.IsFalseString" />), указывает взять значение по каждой записи в строке X_CTRLFORVALUE</para>
		/// <para>X_CTRLFORMASK - Путь (дата сет и колонка), на колонку, маску ввода на которую необходимо установить</para>
		/// </param>
		[Task("Meta.Document.ChangeInputMask", new[] { "ChangeInputMask" })]
		[DumbMacro]
		public static void ChangeInputMask(MacroSequence macro)
		{
			// Runs only in an edit view. Anything else, or a null macro, returns silently.
			if (macro == null || !(macro.DocumentOutcomeInfo is DocumentEditOutcomeInfo) || !(((DocumentEditOutcomeInfo)macro.DocumentOutcomeInfo).View is DocumentEditView))
			{
				return;
			}

			var outcomeInfo = macro.DocumentOutcomeInfo as DocumentEditOutcomeInfo;
			var sdi = (DictionaryArguments)macro.Arguments[MacroSequenceArguments.StateDictionaryInfo];
			var ctrlFromValue = macro.TryGetStringArgument("X_CTRLFORVALUE");//источник данных
			var ctrlForMask = macro.TryGetStringArgument("X_CTRLFORMASK");//целевая колонка
			var tableRows = macro.TryGetStringArgument("X_ALLROWS");
			// An empty X_ALLROWS, or a false value for it, means only the current row is read.
			var allRows = !string.IsNullOrEmpty(tableRows) && !StringHelper.IsFalseString(tableRows);

			// The grid alias is the part of X_CTRLFORMASK before the first dot.
			var gridForStore = ((DocumentEditView)outcomeInfo.View).GetGridControlByAlias(ctrlForMask.Split('.')[0].Trim());
			if (gridForStore == null)
			{
				return;
			}

			if (!allRows)
			{
				var mask = MacroUtils.GetIntValue(outcomeInfo.Outcome.Data, sdi.ControlStateInfo.RowIndex, ctrlFromValue);
				// A mask value of 0 is treated as 1.
				if (mask == 0)
				{
					mask = 1;
				}
			}
			else
			{
				// Uses the target grid's row count as the limit for reading indices from the
				// outcome data.
				for (var i = 0; i < gridForStore.MonoGrid.Rows.Count; i++)
				{
					var mask = MacroUtils.GetIntValue(outcomeInfo.Outcome.Data, i, ctrlFromValue);
					if (mask == 0)
					{
						mask = 1;
					}
				}
			}
		}
		#endregion Управляющие макросы

		#region Открытие документов

		/// <summary>
		/// Список документов объекта (узел навигатора с кодом объекта)
		/// </summary>
		[Task("Meta.Document.List")]
		public static void List(string code, Core.Data.DataSource dataSource)
		{
			DomainProvider.ResolvePresenter<DocumentPresenter>(dataSource, new DocumentListIdentifier(code), new FrameContext(FrameType.Mdi)).BeginOpen();
		}

		/// <summary>
		/// Документ объекта <paramref name="code"/> с идентификатором <paramref name="link"/> в форме редактирования
		/// </summary>
		[Task("Meta.Document.Edit")]
		public static void Edit(string code, string link, Core.Data.DataSource dataSource)
		{
			DomainProvider.ResolvePresenter<DocumentPresenter>(dataSource, new DocumentEditIdentifier(code, link), new FrameContext(FrameType.Mdi)).BeginOpen();
		}

		/// <summary>
		/// Сохранение документа формы (кнопка панели инструментов)
		/// </summary>
		[Task("Meta.Document.Save")]
		public static void Save(DocumentPresenter presenter)
		{
			presenter.Save();
		}

		/// <summary>
		/// Документ, на который ссылается поле (Ctrl+E): link, code, dialog из параметров макроса. В диалоге форма
		/// открывается модально, и вызывающий узнаёт (ChildFormClosedUnchanged его аргументов), был ли документ сохранён.
		/// </summary>
		[Task("Meta.Document.Edit2")]
		public static void Edit2(MacroSequence macro)
		{
			var dialog = StringHelper.IsTrueString(macro.TryGetStringArgument("dialog"));
			var presenter = DomainProvider.ResolvePresenter<DocumentPresenter>(macro.DataSource,
				new DocumentEditIdentifier(macro.TryGetStringArgument("code"), macro.TryGetStringArgument("link")),
				dialog ? new FrameContext(FrameType.Modal) { ViewShowMode = ViewShowMode.ForegroundAndActivate } : new FrameContext(FrameType.Mdi));
			if (dialog)
			{
				try
				{
					object result;
					if (presenter.Execute(null, out result))
						presenter.Opened(result);
				}
				catch (Exception ex)
				{
					ErrorHelper.ShowAndLogError("Ошибка при открытии документа", ex);
				}
				var arguments = macro.TryGetArgument(MacroSequenceArguments.OutcomeInfo) as DictionaryArguments;
				if (arguments != null)
					arguments.ChildFormClosedUnchanged = !presenter.IsSaved;
			}
			else
			{
				presenter.BeginOpen();
			}
			MacroFunctionsManager2.InvokeStepComplete(macro);
		}

		/// <summary>
		/// Новая строка таблицы грида <paramref name="controlSchema"/>: связана с текущими строками родительских
		/// таблиц, заполнена из текущей строки грида, с новым (отрицательным) идентификатором.
		/// </summary>
		[Task("Meta.Document.AddRow")]
		public static void AddRow(DocumentEditOutcomeInfo outcomeInfo, Meta.DomainObjects.ControlSchema2 controlSchema)
		{
			var view = outcomeInfo == null ? null : outcomeInfo.View as DocumentEditView;
			if (view == null || controlSchema == null || !view.AllowAddRow(controlSchema.TableName))
			{
				return;
			}
			var data = outcomeInfo.Outcome.Data;
			var table = data.Tables[controlSchema.TableName];
			var indexes = data.Tables.Cast<System.Data.DataTable>().ToDictionary(t => t.TableName, t => view.GetDataRowIndex(t.TableName));
			var row = outcomeInfo.AddNewDocumentRow(table.TableName, indexes, false);
			view.AddNewRow(row);
			var alias = outcomeInfo.DocumentSettings == null || outcomeInfo.DocumentSettings.ObjectAliases == null
				? null : outcomeInfo.DocumentSettings.ObjectAliases.GetAliasByName(table.TableName);
			if (alias != null && !string.IsNullOrEmpty(alias.KeyField) && table.Columns.Contains(alias.KeyField))
			{
				// New rows are told apart by negative links until they are saved.
				var links = table.Rows.Cast<System.Data.DataRow>().Where(r => r.RowState != System.Data.DataRowState.Deleted && !r.IsNull(alias.KeyField))
					.Select(r => Convert.ToInt64(r[alias.KeyField]));
				row[alias.KeyField] = Convert.ChangeType(Math.Min(0, links.DefaultIfEmpty(0).Min()) - 1, table.Columns[alias.KeyField].DataType);
			}
			table.Rows.Add(row);
		}

		#endregion Открытие документов
	}
}
