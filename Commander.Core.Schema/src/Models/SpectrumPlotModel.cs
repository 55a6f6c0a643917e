/*
 * Keeps an OxyPlot chart in step with a schema's spectrum list and changes the axis formats,
 * limits, labels and series layout for each spectrum type (RX30, Old, USH, Laser). InitModel puts
 * two axes and four reusable highlight series on the current plot. AddSpectrum turns each
 * SpectrumObject into one or more series. InvalidatePlotSeries then decides which series are
 * visible around the selected index, and for RX30/Old it copies the selected series' points into
 * the highlight series. The current spectrum type is shared state: the type setter, UpdateModel,
 * InvalidatePlot, UpdateLabel and AddSpectrum all branch on it. SelectedIndex and SimpleSelect
 * only store values, so they must be set before InvalidatePlotSeries runs.
 */
namespace Commander.Core.Schema.Models
{
    using System;

    using MvvmCross.ViewModels;

    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;

    using Melvato.Core.Common.Helpers.Physics;

    using Commander.Core.Lng;

    using Commander.Core.Base.Helpers.Unit;
    using Commander.Core.Base.Model.Config;

    using Commander.Core.Schema.Helper.Spectrum;
    using Commander.Core.Schema.Helper.Spectrum.Constants;

    /// <summary>
    /// Derives from MvxNotifyPropertyChanged so that replacing Plot raises a change notification
    /// for bound views.
    /// </summary>
    public class SpectrumPlotModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Singletons that are read at call time, so a changed font size, unit or axis setting only
        /// shows after the next UpdateModel, UpdateLabel or AddSpectrum.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        /// <summary>
        /// CreateNewPlot replaces this instance wholesale, so views must bind to Plot and not keep
        /// the old model.
        /// </summary>
        private PlotModel _plot = new PlotModel();

        /// <summary>
        /// InitModel replaces both axes and adds them to the current plot; every later format,
        /// title and limit change in the class goes through these two fields.
        /// </summary>
        private LinearAxis _horizontalaxis = new LinearAxis();
        private LinearAxis _verticalaxis = new LinearAxis();

        /// <summary>
        /// Highlight series that are built once and refilled for each selection. After InitModel
        /// the series order is [departing area, approaching area, approaching line, departing
        /// line], so data series inserted at position 2 sit between the areas and the highlight
        /// lines.
        /// </summary>
        private SpectrumSeries _selectedapproachingseries;
        private SpectrumSeries _selecteddepartingseries;
        private AreaSeries _selectedapproachingarea;
        private AreaSeries _selecteddepartingarea;

        /// <summary>
        /// A negative value means no selection, and InvalidatePlotSeries then hides and empties all
        /// four highlight series.
        /// </summary>
        private int _selectedindex = -1;
        /// <summary>
        /// UpdateModel resets this to 0 and AddSpectrum increments it and wraps it back to 0 past
        /// the last palette entry; the series colour itself comes from the spectrum index.
        /// </summary>
        private int _colorindex;

        /// <summary>
        /// When true, InvalidatePlotSeries skips the visibility window and only thickens the
        /// selected series' stroke.
        /// </summary>
        private bool _simpleselect;

        private SpectrumType _spectrumtype;
        private SchemaObject _schema;

