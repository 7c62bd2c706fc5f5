using System;
using Aspose.Words.Drawing;

namespace Aspose.Words.Drawing.Charts
{
	/// <summary>
	/// Represents a single data point in a chart series.
	/// </summary>
	public class ChartDataPoint : Aspose.Words.Drawing.Charts.IChartDataPoint
	{
		/// <summary>
		/// The chart context decides which settings this point accepts and receives the warnings
		/// when a setting is refused.
		/// </summary>
		internal ChartDataPoint(ChartContext chart)
		{
			this.chart = chart;
		}

		/// <summary>
		/// Point settings are copied first and the marker is looked up afterwards, so marker
		/// settings go onto the marker now held in this point's map. Nothing is copied to the
		/// marker when either side lacks one.
		/// </summary>
		internal void CopyFrom(Aspose.Words.Drawing.Charts.ChartDataPoint source)
		{
			properties.method_0(source.GetProperties());
			Aspose.Words.Drawing.Charts.ChartMarker chartMarker = (Aspose.Words.Drawing.Charts.ChartMarker)properties.method_4(DataPointKey.Marker);
			if (chartMarker != null && source.HasMarker())
			{
				chartMarker.GetProperties().method_0(source.Marker.GetProperties());
			}
		}

		internal Aspose.Words.Drawing.Charts.ChartDataPoint Duplicate()
		{
			// MemberwiseClone is shallow, so the property map is replaced with its own copy to
			// keep edits on the duplicate from reaching the original.
			Aspose.Words.Drawing.Charts.ChartDataPoint chartDataPoint = (Aspose.Words.Drawing.Charts.ChartDataPoint)base.MemberwiseClone();
			if (properties != null)
			{
				chartDataPoint.properties = properties.method_1();
			}
			chartDataPoint.marker = null;
			chartDataPoint.format = null;
			return chartDataPoint;
		}

		/// <summary>
		/// Gets index of the data point in a series. Read-only Integer.
		/// </summary>
		/// <remarks>
		/// Index can be non-modifiable for certain types of charts. The chart data points
		/// a ordered ascending of their Index starting from 0.
		/// </remarks>
		public int Index
		{
			get
			{
				return (int)properties.method_3(DataPointKey.Index);
			}
		}

		internal void SetIndex(int index)
		{
			properties.method_2(DataPointKey.Index, index);
		}

		/// <summary>
		/// Gets or sets the percentage of the pie slice radius by which this point is pulled from the pie center.
		/// </summary>
		public int Explosion
		{
			get
			{
				return (int)properties.method_3(DataPointKey.Explosion);
			}
			set
			{
				// Only pie, 3D pie and doughnut charts accept explosion. For other kinds the value
				// is dropped with a minor formatting loss warning instead of an exception.
				if (this.SupportsExplosion())
				{
					properties.method_2(DataPointKey.Explosion, value);
				}
				else
				{
					chart.method_0(Aspose.Words.WarningType.MinorFormattingLoss, string.Format("Explosion is not supported by this type of chart, value will not be set.", new object[0]));
				}
			}
		}

		/// <summary>
		/// Gets or sets the series data points invert color when their value is negative option.
		/// </summary>
		public bool InvertIfNegative
		{
			get
			{
				return (bool)properties.method_3(DataPointKey.InvertIfNegative);
			}
			set
			{
				properties.method_2(DataPointKey.InvertIfNegative, value);
			}
		}

		/// <summary>
		/// Gets or sets whether the bubbles of a bubble chart are rendered in 3D.
		/// </summary>
		public bool Bubble3D
		{
			get
			{
				return (bool)properties.method_3(DataPointKey.Bubble3D);
			}
			set
			{
				// Only bubble charts keep this value. Other kinds get a warning, and the previous
				// value stays.
				if (chart.vmethod_0() == ChartElementKind.Bubble)
				{
					properties.method_2(DataPointKey.Bubble3D, value);
				}
				else
				{
					chart.method_0(Aspose.Words.WarningType.MinorFormattingLoss, "Bubble3D is not supported by this type of chart, value will not be set.");
				}
			}
		}

		private bool HasMarker()
		{
			return !(properties.method_4(DataPointKey.Marker) == null);
		}

		internal AxisLine GetFormat()
		{
			// The result is cached in the field, and a new AxisLine stands in when the map has
			// none, so this never returns null.
			if (format == null)
			{
				format = (AxisLine)properties.method_3(DataPointKey.Format);
			}
			if (format == null)
			{
				format = new AxisLine();
			}
			return format;
		}

		/// <summary>
		/// Gets the object that represents the marker of the data point.
		/// </summary>
		public Aspose.Words.Drawing.Charts.ChartMarker Marker
		{
			get
			{
				// This is cached like the format, and a fresh marker is used when the map holds
				// none, so this getter never returns null.
				if (marker == null)
				{
					marker = (Aspose.Words.Drawing.Charts.ChartMarker)properties.method_3(DataPointKey.Marker);
				}
				if (marker == null)
				{
					marker = new Aspose.Words.Drawing.Charts.ChartMarker();
				}
				return marker;
			}
		}

		internal ColorPalette GetDataLabels()
		{
			return (ColorPalette)properties.method_3(DataPointKey.DataLabels);
		}

		internal PropertyMap GetProperties()
		{
			return properties;
		}

		internal ChartContext GetChart()
		{
			return chart;
		}

		private bool SupportsExplosion()
		{
			return chart.vmethod_0() == ChartElementKind.Pie || chart.vmethod_0() == ChartElementKind.Pie3D || chart.vmethod_0() == ChartElementKind.Doughnut;
		}

		private readonly ChartContext chart;

		private AxisLine format;

		private Aspose.Words.Drawing.Charts.ChartMarker marker;

		private PropertyMap properties = new PropertyMap();
	}
}
