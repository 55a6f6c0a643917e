/*
 * Holds one spectrum sample as an integer X and two integer Y values. X and Y1 start at zero,
 * while Y2 starts at -1.
 */
namespace Commander.Core.Schema.Helper.Spectrum
{
    public class SpectrumPoint
    {
        private int _x;
        private int _y1;
        
        public int X
        {
            get { return _x; }
            set { _x = value; }
        }

        public int Y1
        {
            get { return _y1; }
            set { _y1 = value; }
        }

        public int Y2
        {
            get { return _y2; }
            set { _y2 = value; }
        }

        private int _y2 = -1;
    }
}
