/*
 * Writes the series of one chart as DrawingML `c:ser` elements. WriteChartSeries reads the chart's
 * series list and picks one per-kind writer from the chart kind. Each writer loops over the series
 * and opens `c:ser`. WriteSeriesStart then writes the elements every kind shares, the writer adds
 * its kind-specific children, and WriteSeriesEnd writes any extensions and closes the element.
 * Every call writes through the one XmlElementWriter held by the ChartWriteContext, so the order
 * of the calls is the order of the elements in the output.
 */
using System;
using System.Collections;
using Aspose.Words.Drawing.Charts;
namespace Allabex.Words
{
    internal sealed class ChartSeriesWriter
    {
        /// <summary>
        /// The constructor is private and the class has only static members, so it is never
        /// instantiated.
        /// </summary>
        private ChartSeriesWriter()
        {
        }

        internal static void WriteChartSeries(ChartContext chart, ChartWriteContext context)
        {
            // `as` yields null when the Series property is missing or is not an ArrayList, and
            // that case is handled the same way as an empty list.
            ArrayList seriesList = chart.GetChartProperties().GetValue(ChartPropertyKey.Series) as ArrayList;
            // With no series, nothing is written and the chart kind is never checked, so a chart
            // of an unsupported kind with an empty series list does not throw.
            if (seriesList != null && seriesList.Count != 0)
            {
                switch (chart.GetChartKind())
                {
                    // Although it is listed first, the default case only catches kinds not named
                    // below, for example any kind other than the area, line, stock, radar,
                    // scatter, bar, pie, doughnut, surface or bubble kinds.
                    default:
                        throw new ArgumentException("Unexpected Dml chart type");
                    case ChartElementKind.Area:
                    case ChartElementKind.Area3D:
                        WriteAreaSeries(seriesList, context);
                        break;
                    case ChartElementKind.Line:
                    case ChartElementKind.Line3D:
                    case ChartElementKind.Stock:
                        WriteLineSeries(seriesList, context);
                        break;
                    case ChartElementKind.Radar:
                        WriteRadarSeries(seriesList, context);
                        break;
                    case ChartElementKind.Scatter:
                        WriteScatterSeries(seriesList, context);
                        break;
                    case ChartElementKind.Bar:
                    case ChartElementKind.Bar3D:
                        WriteBarSeries(seriesList, context);
                        break;
                    case ChartElementKind.Pie:
                    case ChartElementKind.Pie3D:
                    case ChartElementKind.OfPie:
                    case ChartElementKind.Doughnut:
                        WritePieSeries(seriesList, context);
                        break;
                    case ChartElementKind.Surface:
                    case ChartElementKind.Surface3D:
                        WriteSurfaceSeries(seriesList, context);
                        break;
                    case ChartElementKind.Bubble:
                        WriteBubbleSeries(seriesList, context);
                        break;
                }
            }
        }

        private static void WriteBubbleSeries(ArrayList seriesList, ChartWriteContext context)
        {
            XmlElementWriter writer = context.GetWriter();
            // Every element in the list is cast to ChartSeries by the foreach, so a list entry of
            // another type raises InvalidCastException partway through the output.
            foreach (ChartSeries series in seriesList)
            {
                writer.WriteStartElement("c:ser");
                // The shared leading children go right after the opening tag because the DrawingML
                // series schema puts idx, order, tx and spPr before any kind-specific child.
                WriteSeriesStart(series, context);
                ChartXmlHelpers.WriteBoolElement("c:invertIfNegative", series.GetFormat().InvertIfNegative, writer);
                ChartXmlHelpers.WriteDataPoints(series, context);
                ChartXmlHelpers.WriteDataLabels(series.DataLabels, context);
                ChartXmlHelpers.WriteTrendlines(series.GetTrendlines(), context);
                // X error bars are written before Y error bars, and the helper is called once for
                // each collection.
                ChartXmlHelpers.WriteErrorBars(series.GetXErrorBars(), context);
                ChartXmlHelpers.WriteErrorBars(series.GetYErrorBars(), context);
                // Bubble and scatter series take their category values as X values, so the
                // category data goes into `c:xVal` instead of `c:cat`.
                ChartXmlHelpers.WriteDataReference("c:xVal", series.GetCategoryValues(), context);
                ChartXmlHelpers.WriteDataReference("c:yVal", series.GetValues(), context);
                // Bubble sizes follow the X and Y references, and `c:bubble3D` comes last before
                // the extensions, matching the schema sequence for bubble series.
                ChartXmlHelpers.WriteDataReference("c:bubbleSize", series.GetBubbleSizes(), context);
                ChartXmlHelpers.WriteBoolElement("c:bubble3D", series.GetFormat().Bubble3D, writer);
                WriteSeriesEnd(series, context);
            }
        }

