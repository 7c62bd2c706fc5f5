/*
 * Holds a chart's own parts behind plain get and set pairs: the title, three element formats,
 * legend, area format, the AxisOwner series collection, data table, visibility flags and plot
 * direction. It also serves these as an ITitleProvider. SetOwner supplies default title text when
 * the title has none, and RaiseWarning forwards messages to the owning document's warning
 * callback. CloneChart produces a copy whose parts are copied rather than shared. The interface's
 * overlay accessors store into autoTitle.
 */
using Aspose.Words;
using Aspose.Words.Drawing.Charts;

internal sealed class ChartDefinition : ChartElementBase, ITitleProvider
{

    #region Fields
        private bool autoTitle;
        private ChartElementFormat primaryFormat;
        private ChartElementFormat secondaryFormat;
        private Aspose.Words.Drawing.Charts.ChartLegend legend;
        private ChartAreaFormat areaFormat;
        private AxisOwner seriesCollection;
        private bool labelsVisible;
        private bool frameVisible;
        private ChartElementFormat tertiaryFormat;
        private ChartTitle title;
        private ChartDataTable dataTable;
        /// <summary>
        /// Set through SetDocumentContext; while it is null, RaiseWarning does nothing.
        /// </summary>
        private ChartContainer2 documentContext;
        /// <summary>
        /// Charts plot by columns until SetPlotBy changes it.
        /// </summary>
        private PlotBy plotBy = PlotBy.Columns;
    #endregion
    #region Constructors
    public ChartDefinition()
    {
    }
    #endregion
    #region Methods
    /// <summary>
    /// Acts only when a title exists and its method_6() is null. The text defaults to "Chart Title"
    /// and becomes the series name when three things hold: the collection's method_9() has exactly
    /// one entry, its ChartContext has exactly one series, and that series' method_25() is
    /// non-null. The text passes through ChartHelper.smethod_32 before method_7 stores it.
    /// </summary>
    public void SetOwner(ChartRenderContext context)
    {
            if (GetTitle() != null && GetTitle().method_6() == null)
            {
                string titleText = ("Chart Title");
                if (GetSeriesCollection().method_9().Count == 1)
                {
                    ChartContext chartContext = GetSeriesCollection().method_10();
                    if (chartContext.method_13().Count == 1)
                    {
                        Aspose.Words.Drawing.Charts.ChartSeries series = ((Aspose.Words.Drawing.Charts.ChartSeries) (chartContext.method_13()[0]));
                        if (series.method_25() != null)
                        {
                            titleText = series.Name;
                        }
                    }
                }
                GetTitle().method_7(ChartHelper.smethod_32(titleText));
            }
    }

    /// <summary>
    /// Returns without reporting when there is no document context or no warning callback.
    /// Otherwise it reports the warning with source DrawingML.
    /// </summary>
    public void RaiseWarning(WarningType warningType, string message)
    {
            if (documentContext == null)
            {
                return;
            }
            Aspose.Words.IWarningCallback callback = documentContext.method_23().Document.WarningCallback;
            if (callback != null)
            {
                callback.Warning(new Aspose.Words.WarningInfo(warningType, Aspose.Words.WarningSource.DrawingML, message));
            }
    }
        internal void SetDocumentContext(ChartContainer2 context)
        {
            documentContext = context;
        }

