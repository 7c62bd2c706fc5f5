using System;
using Aspose.Words.Drawing;

namespace Aspose.Words.Drawing.Charts
{
	/// <summary>
	/// Represents a marker on a chart series or data point.
	/// </summary>
	public class ChartMarker
	{
		public ChartMarker()
		{
		}

		internal Aspose.Words.Drawing.Charts.ChartMarker Duplicate()
		{
			// The copy would otherwise share the original's property map, so both would change
			// together.
			Aspose.Words.Drawing.Charts.ChartMarker chartMarker = (Aspose.Words.Drawing.Charts.ChartMarker)base.MemberwiseClone();
			chartMarker.properties = properties.method_1();
			return chartMarker;
		}

		/// <summary>
		/// Gets or sets the symbol of the chart marker.
		/// </summary>
		public MarkerSymbol Symbol
		{
			get
			{
				return (MarkerSymbol)properties.method_3(MarkerKey.Symbol);
			}
			set
			{
				properties.method_2(MarkerKey.Symbol, value);
			}
		}

		/// <summary>
		/// Gets or sets the size of the chart marker.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The size value must be in range from 2 to 72.
		/// </para>
		/// </remarks>
		/// <exception cref="T:System.ArgumentException">
		/// You tried to assign a a size value not in range from 2 to 72.
		/// </exception>
		public int Size
		{
			get
			{
				return (int)properties.method_3(MarkerKey.Size);
			}
			set
			{
				// Both ends are inclusive: 2 and 72 are accepted, while 1 and 73 throw and leave
				// the stored size unchanged.
				if (value < 2 || value > 72)
				{
					throw new ArgumentException("Marker size has to be in range from 2 to 72.");
				}
				properties.method_2(MarkerKey.Size, value);
			}
		}

		internal AxisLine GetFormat()
		{
			return (AxisLine)properties.method_3(MarkerKey.Format);
		}

		internal MarkerProperties GetProperties()
		{
			return properties;
		}

		internal bool HasSize()
		{
			return properties.method_4(MarkerKey.Size) != null;
		}

		private MarkerProperties properties = new MarkerProperties();
	}
}