        private static void WriteLineSeries(ArrayList seriesList, ChartWriteContext context)
        {
            XmlElementWriter writer = context.GetWriter();
            foreach (ChartSeries series in seriesList)
            {
                writer.WriteStartElement("c:ser");
                WriteSeriesStart(series, context);
                // Line, scatter and radar series write the marker right after the shared children,
                // ahead of data points and labels.
                ChartXmlHelpers.WriteMarker(series.GetFormat().Marker, context);
                ChartXmlHelpers.WriteDataPoints(series, context);
                ChartXmlHelpers.WriteDataLabels(series.DataLabels, context);
                ChartXmlHelpers.WriteTrendlines(series.GetTrendlines(), context);
                ChartXmlHelpers.WriteErrorBars(series.GetXErrorBars(), context);
                ChartXmlHelpers.WriteErrorBars(series.GetYErrorBars(), context);
                ChartXmlHelpers.WriteDataReference("c:cat", series.GetCategoryValues(), context);
                ChartXmlHelpers.WriteDataReference("c:val", series.GetValues(), context);
                // `c:smooth` comes after the category and value references, so it has to stay the
                // last kind-specific child.
                ChartXmlHelpers.WriteBoolElement("c:smooth", series.Smooth, writer);
                WriteSeriesEnd(series, context);
            }
        }

        private static void WritePieSeries(ArrayList seriesList, ChartWriteContext context)
        {
            XmlElementWriter writer = context.GetWriter();
            foreach (ChartSeries series in seriesList)
            {
                writer.WriteStartElement("c:ser");
                WriteSeriesStart(series, context);
                // An explosion of -1 means no value is set, so the element is left out; 0 and
                // every other value are written as the `val` attribute.
                if (series.GetFormat().Explosion != -1)
                {
                    writer.WriteElementWithAttributes("c:explosion", new object[2]
                    {
                        "val",
                        series.GetFormat().Explosion
                    });
                }
                ChartXmlHelpers.WriteDataPoints(series, context);
                ChartXmlHelpers.WriteDataLabels(series.DataLabels, context);
                // Pie series carry no trendlines or error bars, so the data references come
                // straight after the data labels.
                ChartXmlHelpers.WriteDataReference("c:cat", series.GetCategoryValues(), context);
                ChartXmlHelpers.WriteDataReference("c:val", series.GetValues(), context);
                WriteSeriesEnd(series, context);
            }
        }

        private static void WriteSurfaceSeries(ArrayList seriesList, ChartWriteContext context)
        {
            XmlElementWriter writer = context.GetWriter();
            foreach (ChartSeries series in seriesList)
            {
                writer.WriteStartElement("c:ser");
                WriteSeriesStart(series, context);
                // Surface series write only the shared children and the two data references, with
                // no points, labels or markers.
                ChartXmlHelpers.WriteDataReference("c:cat", series.GetCategoryValues(), context);
                ChartXmlHelpers.WriteDataReference("c:val", series.GetValues(), context);
                WriteSeriesEnd(series, context);
            }
        }

        private static void WriteScatterSeries(ArrayList seriesList, ChartWriteContext context)
        {
            XmlElementWriter writer = context.GetWriter();
            foreach (ChartSeries series in seriesList)
            {
                writer.WriteStartElement("c:ser");
                WriteSeriesStart(series, context);
                ChartXmlHelpers.WriteMarker(series.GetFormat().Marker, context);
                ChartXmlHelpers.WriteDataPoints(series, context);
                ChartXmlHelpers.WriteDataLabels(series.DataLabels, context);
                ChartXmlHelpers.WriteTrendlines(series.GetTrendlines(), context);
                ChartXmlHelpers.WriteErrorBars(series.GetXErrorBars(), context);
                ChartXmlHelpers.WriteErrorBars(series.GetYErrorBars(), context);
                ChartXmlHelpers.WriteDataReference("c:xVal", series.GetCategoryValues(), context);
                ChartXmlHelpers.WriteDataReference("c:yVal", series.GetValues(), context);
                ChartXmlHelpers.WriteBoolElement("c:smooth", series.Smooth, writer);
                WriteSeriesEnd(series, context);
            }
        }

        private static void WriteRadarSeries(ArrayList seriesList, ChartWriteContext context)
        {
            XmlElementWriter writer = context.GetWriter();
            foreach (ChartSeries series in seriesList)
            {
                writer.WriteStartElement("c:ser");
                WriteSeriesStart(series, context);
                ChartXmlHelpers.WriteMarker(series.GetFormat().Marker, context);
                ChartXmlHelpers.WriteDataPoints(series, context);
                ChartXmlHelpers.WriteDataLabels(series.DataLabels, context);
                ChartXmlHelpers.WriteDataReference("c:cat", series.GetCategoryValues(), context);
                ChartXmlHelpers.WriteDataReference("c:val", series.GetValues(), context);
                WriteSeriesEnd(series, context);
            }
        }

