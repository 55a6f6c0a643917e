/*
 * Holds calibration items keyed by string in a dictionary and builds from them an observable
 * display list of at least seven rows. UpdateItems rebuilds that list, pads it with empty items
 * and moves the first background item to the end. Count reports the dictionary size, not the
 * padded list.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQCalibrationItems : MvxNotifyPropertyChanged
    {
        #region definitions

        public Dictionary<string, TQCalibrationItem> ItemsList
        {
            get { return _itemslist; }
        }
        private readonly Dictionary<string, TQCalibrationItem> _itemslist = new Dictionary<string, TQCalibrationItem>();

        public ObservableCollection<TQCalibrationItem> Items
        {
            get { return _items; }
        }
        private ObservableCollection<TQCalibrationItem> _items = new ObservableCollection<TQCalibrationItem>();

        public int Count
        {
            get { return _itemslist.Count; }
        }

        public TQMeasurementModes TQMeasurementMode
        {
            get { return _tqmeasurementmode; }
            set
            {
                _tqmeasurementmode = value;
                RaisePropertyChanged(() => TQMeasurementMode);
            }
        }
        private TQMeasurementModes _tqmeasurementmode;

        public ConfigObject Config
        {
            get { return ConfigObject.Instance; }
        }

        #endregion

        #region constructors

        public TQCalibrationItems(TQMeasurementModes tqmeasurementmode)
        {
            _tqmeasurementmode = tqmeasurementmode;
        }

        #endregion

        #region methods

        public void UpdateItems()
        {
            // A new collection replaces the old one, so the property change is raised for
            // bindings; the additions made afterwards notify through the collection itself.
            _items = new ObservableCollection<TQCalibrationItem>(_itemslist.Values);
            RaisePropertyChanged(() => Items);

            foreach (var item in _items)
            {
                if (item.IsBackground)
                {
                    // For example, three regular items and one background item become three
                    // regular items, three blanks and the background item last, seven in all.
                    _items.Remove(item);
                    while (_items.Count < 6)
                    {
                        _items.Add(new TQCalibrationItem());
                    }
                    _items.Add(item);
                    // Returning right after Remove ends the enumeration, which would otherwise
                    // fail because the collection was changed; only the first background item is
                    // moved.
                    return;
                }
            }

            while (_items.Count < 7)
            {
                _items.Add(new TQCalibrationItem());
            }
        }

        #endregion
    }
}
