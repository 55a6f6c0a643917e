/*
 * A single timestamped line value that raises change notifications and keeps a Modified flag. The
 * base value line reads this flag to decide whether its cached slope and intercept are stale.
 * Setting TimeStamp or Value marks the point modified, and CopyFrom copies through those setters
 * before clearing the flag.
 */
using MvvmCross.ViewModels;
using System;
using System.Linq.Expressions;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQBaseValueLinePoint : MvxNotifyPropertyChanged
    {
        #region definitions

        public DateTime TimeStamp
        {
            get { return _timestamp; }
            // Every assignment sets Modified, even when the value is unchanged, so the next slope
            // or intercept read recomputes.
            set
            {
                _timestamp = value;
                Modified = true;
                RaisePropertyChanged(() => TimeStamp);
            }
        }
        private DateTime _timestamp;

        /// <summary>
        /// Linienwert
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                Modified = true;
                RaisePropertyChanged(() => Value);
            }
        }
        private double _value;

        public bool Modified
        {
            get { return _modified; }
            set
            {
                // Notifies only on a real change, unlike TimeStamp and Value.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }
        private bool _modified;

        #endregion

        #region constructors

        public TQBaseValueLinePoint()
        { }

        /// <summary>
        /// Writes the fields directly, so no notifications fire, yet the point starts modified so
        /// cached line values are computed on first use.
        /// </summary>
        public TQBaseValueLinePoint(DateTime timestamp, double value)
        {
            _timestamp = timestamp;
            _value = value;
            _modified = true;
        }

        #endregion

        #region methods

        /// <summary>
        /// Clearing Modified last makes the copy count as unchanged; a null reference leaves the
        /// point as it was.
        /// </summary>
        public void CopyFrom(TQBaseValueLinePoint reference)
        {
            if (reference != null)
            {
                TimeStamp = reference.TimeStamp;
                Value = reference.Value;
                Modified = false;
            }
        }

        #endregion
    }
}
