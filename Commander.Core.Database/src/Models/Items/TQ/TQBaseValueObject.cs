/*
 * A straight base value line through a start point and an end point, evaluated at any timestamp as
 * slope times ticks plus intercept. Slope and intercept are cached and recomputed lazily when
 * either point reports Modified. That recompute clears both points' flags, so reading LineSlope or
 * LineIntercept also resets this object's Modified. Value flattens the line to a constant, and
 * CopyFrom replaces both points with unmodified copies and fills the cache eagerly.
 */
using MvvmCross.ViewModels;
using Commander.Core.Database.Helper.TQ.Measurement.Constants;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQBaseValueObject : MvxNotifyPropertyChanged
    {
        #region definitions

        public TQBaseValueLinePoint LinePointStart { get; set; }
        public TQBaseValueLinePoint LinePointEnd { get; set; }

        public double LineSlope
        {
            get
            {
                // Slope must be computed before intercept, because CalcLineIntercept reads the
                // freshly stored _lineslope.
                if (LinePointStart.Modified || LinePointEnd.Modified)
                {
                    _lineslope = CalcLineSlope();
                    _lineintercept = CalcLineIntercept();
                    LinePointStart.Modified = false;
                    LinePointEnd.Modified = false;
                }
                return _lineslope;
            }
        }
        public double LineIntercept
        {
            get
            {
                if (LinePointStart.Modified || LinePointEnd.Modified)
                {
                    _lineslope = CalcLineSlope();
                    _lineintercept = CalcLineIntercept();
                    LinePointStart.Modified = false;
                    LinePointEnd.Modified = false;
                }
                return _lineintercept;
            }
        }

        private double _lineslope;
        private double _lineintercept;

        public double Value
        {
            get { return LinePointStart.Value; }
            // Writing both points marks them modified, so the next read recomputes anyway; equal
            // values give slope 0 and intercept equal to the value, matching the cache set here.
            set
            {
                LinePointStart.Value = value;
                LinePointEnd.Value = value;
                _lineslope = 0;
                _lineintercept = value;
            }
        }

        public bool Modified
        {
            get
            {
                if (LinePointStart.Modified)
                    return true;
                if (LinePointEnd.Modified)
                    return true;

                return false;
            }
            set
            {
                LinePointStart.Modified = value;
                LinePointEnd.Modified = value;
            }
        }

        #endregion

        #region constructors

        public TQBaseValueObject()
        {
            LinePointStart = new TQBaseValueLinePoint(TQMeasurementConstants.CALCULATIONSTARTTIMESTAMP, 0);
            LinePointEnd = new TQBaseValueLinePoint(TQMeasurementConstants.CALCULATIONENDTIMESTAMP, 0);
        }

        #endregion

        #region methods

        public void CopyFrom(TQBaseValueObject reference)
        {
            if (reference != null)
            {
                // New point instances are created rather than sharing the reference's points, so
                // later edits to either object leave the other unchanged.
                LinePointStart = new TQBaseValueLinePoint();
                LinePointStart.CopyFrom(reference.LinePointStart);

                LinePointEnd = new TQBaseValueLinePoint();
                LinePointEnd.CopyFrom(reference.LinePointEnd);

                _lineslope = CalcLineSlope();
                _lineintercept = CalcLineIntercept();
            }
        }

        private double CalcLineSlope()
        {
            // The slope is in value units per tick: start 10 at tick 100 and end 30 at tick 200
            // give (10-30)/(100-200) = 0.2.
            return (LinePointStart.Value - LinePointEnd.Value) / (LinePointStart.TimeStamp.Ticks - LinePointEnd.TimeStamp.Ticks);
        }

        private double CalcLineIntercept()
        {
            // With those numbers the intercept is 10 - 0.2*100 = -10, so BaseValue at tick 150
            // returns 0.2*150 - 10 = 20.
            return LinePointStart.Value - _lineslope * LinePointStart.TimeStamp.Ticks;
        }

        public double BaseValue(System.DateTime timestamp)
        {
            return LineSlope * timestamp.Ticks + LineIntercept;
        }

        #endregion
    }
}
