/*
 * Holds tracer sensor measurement entries in an observable collection together with a selected
 * entry. The first entry added becomes the selection automatically, and SelectedIndex finds the
 * selected entry's position in the collection.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Commander.Core.Database.Models.Items.TQ;
using MvvmCross.ViewModels;
using Commander.Core.Lng;
using System.Collections.ObjectModel;

#endregion


namespace Commander.Core.Communication.Helpers.Tracer
{
    public class TracerSensorMeasurementsListObject : MvxNotifyPropertyChanged
    {
        #region Private Member

        /// <summary>
        /// Stores the Objects in the order of their connection.
        /// </summary>
        private readonly ObservableCollection<TracerSensorMeasurementsObject> _list = new ObservableCollection<TracerSensorMeasurementsObject>();

        private TracerSensorMeasurementsObject _selecteditem = null;

        #endregion

        #region Public Member

        public ObservableCollection<TracerSensorMeasurementsObject> List
        {
            get { return _list; }
        }

        public TracerSensorMeasurementsObject SelectedItem
        {
            get { return _selecteditem; }
            // Change notification is raised only when a different reference is assigned.
            set { if (_selecteditem != value) { _selecteditem = value; RaisePropertyChanged(() => SelectedItem); } }
        }

        /// <summary>
        /// Returns -1 when nothing is selected, and also when the selected entry is not in the
        /// collection, because IndexOf gives -1 then.
        /// </summary>
        public int SelectedIndex { get { if (_selecteditem != null) return _list.IndexOf(_selecteditem); return -1; } }

        public int Count { get { return _list.Count; } }

        #endregion

        #region Methods

        public void Add(TracerSensorMeasurementsObject item)
        {
            this.List.Add(item);

            // Only the first addition sets the selection; later additions keep whatever is
            // selected.
            if (List.Count == 1)
            {
                SelectedItem = item;
            }
        }

        #endregion
    }
}