        public PlotModel Plot
        {
            get
            {
                return _plot;
            }
            set
            {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }
        /// <summary>
        /// Write-only: the stored index only takes effect on the next InvalidatePlotSeries call.
        /// </summary>
        public int SelectedIndex
        {
            set
            {
                _selectedindex = value;
            }
        }
        public bool SimpleSelect
        {
            set
            {
                _simpleselect = value;
            }
        }
        /// <summary>
        /// Stores the pair in the configuration singleton, then reruns InvalidatePlotSeries so
        /// visibility is recomputed at once.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<Base.Helpers.Spectrum.Constants.SpectrumDisplayMode, string> SelectedSpectrumDisplayMode
        {
            get
            {
                return Config.SelectedSpectrumDisplayMode;
            }
            set
            {
                Config.SelectedSpectrumDisplayMode = value;
                InvalidatePlotSeries();
            }
        }
        /// <summary>
        /// Only the axis title is refreshed through UpdateLabel; points already plotted keep the X
        /// scaling they were built with until spectra are added again.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<Base.Helpers.Spectrum.Constants.SpectrumXAxisType, string> SelectedUSHSpectrumXAxis
        {
            get
            {
                return Config.SelectedUSHSpectrumXAxis;
            }
            set
            {
                Config.SelectedUSHSpectrumXAxis = value;
                UpdateLabel();
            }
        }
        /// <summary>
        /// A value equal to the current type does nothing. Leaving None, USH or Laser always
        /// reformats through UpdateModel. Leaving RX30 or Old only reformats when the new type is
        /// USH or Laser; any other target is just stored.
        /// </summary>
        public SpectrumType SpectrumType
        {
            set
            {
                if (_spectrumtype != value)
                {
                    switch (_spectrumtype)
                    {
                        case SpectrumType.None:
                            _spectrumtype = value;
                            UpdateModel();
                            break;
                        case SpectrumType.RX30:
                        case SpectrumType.Old:
                            // For example, Old to RX30 stores RX30 without calling UpdateModel, so
                            // axis formats and labels stay as they were set for Old.
                            if (value == SpectrumType.USH || value == SpectrumType.Laser)
                            {
                                _spectrumtype = value;
                                UpdateModel();
                            }
                            _spectrumtype = value;
                            break;
                        case SpectrumType.USH:
                            _spectrumtype = value;
                            UpdateModel();
                            break;
                        case SpectrumType.Laser:
                            _spectrumtype = value;
                            UpdateModel();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only builds the axes and the hidden highlight series on the initial PlotModel; spectra
        /// are added later through CreateNewPlot or AddSpectrum.
        /// </summary>
        public SpectrumPlotModel(SchemaObject schema)
        {
            _schema = schema;
            InitModel();
        }

        public void CreateNewPlot(SchemaObject schema)
        {
            // Going through the Plot setter raises the change notification, and InitModel then
            // puts fresh axes and highlight series on the new model.
            Plot = new PlotModel();
            _schema = schema;
            InitModel();
            // With an empty list the plot keeps only its axes and hidden highlight series, and
            // ResetAxes is not called. Otherwise the type of the first item picks the branch for
            // the whole list.
            if (_schema.SpectrumList.SpectrumItems.Count > 0)
            {
                var spectrtype = _schema.SpectrumList.SpectrumItems[0].SpectrumType;
                switch (spectrtype)
                {
                    // USH draws nothing up front. Only the selected spectrum is built by
                    // InvalidatePlotSeries.
                    case SpectrumType.USH:
                        InvalidatePlotSeries();
                        break;
                    case SpectrumType.Laser:
                    default:
                        // Every Doppler or Laser spectrum is added as a hidden-or-visible series.
                        // Visibility is decided afterwards by the selection window.
                        foreach (SpectrumObject spectrum in _schema.SpectrumList.SpectrumItems)
                        {
                            // spectrum.Index is passed as the series index so that the window
                            // comparisons in InvalidatePlotSeries line up with list positions. The
                            // first call also sets SpectrumType, which can run UpdateModel.
                            AddSpectrum(spectrum.Index, spectrum);
                        }
                        // Resets zoom and applies the type's absolute axis limits before
                        // InvalidatePlotSeries decides visibility.
                        InvalidatePlot();
                        InvalidatePlotSeries();
                        break;
                }
                // Clears any zoom left from an earlier plot and lets the vertical axis fit the
                // newly added data.
                ResetAxes();
            }
        }

        public void Clear()
        {
            // The field is set directly so that the type setter's UpdateModel call is skipped;
            // UpdateModel runs explicitly below with type None.
            _spectrumtype = SpectrumType.None;
            // This also removes the four highlight series. With type None, UpdateModel does not
            // add them back; that happens once a later AddSpectrum switches the type to RX30 or
            // Old through the setter.
            Plot.Series.Clear();
            // InvalidatePlotSeries will then take its no-selection path until a new index is set.
            SelectedIndex = -1;
            UpdateModel();
            Plot.ResetAllAxes();
            InvalidatePlot();
        }

        private void InitModel()
        {
            // Series titles only appear in tracker text, because the legend is hidden.
            Plot.IsLegendVisible = false;
            //horizontal axis config
            _horizontalaxis = new LinearAxis { Title = "", Position = AxisPosition.Bottom, MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, IntervalLength = 100 };
            // The vertical axis below also gets an extra gridline at 0, which marks the baseline
            // between approaching values (positive Y) and departing values (negated, below zero).
            Plot.Axes.Add(_horizontalaxis);
            //vertical axis config
            _verticalaxis = new LinearAxis { Title = "", Position = AxisPosition.Left, MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, ExtraGridlines = new [] { 0.0 }, IntervalLength = 50 };
            Plot.Axes.Add(_verticalaxis);

            // IsSelection = true keeps the highlight lines out of the visibility loops in
            // InvalidatePlotSeries; they start hidden and empty.
            _selectedapproachingseries = new SpectrumSeries() { IsSelection = true, IsVisible = false, StrokeThickness = 2, CanTrackerInterpolatePoints = false };
            Plot.Series.Add(_selectedapproachingseries);
            _selecteddepartingseries = new SpectrumSeries() { IsSelection = true, IsVisible = false, StrokeThickness = 2, CanTrackerInterpolatePoints = false };
            Plot.Series.Add(_selecteddepartingseries);

            _selectedapproachingarea = new AreaSeries() { IsVisible = false, StrokeThickness = 1, CanTrackerInterpolatePoints = false };
            // Both areas are inserted at 0 so they are drawn first, beneath every line series.
            Plot.Series.Insert(0, _selectedapproachingarea);
            _selecteddepartingarea = new AreaSeries() { IsVisible = false, StrokeThickness = 1, CanTrackerInterpolatePoints = false };
            Plot.Series.Insert(0, _selecteddepartingarea);

            // Applies the current spectrum type's fonts, number formats and axis titles to the new
            // axes.
            UpdateModel();
        }

        internal void UpdateModel()
        {
            // The highlight series are only missing after Clear emptied the plot. Adding them back
            // for RX30/Old restores the four-series prefix that AddSpectrum's Insert(2, ...)
            // relies on.
            if (Plot.Series.Count < 1)
            {
                switch (_spectrumtype)
                {
                    case SpectrumType.RX30:
                    case SpectrumType.Old:
                        Plot.Series.Add(_selectedapproachingseries);
                        Plot.Series.Add(_selecteddepartingseries);
                        Plot.Series.Insert(0, _selectedapproachingarea);
                        Plot.Series.Insert(0, _selecteddepartingarea);
                        break;
                }
            }

            // Font size is read from the configuration on every update, so a changed setting takes
            // effect on the next UpdateModel.
            _horizontalaxis.FontSize = Config.FontSize;
            _verticalaxis.FontSize = Config.FontSize;

            switch (_spectrumtype)
            {
                case SpectrumType.USH:
                    // USH amplitudes keep their minus sign, because the empty-plot view spans
                    // -10000..10000.
                    _verticalaxis.StringFormat = "0;-0";
                    break;
                case SpectrumType.Laser:
                    _horizontalaxis.StringFormat = "0.##;-0.##";
                    _horizontalaxis.MinimumRange = 0.5;
                    // The vertical format drops the minus sign, and both axes show at most two
                    // decimals.
                    _verticalaxis.StringFormat = "0.##;0.##";
                    _verticalaxis.MinimumRange = 1;
                    break;
                default:
                    // The RX30/Old vertical format drops the minus sign, so departing values drawn
                    // below zero read as magnitudes just like approaching ones.
                    _verticalaxis.StringFormat = "0;0";
                    break;
            }

            // Restarts the colour counter each time the model is reformatted.
            _colorindex = 0;
            UpdateLabel();
        }

        /// <summary>
        /// With series present, it resets zoom, sets the type's absolute limits (NaN means
        /// unbounded) and redraws with a data update. With an empty plot, USH and Laser get a fixed
        /// default view and the plot is redrawn without a data update.
        /// </summary>
        public void InvalidatePlot()
        {
            if (Plot.Series.Count > 0)
            {
                _horizontalaxis.Reset();
                _verticalaxis.Reset();
                switch (_spectrumtype)
                {
                    case SpectrumType.USH:
                        _horizontalaxis.AbsoluteMinimum = 0;
                        // USH is bounded only on the left at 0; all other limits are unbounded so
                        // the view can follow the data.
                        _horizontalaxis.AbsoluteMaximum = double.NaN;
                        _verticalaxis.AbsoluteMinimum = double.NaN;
                        _verticalaxis.AbsoluteMaximum = double.NaN;
                        break;
                    case SpectrumType.Laser:
                        // Laser angles are plotted in -180..180 after AddSpectrum wraps them, so
                        // both horizontal bounds are fixed.
                        _horizontalaxis.AbsoluteMinimum = -180;
                        _horizontalaxis.AbsoluteMaximum = 180;
                        _verticalaxis.AbsoluteMinimum = double.NaN;
                        _verticalaxis.AbsoluteMaximum = double.NaN;
                        break;
                    case SpectrumType.Old:
                        _horizontalaxis.AbsoluteMinimum = 0;
                        _horizontalaxis.AbsoluteMaximum = double.NaN;
                        _verticalaxis.AbsoluteMinimum = 0;
                        _verticalaxis.AbsoluteMaximum = double.NaN;
                        break;
                    // RX30 only sets the horizontal minimum; any other limits keep their earlier
                    // values.
                    default:
                        _horizontalaxis.AbsoluteMinimum = 0;
                        break;
                }

                // Passing true makes OxyPlot re-read the series points, which is needed after
                // AddSpectrum or a window change.
                Plot.InvalidatePlot(true);
            }
            else
            {
                switch (_spectrumtype)
                {
                    case SpectrumType.USH:
                        // Default empty view for USH, for example 0..200 on X and ±10000
                        // amplitude.
                        _horizontalaxis.Zoom(0, 200);
                        _verticalaxis.Zoom(-10000, 10000);
                        break;
                    case SpectrumType.Laser:
                        _horizontalaxis.Zoom(-180, 180);
                        _verticalaxis.Zoom(0, 10000);
                        break;
                }
                Plot.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Reads _selectedindex, _simpleselect, the spectrum type and the configured display mode,
        /// then shows or hides series and redraws. It never adds series except in the USH branch,
        /// which rebuilds the plot through AddSpectrum.
        /// </summary>
        public void InvalidatePlotSeries()
        {
            // With no selection only the highlight series are emptied and hidden; the data series
            // keep their visibility and the plot is not redrawn here.
            if (_selectedindex < 0)
            {
                _selectedapproachingseries.Points.Clear();
                _selectedapproachingseries.IsVisible = false;
                _selecteddepartingseries.Points.Clear();
                _selecteddepartingseries.IsVisible = false;
                _selectedapproachingarea.Points.Clear();
                _selectedapproachingarea.IsVisible = false;
                _selecteddepartingarea.Points.Clear();
                _selecteddepartingarea.IsVisible = false;
                return;
            }
            // Simple select empties the highlight series and marks the selection only by stroke
            // width, 2 for the selected index and 1 elsewhere, without changing visibility.
            if (_simpleselect)
            {
                _selectedapproachingseries.Points.Clear();
                _selectedapproachingseries.IsVisible = false;
                _selecteddepartingseries.Points.Clear();
                _selecteddepartingseries.IsVisible = false;
                _selectedapproachingarea.Points.Clear();
                _selectedapproachingarea.IsVisible = false;
                _selecteddepartingarea.Points.Clear();
                _selecteddepartingarea.IsVisible = false;
                foreach (Series series in Plot.Series)
                {
                    if (series is SpectrumSeries s)
                    {
                        if (s.Index == _selectedindex)
                        {
                            s.StrokeThickness = 2;
                        }
                        else
                        {
                            s.StrokeThickness = 1;
                        }
                    }
                }
                Plot.InvalidatePlot(true);
            }
            else
            {
                // Computes the inclusive index window of spectra shown next to the selection. The
                // modes show the selection plus 1, 4 or 9 earlier spectra. For example, index 12
                // with Five gives 12 + 1 - 5 = 8, so the window is 8..12.
                int pointstart = _selectedindex;
                int pointstop = _selectedindex;
                switch (_spectrumtype)
                {
                    case SpectrumType.RX30:
                    case SpectrumType.Old:
                    case SpectrumType.Laser:
                        // USH is not handled here, so for USH the window stays at the selected
                        // index alone; the USH branch below does not use it anyway.
                        switch (Config.SpectrumDisplayMode)
                        {
                            case Base.Helpers.Spectrum.Constants.SpectrumDisplayMode.Two:
                                pointstart = (pointstart + 1) - 2;
                                break;
                            case Base.Helpers.Spectrum.Constants.SpectrumDisplayMode.Five:
                                pointstart = (pointstart + 1) - 5;
                                break;
                            case Base.Helpers.Spectrum.Constants.SpectrumDisplayMode.Ten:
                                pointstart = (pointstart + 1) - 10;
                                break;
                            case Base.Helpers.Spectrum.Constants.SpectrumDisplayMode.All:
                                pointstart = 0;
                                // The All mode makes every index from 0 upward pass the window
                                // test.
                                pointstop = int.MaxValue - 100;
                                break;
                        }
                        // Near the start the window is shifted right, not cut, so the same number
                        // of spectra stay visible. For example, index 2 with Five gives start
                        // -2, which becomes window 0..4.
                        if (pointstart < 0)
                        {
                            pointstop = pointstop - pointstart;
                            pointstart = 0;
                        }
                        break;
                }
                switch (_spectrumtype)
                {
                    case SpectrumType.RX30:
                    case SpectrumType.Old:
                        foreach (Series series in Plot.Series)
                        {
                            if (series is SpectrumSeries s)
                            {
                                // Skips the four highlight series, which carry IsSelection = true.
                                if (s.IsSelection == false)
                                {
                                    // The selected index is left out of the window here because
                                    // its data is drawn by the highlight series instead. For
                                    // example, a window of 8..12 with selection 12 shows indices 8
                                    // to 11 as plain series.
                                    if (s.Index >= pointstart && s.Index <= pointstop && s.Index != _selectedindex)
                                    {
                                        series.IsVisible = true;
                                    }
                                    else
                                    {
                                        series.IsVisible = false;
                                    }
                                    // An RX30 spectrum has two series with the same index, one per
                                    // orientation, and each fills its own highlight line and area.
                                    // An Old spectrum has only an approaching series.
                                    if (s.Index == _selectedindex)
                                    {
                                        if (s.Orientation == SpectrumOrientation.Approaching)
                                        {
                                            _selectedapproachingseries.IsVisible = true;
                                            _selectedapproachingseries.Title = series.Title;
                                            _selectedapproachingseries.TrackerFormatString = series.TrackerFormatString;
                                            _selectedapproachingseries.Color = s.Color;
                                            _selectedapproachingseries.Points.Clear();
                                            // DataPoint is a struct, so AddRange copies the point
                                            // values; the source series keeps its own list.
                                            _selectedapproachingseries.Points.AddRange(s.Points);

                                            // The area is shown only when the source series has
                                            // area points; otherwise it is hidden and emptied so
                                            // no earlier selection's fill remains.
                                            if (s.AreaPoints.Count > 0)
                                            {
                                                _selectedapproachingarea.IsVisible = true;
                                                _selectedapproachingarea.Title = series.Title;
                                                _selectedapproachingarea.TrackerFormatString = series.TrackerFormatString;
                                                _selectedapproachingarea.Color = s.Color;
                                                _selectedapproachingarea.Points.Clear();
                                                _selectedapproachingarea.Points.AddRange(s.AreaPoints);
                                            }
                                            else
                                            {
                                                _selectedapproachingarea.IsVisible = false;
                                                _selectedapproachingarea.Points.Clear();
                                            }
                                        }
                                        else
                                        {
                                            _selecteddepartingseries.IsVisible = true;
                                            _selecteddepartingseries.Title = series.Title;
                                            _selecteddepartingseries.TrackerFormatString = series.TrackerFormatString;
                                            _selecteddepartingseries.Points.Clear();
                                            _selecteddepartingseries.Color = s.Color;
                                            _selecteddepartingseries.Points.AddRange(s.Points);

                                            if (s.AreaPoints.Count > 0)
                                            {
                                                _selecteddepartingarea.IsVisible = true;
                                                _selecteddepartingarea.Title = series.Title;
                                                _selecteddepartingarea.TrackerFormatString = series.TrackerFormatString;
                                                _selecteddepartingarea.Color = s.Color;
                                                _selecteddepartingarea.Points.Clear();
                                                _selecteddepartingarea.Points.AddRange(s.AreaPoints);
                                            }
                                            else
                                            {
                                                _selecteddepartingarea.IsVisible = false;
                                                _selecteddepartingarea.Points.Clear();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case SpectrumType.USH:
                        // For USH only the schema's currently selected spectrum is drawn.
                        // AddSpectrum clears every series, the highlight series included, and
                        // rebuilds the plot.
                        AddSpectrum(_selectedindex, _schema.SpectrumList.SelectedSpectrum);
                        break;
                    case SpectrumType.Laser:
                        // Laser keeps the selected spectrum inside the window and marks it with a
                        // thicker stroke instead of copying it into a highlight series.
                        foreach (Series series in Plot.Series)
                        {
                            if (series is SpectrumSeries s)
                            {
                                if (s.IsSelection == false)
                                {
                                    if (s.Index >= pointstart && s.Index <= pointstop)
                                    {
                                        series.IsVisible = true;
                                        if (s.Index == _selectedindex)
                                        {
                                            s.StrokeThickness = 2;
                                        }
                                        else
                                        {
                                            s.StrokeThickness = 1;
                                        }
                                    }
                                    else
                                    {
                                        series.IsVisible = false;
                                    }
                                }
                            }
                        }
                        break;
                }

                // Any exception thrown during this redraw is caught and discarded, so the method
                // returns normally.
                try
                {
                    Plot.InvalidatePlot(true);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Converts one spectrum into plot series for its type. A null spectrum only reapplies
        /// formats and labels through UpdateModel. RX30/Old insert into the existing plot, USH
        /// replaces every series, and Laser appends.
        /// </summary>
        public void AddSpectrum(int index, SpectrumObject spectrum)
        {
            if (spectrum == null)
            {
                UpdateModel();
                return;
            }

            // Assigning through the setter, not the field, can run UpdateModel, which restores the
            // highlight series after a Clear before the Insert(2, ...) below.
            SpectrumType = spectrum.SpectrumType;

            SpectrumSeries spectrumseries;
            // Raw X values are divided by multi, and the special X values are divided the same way
            // so they land on the same scale.
            double multi = 1;
            string unit = "";

            switch (_spectrumtype)
            {
                case SpectrumType.RX30:
                case SpectrumType.Old:
                    spectrumseries = new SpectrumSeries
                    {
                        StrokeThickness = 1,
                        MarkerSize = 2,
                        CanTrackerInterpolatePoints = false,
                        Index = index,
                        Orientation = SpectrumOrientation.Approaching
                    };

                    if (_colorindex > SpectrumConstants.SpectrumColors.Length - 1)
                    {
                        _colorindex = 0;
                    }
                    // The colour depends only on the index modulo the palette length, so a
                    // spectrum keeps its colour across rebuilds; with an 8-entry palette, index 10
                    // would take entry 2.
                    spectrumseries.Color = SpectrumConstants.SpectrumColors[index % SpectrumConstants.SpectrumColors.Length];
                    spectrumseries.LineStyle = LineStyle.Solid;

                    switch (Config.SpectrumXAxisType)
                    {
                        case Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Frequency:
                            // Raw X is divided by 10, so a raw value of 1500 plots at 150 on the
                            // frequency axis.
                            multi = 10; //Multiply 10[Hz]
                            unit = LngMng.GetString("UnitFrequency_hz");
                            break;
                        case Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Velocity:
                            // The divisor combines 100 with the velocity unit factor, so changing
                            // the display unit rescales points built after the change.
                            multi = 100 * UnitVelocityList.Instance.Factor; //Multiply 100[mm/s]
                            unit = UnitVelocityList.Instance.Unit;
                            break;
                    }
                    // The title shows spectrum.Index plus 1, a 1-based number, while the series
                    // Index holds the 0-based index argument.
                    spectrumseries.Title = LngMng.GetString("BaseSpectrum") + " " + (spectrum.Index + 1);
                    // In OxyPlot line tracker strings, {0} is the series title, {2} the X value
                    // and {4} the Y value. The X decimals come from the velocity unit list, and
                    // "0;0" shows Y without a sign.
                    spectrumseries.TrackerFormatString = "{0} " + Environment.NewLine + "{2:F" + UnitVelocityList.Instance.DecimalPlaces + "} " + unit + " " + Environment.NewLine + "{4:0;0} ";
                    foreach (SpectrumPoint point in spectrum.SpectrumPoints)
                    {
                        // The approaching curve uses Y1 as it is, so it lies above the zero
                        // gridline.
                        spectrumseries.Points.Add(new DataPoint(point.X / multi, point.Y1));
                    }

                    spectrumseries.SpecialValueX = spectrum.MeasValue / multi;
                    spectrumseries.SpecialMinX = spectrum.ApproachVelMin / multi;
                    spectrumseries.SpecialMeanX = spectrum.ApproachVelMean / multi;
                    spectrumseries.SpecialMaxX = spectrum.ApproachVelMax / multi;

                    // Position 2 is just after the two highlight areas and before the highlight
                    // lines, so data curves are drawn over the fills and under the selected curve.
                    // Each new spectrum lands ahead of the ones inserted earlier.
                    Plot.Series.Insert(2, spectrumseries);

                    // Only RX30 also gets a departing curve; Old has just the approaching one.
                    if (spectrum.SpectrumType == SpectrumType.RX30)
                    {
                        spectrumseries = new SpectrumSeries
                        {
                            StrokeThickness = 1,
                            MarkerSize = 2,
                            CanTrackerInterpolatePoints = false,
                            Index = index,
                            Orientation = SpectrumOrientation.Departing
                        };

                        spectrumseries.Title = LngMng.GetString("BaseSpectrum") + " " + (spectrum.Index + 1);
                        spectrumseries.TrackerFormatString = "{0} " + Environment.NewLine + "{2:F" + UnitVelocityList.Instance.DecimalPlaces + "} " + unit + " " + Environment.NewLine + "{4:0;0} ";
                        spectrumseries.Color = SpectrumConstants.SpectrumColors[index % SpectrumConstants.SpectrumColors.Length];
                        spectrumseries.LineStyle = LineStyle.Solid;

                        foreach (SpectrumPoint point in spectrum.SpectrumPoints)
                        {
                            // Y2 is negated so the departing curve is drawn below zero, where the
                            // vertical format hides the sign again.
                            spectrumseries.Points.Add(new DataPoint(point.X / multi, -point.Y2));
                        }

                        spectrumseries.SpecialValueX = spectrum.MeasValue / multi;
                        spectrumseries.SpecialMinX = spectrum.DepartVelMin / multi;
                        spectrumseries.SpecialMeanX = spectrum.DepartVelMean / multi;
                        spectrumseries.SpecialMaxX = spectrum.DepartVelMax / multi;

                        // Inserting at 2 again places the departing series ahead of the
                        // approaching series of the same spectrum.
                        Plot.Series.Insert(2, spectrumseries);
                    }
                    _colorindex++;
                    break;
                case SpectrumType.USH:
                    // Every series is removed, the highlight series included, so a USH plot holds
                    // only the curves of this one spectrum.
                    Plot.Series.Clear();
                    // Each USH sub-type entry (raw, filter, increase or another key) becomes its
                    // own series with a fixed palette colour.
                    foreach (System.Collections.Generic.KeyValuePair<USHSpectrumType, USHSpectrumObject> ushspectrum in spectrum.USHSpectrumItems)
                    {
                        spectrumseries = new SpectrumSeries
                        {
                            StrokeThickness = 1,
                            MarkerSize = 2,
                            CanTrackerInterpolatePoints = false,
                            Index = index,
                            Orientation = SpectrumOrientation.Approaching
                        };

                        switch (ushspectrum.Key)
                        {
                            case USHSpectrumType.Raw:
                                spectrumseries.Color = SpectrumConstants.SpectrumColors[0];
                                spectrumseries.Title = LngMng.GetString("USHSpectrumTypeRaw");
                                break;
                            case USHSpectrumType.Filter:
                                spectrumseries.Color = SpectrumConstants.SpectrumColors[1];
                                spectrumseries.Title = LngMng.GetString("USHSpectrumTypeFilter");
                                break;
                            case USHSpectrumType.Increase:
                                spectrumseries.Color = SpectrumConstants.SpectrumColors[2];
                                spectrumseries.Title = LngMng.GetString("USHSpectrumTypeIncrease");
                                break;
                            default:
                                spectrumseries.Color = SpectrumConstants.SpectrumColors[4];
                                spectrumseries.Title = "";
                                break;
                        }
                        spectrumseries.LineStyle = LineStyle.Solid;

                        // multi is reset for each entry because the Distance factor depends on
                        // that entry's own temperature.
                        multi = 1;
                        unit = "";
                        switch (Config.SpectrumUSHXAxisType)
                        {
                            case Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Time:
                                multi = 1; //Multiply 1[us]
                                unit = LngMng.GetString("UnitTime_us");
                                spectrumseries.TrackerFormatString = "{0} " + Environment.NewLine + "{2:F0} " + unit + " " + Environment.NewLine + "{4:0;-0} ";
                                break;
                            case Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Distance:
                                multi = PhysicsHelpers.TemperatureToAcousticVelocity(ushspectrum.Value.Temperature); //Multiply [m/s]
                                // Halving covers the round trip, and 1e-6 converts microseconds to
                                // seconds. For example, if the velocity were 343 m/s, multi would
                                // be 0.0001715 m per µs, so a start of 1000 µs maps to 0.1715 m
                                // when the unit factor is 1.
                                multi = (multi / 2) * 0.000001; //Divide 2 to cover way and recalculate to [s]
                                multi = multi / UnitDistanceList.Instance.Factor;
                                unit = UnitDistanceList.Instance.Unit;
                                spectrumseries.TrackerFormatString = "{0} " + Environment.NewLine + "{2:F" + UnitDistanceList.Instance.DecimalPlaces + "} " + unit + " " + Environment.NewLine + "{4:0;-0} ";
                                break;
                        }

                        // X values are rebuilt from Start and Step rather than stored per point.
                        // For example, Start 10 and Step 2 in Time mode give X values 10, 12, 14
                        // and so on for successive amplitudes.
                        double vx = ushspectrum.Value.Start * multi;
                        foreach (int vy in ushspectrum.Value.Points)
                        {
                            spectrumseries.Points.Add(new DataPoint(vx, vy));
                            vx += ushspectrum.Value.Step * multi;
                        }
                        // Appended rather than inserted, since the plot was cleared above and
                        // holds only this spectrum's series.
                        Plot.Series.Add(spectrumseries);
                    }
                    // Applies the USH axis limits (X from 0, Y unbounded) to the rebuilt series.
                    InvalidatePlot();
                    break;
                case SpectrumType.Laser:
                    spectrumseries = new SpectrumSeries
                    {
                        StrokeThickness = 1,
                        MarkerSize = 2,
                        CanTrackerInterpolatePoints = false,
                        Index = index,
                        Orientation = SpectrumOrientation.Approaching
                    };
                    if (_colorindex > SpectrumConstants.SpectrumColors.Length - 1)
                    {
                        _colorindex = 0;
                    }
                    spectrumseries.Color = SpectrumConstants.SpectrumColors[index % SpectrumConstants.SpectrumColors.Length];
                    spectrumseries.LineStyle = LineStyle.Solid;

                    foreach (Melvato.Core.Common.Helpers.Values.Point2D point in spectrum.LaserSpectrum.Points)
                    {
                        // Angles above 180 are wrapped into -180..180 to match the Laser axis
                        // limits; for example 270 becomes -90, while 180 stays 180.
                        spectrumseries.Points.Add(new DataPoint(point.X <= 180 ? point.X : point.X - 360, point.Y));
                    }
                    // Laser series are appended after the highlight lines; visibility and stroke
                    // width are set later by InvalidatePlotSeries.
                    Plot.Series.Add(spectrumseries);
                    break;
            }
        }

        /// <summary>
        /// Sets the horizontal title from the spectrum type and the configured X-axis kind. Only
        /// Laser also sets the vertical title, so for other types it keeps whatever was last
        /// assigned.
        /// </summary>
        private void UpdateLabel()
        {
            switch (_spectrumtype)
            {
                case SpectrumType.USH:
                    switch (Config.SpectrumUSHXAxisType)
                    {
                        case Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Time:
                            _horizontalaxis.Title = (string.Format("{0} [{1}]", LngMng.GetString("ParamTime"), LngMng.GetString("UnitTime_us")));
                            break;
                        case Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Distance:
                            _horizontalaxis.Title = (string.Format("{0} [{1}]", LngMng.GetString("ParamDistance"), UnitDistanceList.Instance.Unit));
                            break;
                        default:
                            _horizontalaxis.Title = "";
                            break;
                    }
                    break;
                case SpectrumType.Laser:
                    _horizontalaxis.Title = (string.Format("{0} [{1}]", LngMng.GetString("ParamAngle"), LngMng.GetString("UnitAngle_Sign")));
                    _verticalaxis.Title = (string.Format("{0} [{1}]", LngMng.GetString("ParamDistance"), UnitDistanceList.Instance.Unit));
                    break;
                default:
                    switch (Config.SpectrumXAxisType)
                    {
                        case Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Frequency:
                            _horizontalaxis.Title = (string.Format("{0} [{1}]", LngMng.GetString("ParamFrequency"), LngMng.GetString("UnitFrequency_hz")));
                            break;
                        case Base.Helpers.Spectrum.Constants.SpectrumXAxisType.Velocity:
                            _horizontalaxis.Title = (string.Format("{0} [{1}]", LngMng.GetString("ParamVelocity"), UnitVelocityList.Instance.Unit));
                            break;
                        default:
                            _horizontalaxis.Title = "";
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears manual zoom and removes vertical limits so the next render fits the data. The
        /// horizontal axis keeps its left bound at 0, or -180 for Laser.
        /// </summary>
        public void ResetAxes()
        {
            // For types other than Laser the horizontal maximum limits are left as they are; only
            // the lower bound is set back to 0.
            _horizontalaxis.AbsoluteMinimum = 0;
            if (_spectrumtype == SpectrumType.Laser)
            {
                _horizontalaxis.AbsoluteMinimum = -180;
                // Maximum is set as well as AbsoluteMaximum, so after the reset the Laser view
                // still reaches the right edge at 180.
                _horizontalaxis.Maximum = 180;
                _horizontalaxis.AbsoluteMaximum = 180;
            }
            _verticalaxis.Minimum = double.NaN;
            _verticalaxis.AbsoluteMinimum = double.NaN;
            _verticalaxis.Maximum = double.NaN;
            _verticalaxis.AbsoluteMaximum = double.NaN;
            // ResetAllAxes drops user zoom and pan, and the redraw with true re-reads the data so
            // the NaN vertical limits fit the current points.
            Plot.ResetAllAxes();
            Plot.InvalidatePlot(true);
        }
    }
}