        /// <summary>
        /// MemberwiseClone copies every field, so flags and plotBy are duplicated and references
        /// start out shared. Each non-null part is then replaced by its own copy, while
        /// documentContext stays shared with the original. The series collection copy is pointed at
        /// the clone through method_12 before being stored, and the clone receives this chart's
        /// method_0() through imethod_2.
        /// </summary>
        internal ChartDefinition CloneChart()
        {
            var chartClone = (ChartDefinition) MemberwiseClone();
            if (title != null)
            {
                chartClone.title = title.method_0();
            }
            if (primaryFormat != null)
            {
                chartClone.primaryFormat = primaryFormat.method_1();
            }
            if (secondaryFormat != null)
            {
                chartClone.secondaryFormat = secondaryFormat.method_1();
            }
            if (tertiaryFormat != null)
            {
                chartClone.tertiaryFormat = tertiaryFormat.method_1();
            }
            if (legend != null)
            {
                chartClone.legend = legend.method_2();
            }
            if (areaFormat != null)
            {
                chartClone.areaFormat = areaFormat.method_1();
            }
            if (seriesCollection != null)
            {
                var seriesClone = seriesCollection.method_7();
                seriesClone.method_12(chartClone);
                chartClone.seriesCollection = seriesClone;
            }
            if (dataTable != null)
            {
                chartClone.dataTable = dataTable.method_1();
            }
            chartClone.imethod_2(method_0());
            return chartClone;
        }

        internal ChartContainer2 GetDocumentContext()
        {
            return documentContext;
        }

        internal bool GetAutoTitle()
        {
            return autoTitle;
        }

        internal void SetAutoTitle(bool value)
        {
            autoTitle = value;
        }

        internal bool GetLabelsVisible()
        {
            return labelsVisible;
        }

        internal void SetLabelsVisible(bool value)
        {
            labelsVisible = value;
        }

        internal bool GetFrameVisible()
        {
            return frameVisible;
        }

        internal void SetFrameVisible(bool value)
        {
            frameVisible = value;
        }

        internal ChartElementFormat GetPrimaryFormat()
        {
            return primaryFormat;
        }

        internal void SetPrimaryFormat(ChartElementFormat format)
        {
            primaryFormat = format;
        }

        internal ChartElementFormat GetSecondaryFormat()
        {
            return secondaryFormat;
        }

        internal void SetSecondaryFormat(ChartElementFormat format)
        {
            secondaryFormat = format;
        }

        internal ChartElementFormat GetTertiaryFormat()
        {
            return tertiaryFormat;
        }

        internal void SetTertiaryFormat(ChartElementFormat format)
        {
            tertiaryFormat = format;
        }

        internal PlotBy GetPlotBy()
        {
            return plotBy;
        }

        internal void SetPlotBy(PlotBy value)
        {
            plotBy = value;
        }

        internal Aspose.Words.Drawing.Charts.ChartLegend GetLegend()
        {
            return legend;
        }

        internal void SetLegend(Aspose.Words.Drawing.Charts.ChartLegend value)
        {
            legend = value;
        }

        internal ChartAreaFormat GetAreaFormat()
        {
            return areaFormat;
        }

        internal void SetAreaFormat(ChartAreaFormat format)
        {
            areaFormat = format;
        }

        internal AxisOwner GetSeriesCollection()
        {
            return seriesCollection;
        }

        internal void SetSeriesCollection(AxisOwner value)
        {
            seriesCollection = value;
        }

        internal ChartDataTable GetDataTable()
        {
            return dataTable;
        }

        internal void SetDataTable(ChartDataTable value)
        {
            dataTable = value;
        }
    #endregion
    #region Interface methods
        public Aspose.Words.Drawing.Charts.ChartTitle GetTitle()
        {
            return title;
        }

        public void SetTitle(Aspose.Words.Drawing.Charts.ChartTitle value)
        {
            title = value;
        }

        public ChartDisplayMode GetOverlayKind()
        {
            return ChartDisplayMode.Default;
        }

        /// <summary>
        /// The overlay accessors read and write autoTitle, the same field as GetAutoTitle and
        /// SetAutoTitle, while GetOverlayKind is always Default and IsVisibleTitle always true.
        /// </summary>
        public bool IsOverlay()
        {
            return GetAutoTitle();
        }

        public void SetOverlay(bool value)
        {
            SetAutoTitle(value);
        }

        public bool IsVisibleTitle()
        {
            return true;
        }
    #endregion
}
