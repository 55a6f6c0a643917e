using System;
using Commander.Core.Data.Models;
using MvvmCross.ViewModels;

namespace Commander.Core.Data.Helper.DataChannels
{
    /// <summary>
    /// Item that owns a line of the data plot: it holds the link to its legend entry and mirrors
    /// the entry's visibility and whether the line has values.
    /// </summary>
    public class DataPlotSeriesItem : MvxNotifyPropertyChanged
    {
        #region Private Fields

        private LegendSeries _legendseries;
        private bool _serieshasvalues;
        private bool _seriesisvisible;

        #endregion

        #region Public Properties

        /// <summary>
        /// 	Der zugehörige Legendeneintrag der Linie
        /// </summary>
        public LegendSeries LegendSeries
        {
            get { return _legendseries; }
            set
            {
                _legendseries = value;
                if (_legendseries != null)
                {
                    _serieshasvalues = _legendseries.HasValues;
                    _seriesisvisible = _legendseries.IsVisible;
                }
                RaisePropertyChanged(() => LegendSeries);
                RaisePropertyChanged(() => SeriesHasValues);
                RaisePropertyChanged(() => SeriesIsVisible);
            }
        }

        /// <summary>
        /// 	Gesetzt, wenn die Linie Werte enthält
        /// </summary>
        public bool SeriesHasValues
        {
            get { return _serieshasvalues; }
            set
            {
                _serieshasvalues = value;
                RaisePropertyChanged(() => SeriesHasValues);
            }
        }

        /// <summary>
        /// 	Sichtbarkeit der Linie; ein Setzen schaltet auch den Legendeneintrag um
        /// </summary>
        public bool SeriesIsVisible
        {
            get { return _seriesisvisible; }
            set
            {
                if (_seriesisvisible != value)
                {
                    _seriesisvisible = value;
                    RaisePropertyChanged(() => SeriesIsVisible);
                }
                // The legend entry raises its change event only on a real change, and that event
                // comes back here with the same value, so the two cannot loop.
                if ((_legendseries != null) && (_legendseries.IsVisible != value))
                {
                    _legendseries.IsVisible = value;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 	Handler for LegendSeries.OnVisibilityChanged: takes over the entry's visibility and
        /// 	value state.
        /// </summary>
        public void DoSeriesChange(object sender, EventArgs e)
        {
            LegendSeries legendseries = sender as LegendSeries;
            if (legendseries == null)
            {
                return;
            }
            SeriesHasValues = legendseries.HasValues;
            SeriesIsVisible = legendseries.IsVisible;
        }

        #endregion
    }
}
