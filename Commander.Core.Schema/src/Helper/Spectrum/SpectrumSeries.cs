using OxyPlot;
using OxyPlot.Series;
using System.Collections.Generic;
using Constants = Commander.Core.Schema.Helper.Spectrum.Constants;

namespace Commander.Core.Schema.Helper.Spectrum
{
    /// <summary>
    /// Series, которая идентифицируется по индексу и хранит характерные точки спектра
    /// </summary>
    internal class SpectrumSeries : LineSeries
    {
        private int _index = -1;
        private Constants.SpectrumOrientation _orientation;
        private bool _isselection;

        private readonly List<DataPoint> _areapoints = new List<DataPoint>();
        
        //значения скорости, измеренной оператором
        private double _specialvaluex = double.NaN;
        private double _specialvaluey = double.NaN;

        //значения минимальной скорости цели
        private double _specialminx = double.NaN;
        private double _specialminy = double.NaN;

        //значения средней скорости цели (точки поворота)
        private double _specialmeanx = double.NaN;
        private double _specialmeany = double.NaN;

        //значения максимальной скорости цели
        private double _specialmaxx = double.NaN;
        private double _specialmaxy = double.NaN;

        #region Properties

        /// <summary>
        /// Индекс серии
        /// </summary>
        public int Index
        {
            get => _index;
            set => _index = value;
        }

        /// <summary>
        /// Характер спектра: приближение, удаление
        /// </summary>
        public Constants.SpectrumOrientation Orientation
        {
            get => _orientation;
            set => _orientation = value;
        }

        /// <summary>
        /// Такой спектр выбран для анализа
        /// </summary>
        public bool IsSelection
        {
            get => _isselection;
            set => _isselection = value;
        }

        /// <summary>
        /// Точки, определенные для заливки
        /// </summary>
        public List<DataPoint> AreaPoints => _areapoints;

        /// <summary>
        /// X координата точки, введенной оператором
        /// </summary>
        public double SpecialValueX
        {
            get => _specialvaluex;
            // Only a positive value on a Coming series or a negative value on a Departing series
            // is stored; any other value, zero included, leaves the old point unchanged. A
            // Departing value is stored with its sign flipped, so -12 is kept as 12.
            set
            {
                if (value > 0d && _orientation == Constants.SpectrumOrientation.Approaching)
                {
                    _specialvaluex = value;
                    _specialvaluey = CalcY(_specialvaluex);
                }
                else if (value < 0d && _orientation == Constants.SpectrumOrientation.Departing)
                {
                    _specialvaluex = -value;
                    _specialvaluey = CalcY(_specialvaluex);
                }
            }
        }
        
        /// <summary>
        /// Y координата точки, введенной оператором
        /// </summary>
        public double SpecialValueY => _specialvaluey;

        /// <summary>
        /// X координата минимума цели (для расчета N-представительности)
        /// </summary>
        public double SpecialMinX
        {
            get => _specialminx;
            set
            {
                // Min and Max each rebuild the area as soon as they are set. The area stays empty
                // until both are set, so the order in which they are assigned does not matter.
                _specialminx = value;
                _specialminy = CalcY(_specialminx);

                CalcAreaPoints();
            }
        }
        
        /// <summary>
        /// Y координата минимума цели (для расчета N-представительности)
        /// </summary>
        public double SpecialMinY => _specialminy;
        
        /// <summary>
        /// X координата точки поворота цели (при наличии одной скорости 
        /// цели в серии координата совпадает со SpecialValueX)
        /// </summary>
        public double SpecialMeanX
        {
            get => _specialmeanx;
            set
            {
                // Setting Mean does not rebuild the area, so Mean must be set before Min or Max
                // for the area to show its divider.
                _specialmeanx = value;
                _specialmeany = CalcY(_specialmeanx);
            }
        }
        
        /// <summary>
        /// Y координата точки поворота цели (при наличии одной скорости 
        /// цели в серии координата совпадает со SpecialValueY)
        /// </summary>
        public double SpecialMeanY => _specialmeany;
        
        /// <summary>
        /// X координата максимума цели (для расчета N-представительности)
        /// </summary>
        public double SpecialMaxX
        {
            get => _specialmaxx;
            set
            {
                _specialmaxx = value;
                _specialmaxy = CalcY(_specialmaxx);

                CalcAreaPoints();
            }
        }
        
        /// <summary>
        /// Y координата максимума цели (для расчета N-представительности)
        /// </summary>
        public double SpecialMaxY => _specialmaxy;

        /// <summary>
        /// Linear interpolation of Y at X over Points, assumed sorted by ascending X. Before the
        /// first point it returns the first Y, past the last it returns the last Y, and with no
        /// points it returns NaN. For example, between (10, 4) and (20, 8), X = 15 gives 6.
        /// </summary>
        private double CalcY(double X)
        {
            var previous = new DataPoint(double.NaN, double.NaN);
            foreach (DataPoint p in Points)
            {
                if(p.X >= X)
                {
                    // An exact hit, or an X before the first point, takes that point's Y as is.
                    // This also avoids dividing by a zero-width step.
                    if (X == p.X || double.IsNaN(previous.X))
                        return p.Y;

                    return (p.Y - previous.Y) / (p.X - previous.X) * (X - previous.X) + previous.Y;
                }
                previous = p;
            }
            return previous.Y;
        }
        
        /// <summary>
        /// Builds a closed outline for shading: it goes down to zero at Min, along the curve to
        /// Max, and back down to zero. When Mean lies inside the range, a vertical line down to
        /// zero is inserted at Mean, and the curve then continues from the same point.
        /// </summary>
        private void CalcAreaPoints()
        {
            _areapoints.Clear();
            if (double.IsNaN(SpecialMinX) || double.IsNaN(SpecialMaxX)) return;
            // Min and Max both at zero counts as not measured, so nothing is shaded.
            if (SpecialMinX == SpecialMaxX && SpecialMinX == 0d) return;

            bool meanadded = false;

            // A Mean that is NaN or lies outside [Min, Max] is marked as already added, so no
            // divider is drawn.
            if (double.IsNaN(SpecialMeanX) || SpecialMeanX < SpecialMinX || SpecialMeanX > SpecialMaxX) 
                meanadded = true;

            var p = new DataPoint(SpecialMinX, 0d);
            _areapoints.Add(p);
                        
            p = new DataPoint(SpecialMinX, SpecialMinY);
            _areapoints.Add(p);

            foreach (DataPoint point in Points)
            {
                if(point.X >= SpecialMinX && point.X <= SpecialMaxX)
                {
                    if (!meanadded && point.X >= SpecialMeanX)
                    {
                        p = new DataPoint(SpecialMeanX, SpecialMeanY);
                        _areapoints.Add(p);

                        p = new DataPoint(SpecialMeanX, 0d);
                        _areapoints.Add(p);

                        p = new DataPoint(SpecialMeanX, SpecialMeanY);
                        _areapoints.Add(p);

                        meanadded = true;
                    }
                    _areapoints.Add(point);
                }

                // Points are assumed sorted by X, so the scan stops at the first point past Max.
                if (point.X > SpecialMaxX)
                    break; 
            }

            p = new DataPoint(SpecialMaxX, SpecialMaxY);
            _areapoints.Add(p);

            p = new DataPoint(SpecialMaxX, 0d);
            _areapoints.Add(p);
        }

        #endregion
    }
}
