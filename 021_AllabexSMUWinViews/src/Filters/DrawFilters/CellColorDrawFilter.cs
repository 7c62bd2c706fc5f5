using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Allabex.Core.WinViews.Utils;
using Allabex.SMU.WinViews.Utils;

namespace Allabex.SMU.WinViews.Filters.DrawFilters
{
	/// <summary>
	/// Фильтр окрашивает в цвет фона грида.
	/// </summary>
	public class CellColorDrawFilter : IUIElementDrawFilter, IDisposable
	{
		/// <summary>
		/// Список цветов для строк.
		/// ВНИМАНИЕ! Обнулится при переходе в карточку, а также при потере грида фокуса.
		/// </summary>
		public List<CellColorCond> CellsColors
		{
			// Created on first access, so callers can add rules without a null check; the list is
			// never replaced afterwards.
			get { return m_rowColors ?? (m_rowColors = new List<CellColorCond>()); }
		}

		private List<CellColorCond> m_rowColors;

		/// <summary>
		/// Получает цвет фона UIElement'а
		/// </summary>
		/// <param name="element">Ячейка грида</param>
		private Color GetUIElementColor(UIElement element)
		{
			var cell = element?.GetContext<UltraGridCell>();

			var row = cell?.Row.GetDataRow();
			if (row == null)
			{
				return Color.Empty;
			}

			// The first matching rule wins, so the order of CellsColors sets priority. The cell's
			// column key is passed so a rule can target a single column.
			return CellsColors.FirstOrDefault(color => color.CheckCondition(cell.Column.Key, row))?.GetColor() ??
				   Color.Empty;
		}

		/// <summary>
		/// Если цвет задан, возвращает true. Иначе false.
		/// </summary>
		/// <param name="cellColor">Цвет.</param>
		private static bool FillUIElement(Color cellColor)
		{
			// Color.Empty is the "no rule matched" marker, so a rule whose colour name resolves to
			// Color.Empty never paints.
			return !Color.Empty.Equals(cellColor);
		}

		private readonly HybridDictionary m_brushes = new HybridDictionary();

		private Brush GetBrush(Color color)
		{
			// One brush per colour is cached and reused on every repaint; the brushes are released
			// only in Dispose.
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
		public Infragistics.Win.DrawPhase GetPhasesToFilter(ref Infragistics.Win.UIElementDrawParams drawParams)
		{
			var emeber = drawParams.Element as EmbeddableUIElementBase;
			// Only embeddable editor elements inside a grid cell are filtered; every other element
			// is drawn by the grid as usual.
			if (emeber != null && emeber.GetParentUIElement<CellUIElement>() != null)
			{
				return Infragistics.Win.DrawPhase.AfterDrawBackColor | Infragistics.Win.DrawPhase.BeforeDrawImageBackground;
			}
			return Infragistics.Win.DrawPhase.None;
		}

		public bool DrawElement(Infragistics.Win.DrawPhase drawPhase, ref Infragistics.Win.UIElementDrawParams drawParams)
		{
			var embeber = drawParams.Element as EmbeddableUIElementBase;
			if (embeber != null && embeber.GetParentUIElement<CellUIElement>() != null)
			{
				Color color = GetUIElementColor(drawParams.Element);
				var state = FillUIElement(color);
				// Returning true here suppresses the grid's own back colour, but only when a rule
				// matched, so the fill in the next phase is not painted over.
				if (Infragistics.Win.DrawPhase.AfterDrawBackColor.Equals(drawPhase))
				{
					return state;
				}

				if (Infragistics.Win.DrawPhase.BeforeDrawImageBackground.Equals(drawPhase) && state)
				{
					Brush brush = GetBrush(color);

					// Fills the element's own rectangle, not the whole cell.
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
			// Disposes every cached brush and empties the cache, so the filter can keep drawing
			// after Dispose and will build new brushes.
			foreach (Brush brush in m_brushes.Values)
			{
				brush.Dispose();
			}
			m_brushes.Clear();
		}
	}
}
