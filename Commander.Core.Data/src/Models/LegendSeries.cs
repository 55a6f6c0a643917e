using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Series;

namespace Commander.Core.Data.Models
{
    public class LegendSeries : MvxNotifyPropertyChanged
    {
        #region Public Delegates

        public delegate void VisibilityEventHandler(object sender, System.EventArgs e);

        #endregion

        #region Private Fields

        private byte _id;
        private LineSeries _series;
        private bool _hasvalues;

        #endregion

        #region Public Constructor

        /// <summary>
        /// 	Erstellung der Klasse
        /// </summary>
        /// <param name="id">
        /// 	Die Id (von 0 bis 28 - NUR_ANZ_CH)
        /// </param>
        /// <param name="series">
        /// 	Der zugehörige Datenkanal
        /// </param>
        /// <param name="channel">
        /// 	Der zugehörige Graph
        /// </param>
        public LegendSeries(byte id, LineSeries series, VisibilityEventHandler handler,
                            Helper.DataChannels.DataChannel channel)
        {
            _id = id;
            _series = series;
            // This is set before the points are scanned. When the series starts out visible it is
            // switched off here, and because handlers are attached only at the end, no
            // OnVisibilityChanged is raised during construction.
            IsVisible = false;
            // das Set erst hier stellt sicher, dass die
            // Properties sofort aktualisiert werden
            // die Sichtbarkeit soll beim Start erstmal aus sein
            foreach (DataPoint v in series.Points)
            {
                // One defined point is enough to give the legend entry its series colour. A series
                // with no points or only undefined ones keeps HasValues false and is shown in
                // light gray.
                if (v.IsDefined())                 {
                    // hier ist mindestens ein Wert der Daten drin
                    HasValues = true;
                    break;
                }
            }
            // hier setzen wir den Event des Grid-Viewer
            // auf den Graph des Kanals
            channel.LegendSeries = this;
            // The handlers are attached after the initial state is set, so they only see later
            // changes. The caller's handler is added before the channel's, so it runs first.
            OnVisibilityChanged += handler;
            OnVisibilityChanged += channel.DoSeriesChange;
        }

        #endregion

        #region Public Event

        public event VisibilityEventHandler OnVisibilityChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// 	Die Id (von 0 bis 28 - NUR_ANZ_CH)
        /// </summary>
        /// <value>
        /// 	Die Id
        /// </value>
        public byte Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// 	Der zugehörige Datenkanal
        /// </summary>
        /// <value>
        /// 	Der Datenkanal
        /// </value>
        public LineSeries Series
        {
            get { return _series; }
            set { _series = value; }
        }

        /// <summary>
        /// 	Sichtbarkeit
        /// </summary>
        /// <value>
        /// 	true für sichtbar, false für unsichtbar
        /// </value>
        public bool IsVisible
        {
            // Visibility is not stored in this class. It is read from and written to the
            // LineSeries, so a change made directly on the series raises no notification here.
            get { return _series.IsVisible; }
            set
            {
                // Events fire only on a real change, so setting the same value twice does not
                // redraw the graph.
                if ((_series.IsVisible != value))
                {
                    _series.IsVisible = value;
                    // hier müssen wir die GUI anstoßen, dass die neuen
                    // Farbe angezeigt wird
                    RaisePropertyChanged(() => IsVisible);
                    // auch der Graph-View muss mitbekommen haben, damit
                    // der Graph geupdatet wird
                    OnVisibilityChanged?.Invoke(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// 	Gesetzt, wenn Werte im Kanal enthalten sind
        /// </summary>
        /// <value>
        /// 	HasValues
        /// </value>
        public bool HasValues
        {
            get { return _hasvalues; }
            set
            {
                _hasvalues = value;
                RaisePropertyChanged(() => HasValues);
                // Color depends on HasValues, so both are raised, even when the value did not
                // change.
                RaisePropertyChanged(() => Color);
            }
        }

        #endregion

        #region Public overrides

        public OxyColor Color
        {
            get
            {
                if ((_hasvalues))
                {
                    return _series.Color;
                }
                else
                {
                    return OxyColors.LightGray;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This raises the event without changing visibility, for cases where the series was
        /// changed directly and listeners still need to redraw.
        /// </summary>
        public void RaiseVisibilityChanged()
        {
            // dieser Event wird nun an den Partner gegeben, damit
            // das sein richtigs Program dan auch mitbekommt
            OnVisibilityChanged?.Invoke(this, new System.EventArgs());
        }

        #endregion
    }
}
