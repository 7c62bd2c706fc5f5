using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Allabex.Core.WinViews.Utils;
using Allabex.SMU.WinViews.Utils;

namespace Allabex.SMU.WinViews.Filters.DrawFilters
{
	/// <summary>
	/// Фильтр окрашивает в цвет фона грида.
	/// </summary>
	public class RowColorDrawFilter : IUIElementDrawFilter, IDisposable
	{
		/// <summary>
		/// Список цветов для строк.
		/// ВНИМАНИЕ! Обнулится при переходе в карточку, а также при потере грида фокуса.
		/// </summary>
		public List<RowColorCond> RowsColors
		{
			// Created on first access, so callers can add rules without a null check.
			get { return m_rowColors ?? (m_rowColors = new List<RowColorCond>()); }
		}
		private List<RowColorCond> m_rowColors;

		/// <summary>
		/// Получает цвет фона UIElement'а
		/// </summary>
		/// <param name="element">Ячейка грида.</param>
		private Color GetUIElementColor(UIElement element)
		{
			// Takes the row from the element's context; the rule sees the whole data row, not a
			// single column.
			var row = element?.GetContext<UltraGridRow>().GetDataRow();
			if (row == null)
			{
				return Color.Empty;
			}

			// The first matching rule wins, so the order of RowsColors sets priority.
			return RowsColors.FirstOrDefault(color => color.CheckCondition(row))?.GetColor() ??
				   Color.Empty;
		}

		/// <summary>
		/// Если цвет задан, возвращает true. Иначе false.
		/// </summary>
		/// <param name="rowColor">Цвет.</param>
		private static bool FillUIElement(Color rowColor)
		{
			return !Color.Empty.Equals(rowColor);
		}

		private readonly HybridDictionary m_brushes = new HybridDictionary();

		private Brush GetBrush(Color color)
		{
			if (m_brushes.Contains(color))
			{
				return (Brush) m_brushes[color];
			}

			var brush = new SolidBrush(color);
			m_brushes.Add(color, brush);

			return brush;
		}

		/// <summary>
		/// Метод определения фаз отрисовки.
		/// </summary>
		/// <param name="drawParams">Параметры отрисовки.</param>
		/// <returns>Фаза отрисовки, в которой срабатывает метод отрисовки текущего фильтра.</returns>
		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			var emeber = drawParams.Element as EmbeddableUIElementBase;
			// Unlike the cell filter, this matches editor elements anywhere under a row element.
			if (emeber != null && emeber.GetParentUIElement<RowUIElement>() != null)
			{
				return DrawPhase.AfterDrawBackColor | DrawPhase.BeforeDrawImageBackground;
			}
			return DrawPhase.None;
		}

		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			var embeber = drawParams.Element as EmbeddableUIElementBase;
			if (embeber != null && embeber.GetParentUIElement<RowUIElement>() != null)
			{
				Color color = GetUIElementColor(drawParams.Element);
				bool state = FillUIElement(color);
				// Returning true suppresses the grid's back colour only when a rule matched; the
				// fill happens in BeforeDrawImageBackground.
				if (DrawPhase.AfterDrawBackColor.Equals(drawPhase))
				{
					return state;
				}

				if (DrawPhase.BeforeDrawImageBackground.Equals(drawPhase) && state)
				{
					Brush brush = GetBrush(color);

					drawParams.Graphics.FillRectangle(brush, drawParams.Element.Rect);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// борьба с утечками
		/// </summary>
		public virtual void Dispose()
		{
			// Disposes the cached brushes, one per colour used.
			foreach (Brush brush in m_brushes.Values)
			{
				brush.Dispose();
			}
			m_brushes.Clear();
		}
	}
}
