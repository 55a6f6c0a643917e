/*
 * Builds and maintains an OxyPlot chart of time-stamped channel values. The chart has a bottom
 * date axis, one shared left value axis and, when MultiAxes is on, one keyed left axis per
 * channel. Channels enter through AddSeries, either from LoadData (which reads DataFileObject's
 * channel items) or from AddDataValue when a value arrives for an unknown id. Each channel is
 * wrapped in a LegendSeries kept in a byte-keyed sorted dictionary, and that LegendSeries calls
 * back into DoInvalidatePlot when its visibility changes. _pointscount holds the largest point
 * count seen in any series and decides how the date axis is ranged: a fixed seven-day window, a
 * window two seconds either side of lone points, or an automatic range. UpdateModel resets the
 * ranges and sets _pointscount to zero, so points must be recounted after it runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MvvmCross.ViewModels;
using Commander.Core.Base.Model.Config;
using Commander.Core.Data.Helper.DataChannels;
using Commander.Core.Base.Helpers.Device;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Commander.Core.Data.Helper.Plot;
using Commander.Core.Base.Helpers.Measurement;
using MvvmCross.Commands;

namespace Commander.Core.Data.Models
{
    public class DataPlotModel : MvxNotifyPropertyChanged
	{
        #region fields
        /// <summary>
        /// Shared configuration that supplies font size, platform and whether invalid values are
        /// plotted.
        /// </summary>
        readonly ConfigObject Config = ConfigObject.Instance;

        PlotModel _plot = new PlotModel();
        /// <summary>
        /// The setter raises a change notification, but CreateNewDataPlot assigns _plot directly,
        /// so replacing the model there raises no Plot notification.
        /// </summary>
        public PlotModel Plot
        {
            get { return _plot; }
            set
            {
                _plot = value;
                base.RaisePropertyChanged(() => Plot);

            }
        }
        /// <summary>
        /// Keyed by channel id and iterated in ascending id order; AddSeries assigns axis tiers and
        /// UpdateLineSeries orders the plot's series by this order.
        /// </summary>
        readonly SortedDictionary<byte,LegendSeries> _series = new SortedDictionary<byte, LegendSeries>();
        public SortedDictionary<byte, LegendSeries> LegendSeries
        {
            get { return _series; }
        }
        /// <summary>
        /// Builds a new collection on every get, so callers raise a Series change to refresh
        /// bindings. Adding to or removing from the returned collection leaves _series unchanged,
        /// but its items are the same LegendSeries objects.
        /// </summary>
        public ObservableCollection<LegendSeries> Series
        {
            get { return new ObservableCollection<LegendSeries>(_series.Values); }
        }

        DateTimeAxis _dateaxis = new DateTimeAxis();
        LinearAxis _valueaxis = new LinearAxis();
        /// <summary>
        /// Per-channel axes keyed by channel id; each axis Key is "Additional" plus the id, and a
        /// series uses it through YAxisKey.
        /// </summary>
        SortedDictionary<byte, LinearAxis> _valueaxes = new SortedDictionary<byte, LinearAxis>();

        /// <summary>
        /// Write-only. The date axis interval length is derived from the format's length in
        /// UpdateModel, so a new format affects spacing only after the next UpdateModel.
        /// </summary>
        public string DateAxisStringFormat
        {
            set { _dateaxis.StringFormat = value; }
        }

        /// <summary>
        /// Ten styles, used in order each time AddSeries runs past the end of the colour list, and
        /// reused from the start after the tenth.
        /// </summary>
        readonly LineStyle[] DefaultLineStyle = { LineStyle.Solid, LineStyle.Dash, LineStyle.Dot, LineStyle.DashDot, LineStyle.DashDashDotDot, LineStyle.DashDotDot, LineStyle.DashDashDot, LineStyle.LongDash, LineStyle.LongDashDot, LineStyle.LongDashDotDot };
        DateTime _datetime = DateTime.Now;
        bool _datetimemarker;
        /// <summary>
        /// Setting a time turns the marker on and draws it at once as an extra date gridline. Clear
        /// and ClearData turn the marker off but keep the stored time.
        /// </summary>
        public DateTime DateTimeMarker
        {
            set
            {
                _datetime = value;
                _datetimemarker = true;
                UpdateMarker();
            }
        }
        /// <summary>
        /// Checks LegendSeries.IsVisible, whereas DoInvalidatePlot and AddDataValue check the inner
        /// OxyPlot series' IsVisible.
        /// </summary>
        bool HasVisibleSeries
        {
            get
            {
                foreach (var v in _series)
                {
                    if (v.Value.IsVisible)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Palette chosen by UpdateColorList, or the plot's defaults; AddSeries reads it only when
        /// it creates a series.
        /// </summary>
        IList<OxyColor> _seriescolors;
        /// <summary>
        /// Largest point count of any series, which selects the date axis branch in InvalidatePlot,
        /// UpdateLineSeries and ResetAxes.
        /// </summary>
        int _pointscount;
        /// <summary>
        /// Subtracted from the channel id to get the colour index, so with the default 1 id 1 maps
        /// to colour 0.
        /// </summary>
        public int _colorindexcorrection = 1;
        public int ColorIndexCorrection
        {
            set { _colorindexcorrection = value; }
        }
        /// <summary>
        /// When true, each series is bound to its own keyed axis, and the shared value axis is
        /// shown only while no series is visible.
        /// </summary>
        bool _multiaxes;
        #endregion

        #region Public methods
        public DataPlotModel()
        {
            InitModel();
        }
		/// <summary>
		/// Starts a fresh PlotModel with new base axes. Data is reloaded only for a data plot that
		/// already had series; otherwise the new model holds just the two empty axes.
		/// </summary>
		public void CreateNewDataPlot(bool isdataplot)
		{
            _plot = new PlotModel();
            InitModel();
            if (isdataplot && _series.Count > 0)
            {
                LoadData();
                ResetAxes();
            }
		}
		/// <summary>
		/// Hands the current Plot, or null, to mediator listeners on the plot-data channel.
		/// </summary>
		public void UpdateOxyPlot(bool update)
		{
			if (update)
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTDATA, Plot);
			else
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTDATA, null);
		}
        /// <summary>
        /// Visibility callback that AddSeries passes to every LegendSeries. In multi-axes mode the
        /// channel's own axis follows the series; a newly shown axis has its limits cleared and is
        /// reset so it fits the data again. The shared axis stays visible only while no series is
        /// visible.
        /// </summary>
        public void DoInvalidatePlot(object sender, EventArgs e)
        {
            var legendSerie = sender as LegendSeries;
            if (legendSerie != null)
			{
                if (_series.ContainsKey(legendSerie.Id))
				{
                    _series[legendSerie.Id].IsVisible = legendSerie.IsVisible;
				}
				bool isanyserievisible = false;
                foreach (var pair in _series)
                {
                    if (pair.Value.Series.IsVisible)
					{
						isanyserievisible = true;
						break;
					}
				}
                // In single-axis mode all series draw against the shared axis, so that axis is
                // always shown.
                if (_multiaxes)
                {
                    if (_valueaxes.ContainsKey(legendSerie.Id))
                    {
                        _valueaxes[legendSerie.Id].IsAxisVisible = legendSerie.IsVisible;
                        if (_valueaxes[legendSerie.Id].IsAxisVisible)
                        {
                            _valueaxes[legendSerie.Id].AbsoluteMinimum = double.NaN;
                            _valueaxes[legendSerie.Id].AbsoluteMaximum = double.NaN;
                            _valueaxes[legendSerie.Id].Reset();
                        }
                    }
					_valueaxis.IsAxisVisible = !isanyserievisible;
                }
                else
                    _valueaxis.IsAxisVisible = true;
			}
            Plot.InvalidatePlot(true);
            try
			{
                // If raising the property changes throws, the plot is still redrawn without a data
                // update.
                RaiseAllPropertiesChanged();
			}
            catch
			{
                Plot.InvalidatePlot(false); //raise invalidate manually
			}
        }
        /// <summary>
        /// A series without values is never shown, even when select is true. Each item of the
        /// Series snapshot is a stored LegendSeries, so setting IsVisible here changes the stored
        /// entries.
        /// </summary>
        public void ChangeAllLinesVisibility(bool select)
		{
			bool isanyserievisible = false;
            foreach (var s in Series)
			{
                s.IsVisible = (select && s.HasValues);
				if (s.IsVisible)
				{
					isanyserievisible = true;
				}
                if (_multiaxes && _valueaxes.ContainsKey(s.Id))
				{
					_valueaxes[s.Id].IsAxisVisible = s.IsVisible;
				}
			}
            if (_multiaxes)
                _valueaxis.IsAxisVisible = !isanyserievisible;
            else
				_valueaxis.IsAxisVisible = true;
            Plot.InvalidatePlot(true);
            try
            {
                RaiseAllPropertiesChanged();
            }
            catch
            {
                Plot.InvalidatePlot(false); //raise invalidate manually
            }

        }
        public MvxCommand SelectAllLinesCommand
        {
            get
            {
                // Each get builds a new command object.
                return new MvxCommand(() => SelectAllLines(true));
            }
        }
        public MvxCommand DeselectAllLinesCommand
        {
            get
            {
                return new MvxCommand(() => SelectAllLines(false));
            }
        }
        /// <summary>
        /// Overridable entry point for both commands; the base version only forwards to
        /// ChangeAllLinesVisibility.
        /// </summary>
        public virtual void SelectAllLines(bool select)
        {
            ChangeAllLinesVisibility(select);
        }
        /// <summary>
        /// Removes every series and axis and then restores the two base axes. On Android the
        /// single-axis mode is used; on other platforms multi-axes mode is used. MultiAxes is set
        /// while _series is empty, so its setter only adjusts the shared axis and the ranges.
        /// UpdateModel then sets the default window and limits, and the final InvalidatePlot, with
        /// nothing visible, locks the date axis to the seven-day window.
        /// </summary>
        public void Clear()
        {
            _datetimemarker = false;
            Plot.Series.Clear();
            _series.Clear();
            Plot.Axes.Clear();
            _valueaxes.Clear();
			if (Config.ProgramPlatform == ProgramPlatform.Android)
			{
				MultiAxes = false;
			}
			else
			{
				MultiAxes = true;
			}

			Plot.Axes.Add(_dateaxis);
            Plot.Axes.Add(_valueaxis);
            UpdateModel();
            Plot.ResetAllAxes();
            InvalidatePlot();
        }
        /// <summary>
        /// Keeps the series, colours and axes but drops all points and hides every series. The axes
        /// return to the default window because _pointscount becomes 0 in UpdateModel.
        /// </summary>
        public void ClearData()
        {
            _datetimemarker = false;
            foreach (var v in _series)
            {
                var s = v.Value;
                s.Series.Points.Clear();
                s.IsVisible = false;
                s.HasValues = false;
            }
            UpdateModel();
            Plot.ResetAllAxes();
            base.RaisePropertyChanged(() => Series);
            Plot.InvalidatePlot(true);
        }
        /// <summary>
        /// Creates new axis objects and a new per-channel axis dictionary and adds the axes without
        /// removing earlier ones. It is called only right after a new PlotModel is created.
        /// Absolute limits of NaN leave the axes unbounded until UpdateModel sets them.
        /// </summary>
        public void InitModel()
		{
            _seriescolors = Plot.DefaultColors;
            Plot.IsLegendVisible = false;

			_dateaxis = new DateTimeAxis
			{
				Title = "",
				Position = AxisPosition.Bottom,
				StringFormat = "yyyy-MM-dd HH:mm:ss",
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
				AbsoluteMinimum = double.NaN,
				AbsoluteMaximum = double.NaN
			};
			Plot.Axes.Add(_dateaxis);
			_valueaxis = new LinearAxis
			{
				Title = "",
				Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
				AbsoluteMinimum = double.NaN,
				AbsoluteMaximum = double.NaN
			};
			Plot.Axes.Add(_valueaxis);
			_valueaxes = new SortedDictionary<byte, LinearAxis>();
			UpdateModel();
		}
		/// <summary>
		/// The radar check takes priority; otherwise the overlay mode picks the palette, and
		/// unknown modes fall back to OxyPlot's defaults. Only series created afterwards get the
		/// new colours.
		/// </summary>
		public void UpdateColorList(byte devicetypeid, byte configid, byte overlaynumber)
		{
			if (DeviceHelper.DeviceIsRadar(devicetypeid))
			{
                _seriescolors = DataPlotConstants.COLORLIST_RADAR;
			}
			else
			{
				byte overlaymode = DeviceHelper.DeviceOverlayMode(devicetypeid, configid, overlaynumber);
				switch (overlaymode)
				{
					case 1: //ATEX
                        _seriescolors = DataPlotConstants.COLORLIST_ATEX;
						break;
					case 2: //PQ Box
					case 3: //PQ Box 8S
                        _seriescolors = DataPlotConstants.COLORLIST_PQ;
						break;
					default:
                        _seriescolors = Plot.DefaultColors;
						break;
				}
			}
		}
		public void InvalidatePlot()
		{
			// With nothing visible, the date axis is locked from midnight six days ago to midnight
			// tomorrow, a seven-day span that includes today.
			if (!HasVisibleSeries)
			{
				_dateaxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.Date.AddDays(1));
				_dateaxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.Date.AddDays(-6));
				_dateaxis.AbsoluteMinimum = _dateaxis.Minimum;
				_dateaxis.AbsoluteMaximum = _dateaxis.Maximum;
				Plot.InvalidatePlot(true);
				return;
			}

			bool redraw = false;
			// With single points, the first series with a point sets a window from two seconds
			// before to two seconds after it. Later series can only move the maximum further out;
			// the minimum is not lowered here.
			if (_pointscount == 1)
			{
                foreach (OxyPlot.Series.Series s in Plot.Series)
				{
					var serie = s as LineSeries;
					if (serie != null && serie.Points.Count > 0)
					{
						var point = serie.Points[0];
                        var fixeddatetime = DateTimeAxis.ToDateTime(point.X);
						if (!redraw)
						{
							_dateaxis.Minimum = DateTimeAxis.ToDouble(fixeddatetime.AddSeconds(-2));
							_dateaxis.Maximum = DateTimeAxis.ToDouble(fixeddatetime.AddSeconds(2));
							redraw = true;
						}
						else
						{
							var datetooltip = DateTimeAxis.ToDouble(fixeddatetime.AddSeconds(2));
							if (datetooltip > _dateaxis.Maximum)
								_dateaxis.Maximum = datetooltip;
						}
					}
				}
			}
            else if (_pointscount > 1)
			{
				// With more than one point, clearing Minimum and Maximum lets the date axis range
				// automatically to the data.
				_dateaxis.Minimum = double.NaN;
				_dateaxis.Maximum = double.NaN;
				redraw = true;
			}
			// Reached when series are visible but _pointscount is 0, so the chart falls back to
			// the defaults from UpdateModel.
			if (!redraw)
			{
				UpdateModel();
				return;
			}
			// All absolute limits are cleared before the plot updates, so that the actual ranges
			// can follow the data rather than the old locks.
			_dateaxis.AbsoluteMinimum = double.NaN;
			_dateaxis.AbsoluteMaximum = double.NaN;
			_valueaxis.AbsoluteMinimum = double.NaN;
			_valueaxis.AbsoluteMaximum = double.NaN;
			foreach (var v in _valueaxes)
			{
				v.Value.AbsoluteMinimum = double.NaN;
				v.Value.AbsoluteMaximum = double.NaN;
			}

            Plot.InvalidatePlot(true);

			// After the update, the computed actual ranges become the absolute limits, so panning
			// and zooming stay inside the data. The date limits are copied only when the actual
			// minimum is above 10.
			if (_dateaxis.ActualMinimum > 10)
			{
				_dateaxis.AbsoluteMinimum = _dateaxis.ActualMinimum;
				_dateaxis.AbsoluteMaximum = _dateaxis.ActualMaximum;
			}
			_valueaxis.AbsoluteMinimum = _valueaxis.ActualMinimum;
			_valueaxis.AbsoluteMaximum = _valueaxis.ActualMaximum;
			foreach (var v in _valueaxes)
			{
				//skip wrong limits
                if (v.Value.ActualMinimum == v.Value.ActualMaximum)
				{
                    // A flat channel whose every value is 5 would pin its axis to 5..5, so that
                    // axis keeps open limits.
                    continue;
				}
				v.Value.AbsoluteMinimum = v.Value.ActualMinimum;
				v.Value.AbsoluteMaximum = v.Value.ActualMaximum;
			}
		}
		/// <summary>
		/// UpdateModel sets _pointscount to 0 first, so the InvalidatePlot that follows always ends
		/// in the seven-day window with 0 to 100 value limits.
		/// </summary>
		public void UpdatePlots()
		{
			UpdateModel();
			InvalidatePlot();
		}
		/// <summary>
		/// Rebuilds everything from DataFileObject's channels. Only one channel is made visible:
		/// the first one after whose addition _pointscount is above zero, which means the first
		/// channel that AddSeries counted as having values.
		/// </summary>
		public void LoadData()
		{
			Clear();
			bool isvaluevisible = false;
			foreach (var v in DataFileObject.Instance.DataChannelItems)
			{
				AddSeries(v.Key, v.Value);
				if (!isvaluevisible)
				{
					if (_pointscount > 0)
					{
						isvaluevisible = true;
						_series[v.Key].IsVisible = true;
					}
				}
			}
			// Once a channel is shown, its own axis takes over, so the shared axis is hidden in
			// multi-axes mode.
			if (_multiaxes)
				_valueaxis.IsAxisVisible = !isvaluevisible;
			InvalidatePlot();
			base.RaisePropertyChanged(() => Series);
		}
        #endregion

        #region Private Methods
        void UpdateModel()
		{
            // Spacing scales with the label length; for example, font size 12 and the 19-character
            // default format give 12 * 19 / 2 = 114.
            _dateaxis.IntervalLength = Config.FontSize * _dateaxis.StringFormat.Length / 2;
            _dateaxis.FontSize = Config.FontSize;
			_valueaxis.FontSize = Config.FontSize;
			foreach (var v in _valueaxes)
			{
                v.Value.FontSize = Config.FontSize;
			}

			// This is the same seven-day default window that InvalidatePlot uses when nothing is
			// visible, and the value axes are locked to 0..100.
			_dateaxis.Maximum = DateTimeAxis.ToDouble(DateTime.Now.Date.AddDays(1));
            _dateaxis.Minimum = DateTimeAxis.ToDouble(DateTime.Now.Date.AddDays(-6));
            _dateaxis.AbsoluteMinimum = _dateaxis.Minimum;
            _dateaxis.AbsoluteMaximum = _dateaxis.Maximum;

			_valueaxis.AbsoluteMinimum = 0;
			_valueaxis.AbsoluteMaximum = 100;
			foreach (var v in _valueaxes)
			{
				v.Value.AbsoluteMinimum = 0;
				v.Value.AbsoluteMaximum = 100;
			}
            // Zeroing the count means InvalidatePlot finds no points until UpdateLineSeries,
            // AddSeries or AddDataValue counts them again.
            _pointscount = 0;
            UpdateMarker();
		}
		/// <summary>
		/// Draws the marker time as an extra date gridline, or removes it. It redraws without
		/// updating the data, so the axis ranges are kept.
		/// </summary>
		void UpdateMarker()
		{
            if (_datetimemarker)
            {
                _dateaxis.ExtraGridlines = new[] { DateTimeAxis.ToDouble(_datetime) };
            }
            else
            {
                _dateaxis.ExtraGridlines = null;
            }
            Plot.InvalidatePlot(false);
        }
		/// <summary>
		/// Raises _pointscount to the largest current series size but never lowers it, sets the
		/// date range to match, and then rebuilds every OxyPlot series.
		/// </summary>
		public void UpdateLineSeries()
		{
			//make sure that datetimeaxis is able to display all the points also if there are more than one date and only some of them are displayed (e.g. 2014-03-26 and 2014-03-28)
			foreach (var v in _series)
			{
				if (_pointscount < v.Value.Series.Points.Count)
					_pointscount = v.Value.Series.Points.Count;
			}
			if (_pointscount > 0)
			{
                // With more than one point, the date axis is left fully automatic.
                if (_pointscount > 1) //AMASA-682 datetimeaxis gets too wide, only possible with more than one point, a tooltip point is not calculated for 1 point
				{
					_dateaxis.Minimum = double.NaN;
					_dateaxis.Maximum = double.NaN;
					_dateaxis.AbsoluteMinimum = double.NaN;
					_dateaxis.AbsoluteMaximum = double.NaN;
				}
				else
				{
					// With single points, the window covers every lone point with two seconds of
					// margin; for example, points at 10:00:00 and 10:00:05 give a range from
					// 09:59:58 to 10:00:07.
					bool redraw = false;
					foreach (var v in _series)
					{
						if (v.Value != null && v.Value.Series.Points.Count > 0)
						{
							var point = v.Value.Series.Points[0];
							var fixeddatetime = DateTimeAxis.ToDateTime(point.X);
							var datetimemin = DateTimeAxis.ToDouble(fixeddatetime.AddSeconds(-2));
							var datetimemax = DateTimeAxis.ToDouble(fixeddatetime.AddSeconds(2));
							if (!redraw)
							{
								_dateaxis.Minimum = datetimemin;
								_dateaxis.Maximum = datetimemax;
								redraw = true;
							}
							else
							{
								if (datetimemin < _dateaxis.Minimum)
									_dateaxis.Minimum = datetimemin;
								if (datetimemax > _dateaxis.Maximum)
									_dateaxis.Maximum = datetimemax;
							}
						}
					}
					//also with same date data may not all be displayed !! -> this belogs to the if (pointscount == 1), see AMASA-240 and AMASA-246
					_dateaxis.AbsoluteMinimum = _dateaxis.Minimum;
					_dateaxis.AbsoluteMaximum = _dateaxis.Maximum;
				}				
				// Whenever any points exist, the value axes are unlocked so they fit the data.
				_valueaxis.AbsoluteMinimum = double.NaN;
				_valueaxis.AbsoluteMaximum = double.NaN;
				foreach (var v in _valueaxes)
				{
					v.Value.AbsoluteMinimum = double.NaN;
					v.Value.AbsoluteMaximum = double.NaN;
				}
			}
            // Each series is replaced by a new LineSeries that copies its settings and points and
            // gets the click handler again. The new series is stored back into the LegendSeries.
            // Inserting at index 0 while walking ascending ids leaves the lowest id last in
            // Plot.Series.
            Plot.Series.Clear();
			foreach (var v in _series)
			{
                var series = new LineSeries { StrokeThickness = 2, MarkerSize = 2 };
                series.CanTrackerInterpolatePoints = false;
                series.MouseDown += OnMouseDown;
				series.Title = v.Value.Series.Title;
				series.TrackerFormatString = v.Value.Series.TrackerFormatString;
				series.Color = v.Value.Series.Color;
				series.LineStyle = v.Value.Series.LineStyle;
                series.StrokeThickness = v.Value.Series.StrokeThickness;
                series.MarkerFill = v.Value.Series.MarkerFill;
                series.MarkerType = v.Value.Series.MarkerType;
				series.Points.AddRange(v.Value.Series.Points);
				series.IsVisible = v.Value.Series.IsVisible;
				series.YAxisKey = v.Value.Series.YAxisKey;
				v.Value.Series = series;
                Plot.Series.Insert(0,v.Value.Series);
			}
		}

		/// <summary>
		/// For an id that already exists, only the title and tracker text are refreshed from the
		/// channel. The tracker text shows the series title, the time and the value on separate
		/// lines, with the unit after the value when a unit is set.
		/// </summary>
		public void AddSeries(byte id,DataChannel channel)
		{
			if (_series.ContainsKey(id)) //do not call AddSeries twice!!
			{
				var lineseries = _series[id].Series;
				if (string.IsNullOrEmpty(channel.Unit))
				{
					lineseries.Title = channel.Label;
					lineseries.TrackerFormatString = "{0} " + Environment.NewLine + "{2} " + Environment.NewLine + "{4} ";
				}
				else
				{
					lineseries.Title = channel.Label + " [" + channel.Unit + "]";
					lineseries.TrackerFormatString = "{0} " + Environment.NewLine + "{2} " + Environment.NewLine + "{4} " + channel.Unit + " ";
				}
			}
			else
			{
                var series = new LineSeries { StrokeThickness = 2, MarkerSize = 2, CanTrackerInterpolatePoints = false };
                series.MouseDown += OnMouseDown;

                if (string.IsNullOrEmpty(channel.Unit))
				{
					series.Title = channel.Label;
					series.TrackerFormatString = "{0} " + Environment.NewLine + "{2} " + Environment.NewLine + "{4} ";
				}
				else
				{
					series.Title = channel.Label + " [" + channel.Unit + "]";
					series.TrackerFormatString = "{0} " + Environment.NewLine + "{2} " + Environment.NewLine + "{4} " + channel.Unit + " ";
				}

				// For example, id 0 with a correction of 1 gives index -1, so the correction drops
				// to 0 and the index becomes 0. The lowered correction then applies to every later
				// series.
				int seriescolorindex = id - _colorindexcorrection;
				while (seriescolorindex < 0)
				{
					_colorindexcorrection--; //this only happens, when the radar values are coming in, because the order of the items is not right, correct it dynamically
					seriescolorindex = id - _colorindexcorrection;
				}
				// Each pass through the whole palette moves on to the next line style. With an
				// 8-colour palette, id 11 and a correction of 1 give index 10, which becomes
				// colour 2 with the Dash style.
				int lineStyleindex = 0;
				while (seriescolorindex > _seriescolors.Count - 1)
				{
					seriescolorindex -= _seriescolors.Count;
					lineStyleindex++;
				}
				while (lineStyleindex > DefaultLineStyle.Length - 1)
				{
					lineStyleindex -= DefaultLineStyle.Length;
				}
				series.Color = _seriescolors[seriescolorindex];
				series.LineStyle = DefaultLineStyle[lineStyleindex];
                // Marker-only drawing is used for a channel that has points and no synchron flag,
                // or for a channel with exactly one point.
                if (channel.Points.Count > 0 && !channel.HasSynchron || channel.Points.Count == 1 )
                {
                    series.StrokeThickness = 0; // a big bug (e.g. 395 bug), all series are only visible with the same color Foreground="{Binding Path=Series.Color,  Converter={StaticResource lineColorConverter}}" if the StrokeThickness > 0, also if the color of the marker has been set separately !!
                    series.MarkerFill = _seriescolors[seriescolorindex];
                    series.MarkerType = MarkerType.Circle;
                }
                
                // When invalid values are not graphed, each value goes through
                // MeasurementHelper.IgnoreInvalidValues before it is plotted.
                if (Config.GraphInvalidValues)
                {
                    foreach (var p in channel.Points)                    
                        series.Points.Add(new DataPoint(DateTimeAxis.ToDouble(p.Key), p.Value));
                }
                else
                {
                    foreach (var p in channel.Points)
                        series.Points.Add(new DataPoint(DateTimeAxis.ToDouble(p.Key), MeasurementHelper.IgnoreInvalidValues(p.Value)));
                }

                var axisname = "Additional" + id;
				LinearAxis axis = null;
   				// An axis left from an earlier series with this id is reused as it is, without new
   				// tiers.
   				if (_valueaxes.ContainsKey(id))
				{
					axis = _valueaxes[id];
				}
				else
				{
                    axis = new LinearAxis
                    {
						IsAxisVisible = _multiaxes,
                        Key = axisname,
                        FontSize = Config.FontSize,
                        Title = series.Title,
                        Position = AxisPosition.Left,
                        MajorGridlineStyle = LineStyle.Solid,
                        MinorGridlineStyle = LineStyle.None,
                        AbsoluteMinimum = double.NaN,
                        AbsoluteMaximum = double.NaN
                    };
                    Plot.Axes.Add(axis);
                    _valueaxes.Add(id,axis);
					// Tiers are reassigned in ascending id order, so the lowest id sits farthest
					// out; ids 1, 2 and 3 get tiers 2, 1 and 0.
					int positiontier = _valueaxes.Count-1;
					foreach (var v in _valueaxes)
					{
						if (v.Value.PositionTier != positiontier)
						{
							v.Value.PositionTier = positiontier;
						}
						positiontier--;
					}
				}
                Plot.Series.Insert(0, series);
				// The LegendSeries receives DoInvalidatePlot as its callback, so later visibility
				// changes go back into this class.
				_series.Add(id, new LegendSeries(id, series, DoInvalidatePlot, channel));
				if (_series[id].HasValues)
				{
					if (_pointscount < series.Points.Count)
					{
						_pointscount = series.Points.Count;
					}
				}
				// Only in multi-axes mode is the series bound to its own axis, which is then shown
				// exactly when the series is visible.
				if (MultiAxes)
				{
					series.YAxisKey = axisname;
					axis.IsAxisVisible = _series[id].IsVisible;
				}
            }
		}


		/// <summary>
		/// A series that still holds points is kept, and in that case its axis is kept too. An axis
		/// whose series is already gone is still removed.
		/// </summary>
		public void RemoveSeries(byte id)
		{
            if(_series.ContainsKey(id))
			{
				if (_series[id].Series.Points.Count > 0)
					return; //do not remove if it does contain data
				OxyPlot.Series.Series serie = _series[id].Series;
                if (Plot.Series.Contains(serie))
                    Plot.Series.Remove(serie);
                _series.Remove(id);
			}
			if (_valueaxes.ContainsKey(id))
			{
                if (Plot.Axes.Contains(_valueaxes[id]))
				{
                    Plot.Axes.Remove(_valueaxes[id]);
				}
				_valueaxes.Remove(id);
			}
        }
		/// <summary>
		/// Appends one live value and reports through hasvalueschanged whether this was the
		/// channel's first value. An unknown id first gets a channel with no points, created by
		/// AddSeries.
		/// </summary>
		public void AddDataValue(byte id, DateTime timestamp, double value, out bool hasvalueschanged)
        {
			hasvalueschanged = false;
            OxyPlot.Series.LineSeries series = null;
			LegendSeries legendserie = null;
			if (_series.ContainsKey(id))
			{
				legendserie = _series[id];
                series = _series[id].Series;
			}
            else
            {
                var channel = new DataChannel { Position = id };
                AddSeries(id, channel); //for ised it can happen that a channel has not been added (only start,stop is fixed)
                if (_series.ContainsKey(id))
                {
                    legendserie = _series[id];
                    series = _series[id].Series;
                }
            }
            if (series != null)
			{
				if (!Config.GraphInvalidValues)
					value = MeasurementHelper.IgnoreInvalidValues(value);
				// NaN values are not added, but the marker settings below are still applied.
				if (!double.IsNaN(value))
				{
					series.Points.Add(new DataPoint(DateTimeAxis.ToDouble(timestamp), value));
					if (!legendserie.HasValues)
					{
						legendserie.HasValues = true;
						hasvalueschanged = true;
						bool isserievisible = false;
						foreach (var pair in _series)
						{
							if (pair.Value.Series.IsVisible)
							{
								isserievisible = true;
								break;
							}
						}
						// When no series is shown yet, the first channel to receive data becomes
						// visible.
						if (!isserievisible)
						{
							_dateaxis.IsAxisVisible = true; //AMASA-396 set visibility of X Axis again (changing date has removed points from the line series)
							legendserie.IsVisible = true;
						}
					}

					if (_pointscount < series.Points.Count)
					{
						_pointscount = series.Points.Count;
                    }
				}
                // A lone point gets a circle marker in the line colour, because a single point has
                // no segment to draw. From the second point on, the marker is removed.
                if (series.Points.Count == 1)
                {
                    series.MarkerFill = series.Color;
                    series.MarkerType = MarkerType.Circle;
                }
                else
                {
                    series.MarkerFill = OxyColor.FromUInt32(1); //do not use color here !!! that leads to a too high prefixarea for the StackArea serie AMASA-754 
                    series.MarkerType = MarkerType.None;                    
                }
            }
		}
        /// <summary>
        /// Unlocks every value axis. The date axis is unlocked only when there is more than one
        /// point, so the two-second lock around single points stays.
        /// </summary>
        public void ResetAxes()
        {
			_valueaxis.AbsoluteMinimum = double.NaN;
			_valueaxis.AbsoluteMaximum = double.NaN;
			foreach (var v in _valueaxes)
			{
				v.Value.AbsoluteMinimum = double.NaN;
				v.Value.AbsoluteMaximum = double.NaN;
			}
			if (_pointscount > 1)
			{
				_dateaxis.AbsoluteMinimum = double.NaN;
				_dateaxis.AbsoluteMaximum = double.NaN;
			}
        }
        #endregion

        #region Plot Eventhandler
        /// <summary>
        /// On a left click on a line, the hit index is rounded to the nearest point and that
        /// point's time is read back through the series transforms. The time is then set as
        /// SelectedDateTime on every channel in DataFileObject. Any exception, such as an index
        /// outside the points, is ignored.
        /// </summary>
        void OnMouseDown(object sender, OxyMouseDownEventArgs e)
        {
            if (e.ChangedButton == OxyMouseButton.Left)
            {
                var s = sender as LineSeries;
                if (s != null)
                {
                    try
                    {
                        var i = (int)Math.Round(e.HitTestResult.Index);
                        var sp = s.Transform(s.Points[i]);
                        var p = s.InverseTransform(sp);
                        var xValue = p.X;
                        var time = DateTimeAxis.ToDateTime(s.InverseTransform(sp).X);

                        foreach (var c in DataFileObject.Instance.DataChannels)
                        {
                            c.SelectedDateTime = time;
                        }
                    }
                    catch 
                    {
                        // ignored
                    }
                }
            }
        }
        #endregion

        #region singleton
        private static DataPlotModel instance;
        /// <summary>
        /// Created on first access. The public constructor still allows other instances with their
        /// own state.
        /// </summary>
        public static DataPlotModel Instance
        {
			get
			{
				if (instance == null)
				{
					instance = new DataPlotModel();
				}
				return instance;
			}
        }

        /// <summary>
        /// When turned off, series leave their keyed axes and those axes are hidden. When turned
        /// on, each series is bound to "Additional" plus its id, its axis is shown when the series
        /// is visible, and the shared axis shows only while nothing is visible. Either way, the
        /// limits are then reset and the plot is redrawn.
        /// </summary>
        public bool MultiAxes
        {
            get { return _multiaxes; }
            set
            {
                _multiaxes = value;
                _valueaxis.IsAxisVisible = true;
                if (!_multiaxes)
                {
                    foreach (var v in _series)
                    {
                        v.Value.Series.YAxisKey = null;
                    }
                    foreach (var v in _valueaxes)
                    {
                        v.Value.IsAxisVisible = false;
                    }
                }
                else
                {
                    var isValueAxisVisible = false;
                    foreach (var v in _series)
                    {
                        v.Value.Series.YAxisKey = "Additional" + v.Key;
                        if (v.Value.IsVisible)
                        {
                            isValueAxisVisible = true;                            
                        }
                        if (_valueaxes.ContainsKey(v.Key))
                        {
                            _valueaxes[v.Key].IsAxisVisible = v.Value.IsVisible;
                            _valueaxes[v.Key].FontSize = Config.FontSize;
                        }
                    }
                    _valueaxis.IsAxisVisible = !isValueAxisVisible;
                }
				ResetAxes();
                InvalidatePlot();
                base.RaisePropertyChanged(() => MultiAxes);
            }
        }
        #endregion
    }
}
