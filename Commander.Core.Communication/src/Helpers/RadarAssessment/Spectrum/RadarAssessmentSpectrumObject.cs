/*
 * Holds one radar spectrum record: its list of spectrum points and the figures computed from them,
 * such as velocity, direction ratio, peak width, peak size, SNR and CSR. Setters raise MvvmCross
 * change notifications only when the stored value actually changes, so bound views refresh.
 * Calculate picks an orientation from ViewingDirection and runs a chain of helper calls, each step
 * feeding the next, then writes the results through those notifying setters. IsEnabled and
 * PointsPercent are derived on read from BasePointsCount, the point list and Velocity. Toggling
 * Active also raises OnActiveChanging for code that subscribes to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MvvmCross.ViewModels;

using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using Commander.Core.Schema.Helper.Spectrum;
using Commander.Core.Schema.Helper.Spectrum.Constants;
using Commander.Core.Communication.Helpers.RadarAssessment.Results;

namespace Commander.Core.Communication.Helpers.RadarAssessment.Spectrum
{
    /// <summary>
    /// Жвено спектра обследуемымго объекта
    /// </summary>
    public class RadarAssessmentSpectrumObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// конструктор
        /// </summary>
        public RadarAssessmentSpectrumObject()
        {
            // The list is created here so that PointsPercent and the calculation helpers have a
            // collection to read before any points are loaded.
            _spectrumpoints = new ObservableCollection<RadarAssessmentSpectrumPoint>();
        }

        #region *** Public properties ***

        /// <summary>
        /// Спектр радаоианализа объекта
        /// </summary>
        public ObservableCollection<RadarAssessmentSpectrumPoint> SpectrumPoints 
        {
            get
            {
                return _spectrumpoints;
            }
            set
            {
                // Replacing the collection raises no change notification, and PointsPercent, which
                // reads its Count, is not re-announced either.
                _spectrumpoints = value;
            }
        }

        private ObservableCollection<RadarAssessmentSpectrumPoint> _spectrumpoints;

        /// <summary>
        /// Признак включения
        /// </summary>
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                // The guard means both the notification and OnActiveChanging fire only on a real
                // change. Because the default is true, assigning true to a new object fires
                // nothing.
                if (_active != value)
                {
                    _active = value;

                    this.RaisePropertyChanged(() => Active);

                    // The event is raised after the field and the property notification, so
                    // handlers already see the new value of Active.
                    CallActiveChanging();
                }
            }
        }

        private bool _active = true;

        /// <summary>
        /// Признак выбора
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // With 40 spectrum points, a BasePointsCount of 30 gives 0.75 and passes this
                // check, while 29 gives 0.725 and disables the record. The comparison is false for
                // NaN, so a ratio of NaN does not fail here.
                if (PointsPercent < 0.75)
                {
                    return false;
                }

                // Velocity stays NaN until Calculate assigns a number, so a record that has not
                // been calculated is never enabled. IsEnabled raises no notification of its own
                // when either input changes.
                if (Double.IsNaN(_velocity))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Скорость перемещения
        /// </summary>
        public double Velocity
        {
            get
            {
                return _velocity;
            }
            set
            {
                // Because NaN != NaN is true, assigning NaN while the field already holds NaN
                // still raises a notification. The same holds for the other double properties
                // below.
                if (_velocity != value)
                {
                    _velocity = value;

                    this.RaisePropertyChanged(() => Velocity);
                }
            }
        }

        /// <summary>
        /// NaN marks that no value has been computed yet, and IsEnabled relies on this.
        /// </summary>
        private double _velocity = Double.NaN;

        /// <summary>
        /// Соотношение для противоположных направлений 
        /// </summary>
        public double DirectionRatio
        {
            get
            {
                return _directionratio;
            }
            set
            {
                if (_directionratio != value)
                {
                    _directionratio = value;

                    this.RaisePropertyChanged(() => DirectionRatio);
                }
            }
        }

        private double _directionratio = Double.NaN;

        /// <summary>
        /// Отношение сигнал/шум
        /// </summary>
        public double SNR
        {
            get
            {
                return _snr;
            }
            set
            {
                if (_snr != value)
                {
                    _snr = value;

                    this.RaisePropertyChanged(() => SNR);
                }
            }
        }

        private double _snr = Double.NaN;

        /// <summary>
        /// Отношение сигнал/помеха
        /// </summary>
        public double CSR
        {
            get
            {
                return _csr;
            }
            set
            {
                if (_csr != value)
                {
                    _csr = value;

                    this.RaisePropertyChanged(() => CSR);
                }
            }
        }

        private double _csr = Double.NaN;

        /// <summary>
        /// Ширина пика
        /// </summary>
        public double PeakWidth
        {
            get
            {
                return _peakwidth;
            }
            set
            {
                if (_peakwidth != value)
                {
                    _peakwidth = value;

                    this.RaisePropertyChanged(() => PeakWidth);
                }
            }
        }

        private double _peakwidth = Double.NaN;

        /// <summary>
        /// Размер цели
        /// </summary>
        public double PeakSize
        {
            get
            {
                return _peaksize;
            }
            set
            {
                if (_peaksize != value)
                {
                    _peaksize = value;

                    this.RaisePropertyChanged(() => PeakSize);
                }
            }
        }

        private double _peaksize = Double.NaN;

        /// <summary>
        /// Среднее значение усиления
        /// </summary>
        public double MeanAmplification
        {
            get
            {
                return _meanamplification;
            }
            set
            {
                if (_meanamplification != value)
                {
                    _meanamplification = value;

                    this.RaisePropertyChanged(() => MeanAmplification);
                }
            }
        }

        private double _meanamplification = Double.NaN;

        /// <summary>
        /// Кол-во точек
        /// </summary>
        public int BasePointsCount
        {
            get
            {
                return _basepointscount;
            }
            set
            {
                if (_basepointscount != value)
                {
                    _basepointscount = value;

                    this.RaisePropertyChanged(() => BasePointsCount);
                    // PointsPercent has no backing field, so bound views are told to re-read it
                    // whenever its numerator changes.
                    this.RaisePropertyChanged(() => PointsPercent);
                }
            }
        }

        private int _basepointscount;

        /// <summary>
        /// Процент точек спектра
        /// </summary>
        public double PointsPercent
        {
            get
            {
                // Both operands are cast to double so the result is a fraction rather than an
                // integer quotient. For example, 30 / 40 gives 0.75. With an empty list this
                // yields NaN or infinity instead of throwing.
                return (double)_basepointscount / (double)_spectrumpoints.Count;
            }
        }

        /// <summary>
        /// Значения скорости приближения минимальное
        /// </summary>
        public double ApproachVelMin { get; set; } = Double.NaN;

        /// <summary>
        /// Значения скорости приближения максимальное
        /// </summary>
        public double ApproachVelMax { get; set; } = Double.NaN;

        /// <summary>
        /// Значения скорости удаления минимальное
        /// </summary>
        public double DepartVelMin { get; set; } = Double.NaN;

        /// <summary>
        /// Значения скорости удаления максимальное
        /// </summary>
        public double DepartVelMax { get; set; } = Double.NaN;

        /// <summary>
        /// Уровень сигнала
        /// </summary>
        public double Level { get; set; } = Double.NaN;

        /// <summary>
        /// Индекс записи спектра
        /// </summary>
        public int Index { get; set; } = -1;

        /// <summary>
        /// Количество копий спекра
        /// </summary>
        public int SpectraCount { get; set; } = 1;

        /// <summary>
        /// Продолжительность обследования
        /// </summary>
        public int MeasurementDuration { get; set; } = 20;
        #region *** Parameter ***

        /// <summary>
        /// Направление наблюдения
        /// </summary>
        public RadarVelocityParameterViewingDirection ViewingDirection { get; set; } = RadarVelocityParameterViewingDirection.Upstream;

        #endregion

        #endregion

        #region *** Events ***

        public delegate void ActiveChangingEvent(object sender, EventArgs e);

        /// <summary>
        /// Событие OnActiveChanging
        /// </summary>
        public event ActiveChangingEvent OnActiveChanging;

        #endregion

        #region *** Initialize ***


        /// <summary>
        /// Метод вызова события OnActiveChanging
        /// </summary>
        public void CallActiveChanging()
        {
            // Checking for null avoids invoking the event when no handler is attached.
            if (OnActiveChanging != null)
            {
                OnActiveChanging(this, new EventArgs());
            }
        }
        #endregion

        #region *** Spectrum ***
        #region *** Method ***

        /// <summary>
        /// Метод выполнения расчётов
        /// </summary>
        internal void Calculate()
        {
            // Approaching is used for every viewing direction except Downstream, which maps to
            // Departing.
            SpectrumOrientation viewingdirection = SpectrumOrientation.Approaching;
            if(ViewingDirection == RadarVelocityParameterViewingDirection.Downstream)
            {
                viewingdirection = SpectrumOrientation.Departing;
            }    
            
            // расчёт активных точек
            List<RadarAssessmentSpectrumPoint> netpoints = RadarAssessmentResultHelpers.CalculatePoints(this, viewingdirection);

            // расчёт точек "шум"
            List<RadarAssessmentSpectrumPoint> noisepoints = RadarAssessmentResultHelpers.CalculateNoisePoints(netpoints);

            // расчёт "искомого пика"
            List<RadarAssessmentSpectrumPoint> netpeakpoints = RadarAssessmentResultHelpers.CalculateNetPeakPoints(netpoints, noisepoints);

            // расчёт площадей
            double noisearea = RadarAssessmentResultHelpers.CalculateNoiseArea(noisepoints, viewingdirection);
            // Each step depends on the one before: the net points feed the noise points, both feed
            // the net peak points, and the peak area computed here is reused for velocity, peak
            // size, SNR and CSR.
            double netpeakarea = RadarAssessmentResultHelpers.CalculateNetPeakArea(netpeakpoints, viewingdirection);
            // Unlike the other areas, this one reads the whole object and also takes the net peak
            // area.
            double noisecontraarea = RadarAssessmentResultHelpers.CalculateNoiseContraArea(this, netpeakarea, viewingdirection); 

            // расчёт скорости
            Velocity = RadarAssessmentResultHelpers.CalculateVelocity(netpeakpoints, netpeakarea, viewingdirection);

            // пересчёт признака одномодовости
            DirectionRatio = RadarAssessmentResultHelpers.CalculateDirectionRatio(netpoints, viewingdirection);
               
            // расчёт ширины пика
            PeakWidth = RadarAssessmentResultHelpers.CalculatePeakWidth(this, viewingdirection);

            // расчёт размера цели
            PeakSize = RadarAssessmentResultHelpers.CalculatePeakSize(netpeakarea, MeanAmplification);

            // расчёт параметров отношения
            SNR = RadarAssessmentResultHelpers.CalculateSNR(netpeakarea, noisearea, MeanAmplification);
            // MeanAmplification is read by the peak size and SNR steps but is not computed in this
            // method, so it must be set before Calculate is called for those results to be
            // meaningful.
            CSR = RadarAssessmentResultHelpers.CalculateCSR(noisecontraarea, netpeakarea);
        }
        #endregion
        #endregion
    }
}