        private static void WriteAreaSeries(ArrayList seriesList, ChartWriteContext context)
        {
            XmlElementWriter writer = context.GetWriter();
            foreach (ChartSeries series in seriesList)
            {
                writer.WriteStartElement("c:ser");
                WriteSeriesStart(series, context);
                // Picture options follow spPr directly, so they come before the data points, as in
                // the bar writer.
                ChartXmlHelpers.WritePictureOptions(series.GetFormat().GetPictureOptions(), writer);
                ChartXmlHelpers.WriteDataPoints(series, context);
                ChartXmlHelpers.WriteDataLabels(series.DataLabels, context);
                ChartXmlHelpers.WriteTrendlines(series.GetTrendlines(), context);
                ChartXmlHelpers.WriteErrorBars(series.GetXErrorBars(), context);
                ChartXmlHelpers.WriteErrorBars(series.GetYErrorBars(), context);
                ChartXmlHelpers.WriteDataReference("c:cat", series.GetCategoryValues(), context);
                ChartXmlHelpers.WriteDataReference("c:val", series.GetValues(), context);
                WriteSeriesEnd(series, context);
            }
        }

        private static void WriteBarSeries(ArrayList seriesList, ChartWriteContext context)
        {
            XmlElementWriter writer = context.GetWriter();
            foreach (ChartSeries series in seriesList)
            {
                writer.WriteStartElement("c:ser");
                WriteSeriesStart(series, context);
                // For bar series, invertIfNegative must come before the picture options, which is
                // why the order here differs from the bubble writer.
                ChartXmlHelpers.WriteBoolElement("c:invertIfNegative", series.GetFormat().InvertIfNegative, writer);
                ChartXmlHelpers.WritePictureOptions(series.GetFormat().GetPictureOptions(), writer);
                ChartXmlHelpers.WriteDataPoints(series, context);
                ChartXmlHelpers.WriteDataLabels(series.DataLabels, context);
                ChartXmlHelpers.WriteTrendlines(series.GetTrendlines(), context);
                ChartXmlHelpers.WriteErrorBars(series.GetXErrorBars(), context);
                ChartXmlHelpers.WriteErrorBars(series.GetYErrorBars(), context);
                ChartXmlHelpers.WriteDataReference("c:cat", series.GetCategoryValues(), context);
                ChartXmlHelpers.WriteDataReference("c:val", series.GetValues(), context);
                // A series shape is written only when one is set and it differs from the
                // chart-level Shape property. For example, a Cone series on a chart whose shape is
                // Box writes `c:shape`, while a Box series on that chart writes nothing and so
                // takes the chart's shape.
                if (series.GetShape() != Geometry3DShape.None && series.GetShape() != (Geometry3DShape)series.GetChart().GetChartProperties().GetIntValue(ChartPropertyKey.Shape))
                {
                    writer.WriteElementWithAttributes("c:shape", new object[2]
                    {
                        "val",
                        ChartEnumConverter.ShapeToString(series.GetShape())
                    });
                }
                WriteSeriesEnd(series, context);
            }
        }

        /// <summary>
        /// Writes the children every series kind shares, in schema order: the index, the plot
        /// order, the series name text and the shape properties.
        /// </summary>
        private static void WriteSeriesStart(ChartSeries series, ChartWriteContext context)
        {
            XmlElementWriter writer = context.GetWriter();
            // idx and order come from separate getters, so a series can keep its identity while
            // being plotted in another position.
            writer.WriteElementWithAttributes("c:idx", new object[2]
            {
                "val",
                series.GetIndex()
            });
            writer.WriteElementWithAttributes("c:order", new object[2]
            {
                "val",
                series.GetOrder()
            });
            ChartXmlHelpers.WriteSeriesText(series.GetSeriesName(), context);
            ChartXmlHelpers.WriteShapeProperties(series.GetFormat().GetShapeProperties(), context);
        }

        /// <summary>
        /// Closes a series opened by one of the per-kind writers, so every call to
        /// WriteStartElement("c:ser") above must be matched by exactly one call to this method.
        /// </summary>
        private static void WriteSeriesEnd(ChartSeries series, ChartWriteContext context)
        {
            // The default-value format is reached through the explicit IDefaultValueProvider
            // interface, and the extension list is written only when it is not null.
            ChartFormat format = ((IDefaultValueProvider)series).GetDefaultValue();
            if (format != null)
            {
                ChartWriterUtils.WriteExtensions("c", format, context);
            }
            // The end tag is written after the extensions, so any extension content always ends up
            // as the last child of `c:ser`.
            context.GetWriter().WriteEndElement("c:ser");
        }
    }
}
