using System;
using System.Collections.Generic;

namespace Commander.Core.Data.Helper.DataChannels
{
    /// <summary>
    /// One channel of a data file: its column in the file, label, unit and the values by time.
    /// </summary>
    public class DataChannel : DataPlotSeriesItem
    {
        #region Private Fields

        private byte _position;
        private string _label = "";
        private string _unit = "";
        private bool _hassynchron;
        private DateTime _selecteddatetime = DateTime.MinValue;
        private readonly SortedDictionary<DateTime, double> _points = new SortedDictionary<DateTime, double>();

        #endregion

        #region Public Properties

        /// <summary>
        /// 	Spalte des Kanals in der Datei (Spalte 0 ist die Zeit)
        /// </summary>
        public byte Position
        {
            get { return _position; }
            set
            {
                _position = value;
                RaisePropertyChanged(() => Position);
            }
        }

        public string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                RaisePropertyChanged(() => Label);
            }
        }

        public string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                RaisePropertyChanged(() => Unit);
            }
        }

        /// <summary>
        /// 	Die Werte des Kanals nach Zeit
        /// </summary>
        public SortedDictionary<DateTime, double> Points
        {
            get { return _points; }
        }

        /// <summary>
        /// 	Gesetzt, wenn der Kanal Werte aus synchronen Datenzeilen (D;) hat; Kanäle nur mit
        /// 	asynchronen Werten (A;) werden als Punkte gezeichnet
        /// </summary>
        public bool HasSynchron
        {
            get { return _hassynchron; }
            set
            {
                _hassynchron = value;
                RaisePropertyChanged(() => HasSynchron);
            }
        }

        /// <summary>
        /// 	Im Graph gewählte Zeit
        /// </summary>
        public DateTime SelectedDateTime
        {
            get { return _selecteddatetime; }
            set
            {
                _selecteddatetime = value;
                RaisePropertyChanged(() => SelectedDateTime);
            }
        }

        #endregion
    }
}
